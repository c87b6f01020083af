namespace Dravilio.Threading {

  // BCL
  using System;

  /// <summary>
  /// Represents a cancelable future with a return type.
  /// </summary>
  /// <typeparam name="T">The return type.</typeparam>
  public class CancelableFuture<T> : Future<T> {
    /// <summary>
    /// Initializes a new instance of the <see cref="CancelableFuture&lt;T&gt;" /> class.
    /// </summary>
    /// <param name="function">The function.</param>
    /// <param name="cancelAction">The cancel action.</param>
    internal CancelableFuture(Func<T> function, Action cancelAction)
      : base(function) {

      this.cancelAction = cancelAction;
    }

    /// <summary>
    /// Only signals cancellation. The function itself must observe the signal and stop.
    /// </summary>
    private readonly Action cancelAction;

    #region methods
    #region static methods

    /// <summary>
    /// Creates and starts a new cancelable future.
    /// </summary>
    /// <param name="function">The function to perform.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture<T> Create(Func<T> function, Action cancelAction) {
      // Starts at once. CreateWithoutRunning leaves starting to the caller.
      CancelableFuture<T> result = new CancelableFuture<T>(function, cancelAction);
      result.RunAsync();
      return result;
    }

    /// <summary>
    /// Creates and starts a new cancelable future.
    /// </summary>
    /// <typeparam name="TArg">The type of the single argument.</typeparam>
    /// <param name="function">The function to perform.</param>
    /// <param name="arg">An argument to pass into the function method.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture<T> Create<TArg>(Func<TArg, T> function, TArg arg, Action cancelAction) {
      // The argument is bound into the closure at creation time.
      return CancelableFuture<T>.Create(() => function(arg), cancelAction);
    }

    /// <summary>
    /// Creates and starts a new cancelable future.
    /// </summary>
    /// <typeparam name="TArg1">The type of the first argument.</typeparam>
    /// <typeparam name="TArg2">The type of the second argument.</typeparam>
    /// <param name="function">The function to perform.</param>
    /// <param name="arg1">The first argument to pass into the function method.</param>
    /// <param name="arg2">The second argument to pass into the function method.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture<T> Create<TArg1, TArg2>(Func<TArg1, TArg2, T> function, TArg1 arg1, TArg2 arg2, Action cancelAction) {
      return CancelableFuture<T>.Create(() => function(arg1, arg2), cancelAction);
    }

    /// <summary>
    /// Creates but not starts a new cancelable future.
    /// </summary>
    /// <param name="function">The function to perform.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture<T> CreateWithoutRunning(Func<T> function, Action cancelAction) {
      return new CancelableFuture<T>(function, cancelAction);
    }
    #endregion


    /// <summary>
    /// Runs the cancel action to cancel the processing operation.
    /// </summary>
    public void Cancel() {
      Contract.ThrowIfNull(cancelAction);

      // Runs even after the function has completed, unlike the non-generic Cancel.
      cancelAction();
    }
    #endregion
  }
}
