/*
 * Records the one-time completion of an operation and lets any number of threads block until it
 * happens. Completed flips hasCompleted from 0 to 1 and sets whatever wait event is installed at
 * that moment. Wait returns at once if the flag is set. Otherwise it joins an event another waiter
 * installed, or installs its own, which it clears and closes afterwards.
 */
namespace Dravilio.Threading {
  
  using System;
  using System.Threading;

  sealed class ActiveOperation {
    
    #region private fields

    private int hasCompleted;
    private ManualResetEvent waitEvent;
    
    #endregion

    #region constructors

    internal ActiveOperation() { }

    #endregion

    #region properties

    internal bool HasCompleted { get { return hasCompleted == 1; } }

    #endregion

    #region methods

    internal void Completed() {

      // Only the first caller sees 0 come back, so repeated calls neither set the event again nor
      // throw.
      if (Interlocked.CompareExchange(ref hasCompleted, 1, 0) == 0) {
        try {
          ManualResetEvent mre = waitEvent;
          if (mre != null) {
            mre.Set();
          }
        }
        catch (ObjectDisposedException) { }
      }
    }

    internal void Wait() {

      if (hasCompleted == 1) {
        return;
      }

      // Read once: the waiter that installed the event may clear the field at any moment. Its
      // release means the operation has completed, so there is nothing left to wait for.
      ManualResetEvent installedWaitEvent = waitEvent;
      if (installedWaitEvent != null) {
        WaitOnEvent(installedWaitEvent);
        return;
      }

      ManualResetEvent newWaitEvent = null;
      ManualResetEvent previousWaitEvent = null;

      try {

        newWaitEvent = new ManualResetEvent(false);
        previousWaitEvent = Interlocked.CompareExchange(ref waitEvent, newWaitEvent, null);

        if (previousWaitEvent != null) {
          newWaitEvent.Close();
          newWaitEvent = null;
          WaitOnEvent(previousWaitEvent);
        }
        else if (hasCompleted == 1) {
          newWaitEvent.Close();
          newWaitEvent = null;
        }
        else {
          newWaitEvent.WaitOne();
        }
      }
      finally {
        // Only the thread whose event went into the field clears it, so a joining waiter leaves
        // the installer's event in place.
        if (previousWaitEvent == null) {
          Interlocked.Exchange(ref waitEvent, null);
        }
        if (newWaitEvent != null) {
          newWaitEvent.Close();
        }
      }
    }

    #region helper methods


    private static void WaitOnEvent(ManualResetEvent evt) {
      try {
        evt.WaitOne();
      }
      catch (ObjectDisposedException) { }
    }

    #endregion
    #endregion
  }
}
