/*
 * Base exception type for the Future family, with the standard set of constructors, including one
 * with a default message and a protected one that serialization uses to rebuild the exception.
 */
using System;
using System.Runtime.Serialization;
namespace Dravilio.Threading
{
    [Serializable]
    [CLSCompliant(true)]
    public class FutureException : Exception
    {
        public FutureException()
            : this("Future Exception")
        {
        }

        public FutureException(string message)
            : base(message)
        {
        }

        public FutureException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FutureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
