namespace Dravilio.Threading {
  #region using

  // BCL
  using System;
  using System.Threading;
  #endregion

  /// <summary>
  /// Represents a future without a return type: an action that runs on a worker thread.
  /// </summary>
  public class Future : IFuture {

    #region private fields

    private readonly Action action;
    private readonly ActiveOperation operation = new ActiveOperation();

    /// <summary>
    /// Guards completedCallbacks against the completion of the action, so each callback runs once.
    /// </summary>
    private readonly object callbackLock = new object();
    private Action completedCallbacks;
    private Exception failure;
    private int hasStarted;
    #endregion

    #region constructors

    internal Future(Action action) {
      this.action = action;
    }

    #endregion

    #region properties

    /// <summary>
    /// Gets a value indicating whether the future has been started.
    /// </summary>
    public bool HasStarted { get { return hasStarted == 1; } }

    /// <summary>
    /// Gets a value indicating whether the action has ended, by returning, throwing or being
    /// cancelled.
    /// </summary>
    public bool HasCompleted { get { return operation.HasCompleted; } }

    #endregion

    #region methods

    #region static methods

    /// <summary>
    /// Creates and starts a new future.
    /// </summary>
    /// <param name="action">The action to perform.</param>
    /// <returns>A new future.</returns>
    public static Future Create(Action action) {
      Future result = new Future(action);
      result.RunAsync();
      return result;
    }
    #endregion

    /// <summary>
    /// Starts the action on a worker thread. Only the first call starts it.
    /// </summary>
    public void RunAsync() {
      if (Interlocked.Exchange(ref hasStarted, 1) == 0) {
        // A background thread, so a running future does not keep the application alive.
        new Thread(Run) { IsBackground = true }.Start();
      }
    }

    /// <summary>
    /// Blocks until the future has completed.
    /// </summary>
    /// <exception cref="FutureException">The action threw; the failure is the inner exception.</exception>
    public void Wait() {
      operation.Wait();

      if (failure != null) {
        throw new FutureException(failure.Message, failure);
      }
    }

    /// <summary>
    /// Runs the callback once the future has completed; at once if it already has.
    /// </summary>
    /// <param name="callback">The callback, run on the thread that completes the future.</param>
    public void AddCompletedCallback(Action callback) {
      lock (callbackLock) {
        if (!HasCompleted) {
          completedCallbacks += callback;
          return;
        }
      }

      callback();
    }

    /// <summary>
    /// Performs the work of the future; Future&lt;T&gt; overrides it to keep the result.
    /// </summary>
    protected virtual void Execute() {
      action();
    }

    private void Run() {
      Action callbacks;

      try {
        Execute();
      }
      catch (Exception ex) {
        failure = ex;
      }
      finally {
        lock (callbackLock) {
          operation.Completed();
          callbacks = completedCallbacks;
          completedCallbacks = null;
        }
      }

      if (callbacks != null) {
        callbacks();
      }
    }
    #endregion
  }
}
