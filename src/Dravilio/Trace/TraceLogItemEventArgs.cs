/*
 * Passes a trace log item and an exception to event handlers; the constructor sets both, and they
 * cannot be changed afterwards.
 */
using System;

namespace Dravilio.Trace
{
    public sealed class TraceLogItemEventArgs : EventArgs
    {
        public TraceLogItemEventArgs(TraceLogItem item, Exception ex)
            : base()
        {
            this.Item = item;
            this.Exception = ex;
        }

        public TraceLogItem Item { get; private set; }

        public Exception Exception { get; private set; }
    }
}
