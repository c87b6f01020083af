using System;

namespace Dravilio.Threading
{
    /// <summary>
    /// The basic non-generic base interface that represents an object returned
    /// by an asynchronous operation that will resolve to a value on completion.
    /// </summary>
    [CLSCompliant(true)]
    public interface IFuture
    {
        /// <summary>
        /// Wait is expected to block until HasCompleted becomes true.
        /// </summary>
        Boolean HasCompleted { get; }
        void    Wait();
    }

    /// <summary>
    /// Represents an object returned by an asynchronous operation that will resolve
    /// to a value on completion.
    /// </summary>
    /// <typeparam name="T">The return type of the asynchronous operation, when it 
    /// successfully completes.</typeparam>
    [CLSCompliant(true)]
    public interface IFuture<T> : IFuture
    {
        /// <summary>
        /// The result of the operation, meaningful once the operation has completed successfully.
        /// </summary>
        T Value { get; }
    }
}
