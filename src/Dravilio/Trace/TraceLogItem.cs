/*
 * Immutable record of one trace event, holding its event type, numeric category, message and
 * formatted exception text, all fixed at construction.
 */
using System;
using System.Diagnostics;
namespace Dravilio.Trace
{
    public sealed class TraceLogItem
    {
        private readonly TraceEventType type;
        private readonly Int32 cat;
        private readonly String msg;
        private readonly String exceptionInfo;

        public TraceLogItem(TraceEventType eventType, Int32 category, String message, String exceptionInfo)
        {
            this.type = eventType;
            this.cat = category;
            // A null or empty message or exception text is stored as String.Empty, so the Message
            // and ExceptionInfo getters never return null.
            this.msg = !String.IsNullOrEmpty(message) ? message : String.Empty;
            this.exceptionInfo = !String.IsNullOrEmpty(exceptionInfo) ? exceptionInfo : String.Empty;
        }

        public TraceEventType EventType
        {
            get { return this.type; }
        }

        public Int32 Category
        {
            get { return this.cat; }
        }

        public String Message
        {
            get { return this.msg; }
        }

        public String ExceptionInfo
        {
            get { return this.exceptionInfo; }
        }
    }
}
