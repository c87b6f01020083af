/*
 * Exception for an aborted future, derived from FutureException so that handlers for the broader
 * type also catch it; the parameterless constructor supplies a default message.
 */
using System;
using System.Runtime.Serialization;
namespace Dravilio.Threading
{
    [Serializable]
    [CLSCompliant(true)]
    public class FutureAbortedException : FutureException
    {
        public FutureAbortedException()
            : this("Future Aborted Exception")
        {
        }

        public FutureAbortedException(String message)
            : base(message)
        {
        }

        public FutureAbortedException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Used when the exception is deserialized.
        /// </summary>
        protected FutureAbortedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
