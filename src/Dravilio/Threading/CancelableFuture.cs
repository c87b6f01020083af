namespace Dravilio.Threading {
  #region using
  
  // BCL
  using System;

  // App
  using Dravilio.Threading;
  #endregion

  /// <summary>
  /// Represents a cancelable future without a return type.
  /// </summary>
  public class CancelableFuture : Future {

    #region private fields

    /// <summary>
    /// Only signals cancellation. The action itself must observe the signal and stop.
    /// </summary>
    private readonly Action cancelAction;
    #endregion

    #region constructors

    internal CancelableFuture(Action action, Action cancelAction)
      : base(action) {

      this.cancelAction = cancelAction;
      return;
    }

    #endregion

    #region methods

    #region static methods

    /// <summary>
    /// Creates and starts a new cancelable future.
    /// </summary>
    /// <param name="action">The action to perform.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture Create(Action action, Action cancelAction) {
      // Starts at once. Use CreateWithoutRunning to start it later.
      CancelableFuture result = new CancelableFuture(action, cancelAction);
      result.RunAsync();
      return result;
    }

    /// <summary>
    /// Creates and starts a new cancelable future.
    /// </summary>
    /// <typeparam name="TArg">The type of the single argument.</typeparam>
    /// <param name="action">The action to perform.</param>
    /// <param name="arg">An argument to pass into the action method.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture Create<TArg>(Action<TArg> action, TArg arg, Action cancelAction) {
      // The argument is captured when the future is created, not when it runs.
      return Create(() => { action(arg); }, cancelAction);
    }

    /// <summary>
    /// Creates and starts a new cancelable future.
    /// </summary>
    /// <typeparam name="TArg1">The type of the first argument.</typeparam>
    /// <typeparam name="TArg2">The type of the second argument.</typeparam>
    /// <param name="action">The action to perform.</param>
    /// <param name="arg1">The first argument to pass into the action method.</param>
    /// <param name="arg2">The second argument to pass into the action method.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture Create<TArg1, TArg2>(Action<TArg1, TArg2> action, TArg1 arg1, TArg2 arg2, Action cancelAction) {
      return Create(() => { action(arg1, arg2); }, cancelAction);
    }

    /// <summary>
    /// Creates but not starts a new cancelable future.
    /// </summary>
    /// <param name="action">The action to perform.</param>
    /// <param name="cancelAction">Provides the mechanism to cancel the action.</param>
    /// <returns>A new future.</returns>
    public static CancelableFuture CreateWithoutRunning(Action action, Action cancelAction) {
      return new CancelableFuture(action, cancelAction);
    }
    #endregion


    /// <summary>
    /// Runs the cancel action to cancel the processing operation.
    /// </summary>
    public void Cancel() {
      Contract.ThrowIfNull(cancelAction);

      // Once the action has completed, cancel is skipped, so a late call has no effect.
      if (!this.HasCompleted) {
        cancelAction();
      }
    }
    #endregion
  }
}
