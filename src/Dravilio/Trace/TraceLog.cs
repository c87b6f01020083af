/*
 * Routes log messages of several severities to a TraceSource named "TraceLog", whose listeners
 * come from configuration, and raises a static event for each message sent through Log. The Debug,
 * Trace, Error and Warning overloads supply a default category of 0 and a null exception, and all
 * of them end in Log. Log appends formatted exception details when an exception is given.
 * Subscriptions to the event are serialized, and a failing subscriber is itself reported at
 * Critical level. The Data methods write straight to the source and raise no event.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Dravilio.Trace
{
    /// <summary>
    /// Provides log type tracing in a thread-safe manner. The output is displayed 
    /// by registered listeners as specified in the configuration file.
    /// </summary>
    /// <remarks>
    /// In the configuration, use the following to set up the listeners of the trace source:
    /// <code>
    /// <![CDATA[
    /// <system.diagnostics>
    ///     <sharedListeners>
    ///         <add name="myConsoleListener" initializeData="false" type="System.Diagnostics.ConsoleTraceListener" />
    ///     </sharedListeners>
    ///     <sources>
    ///         <source name="TraceLog" switchName="traceSwitch" switchType="System.Diagnostics.SourceSwitch">
    ///             <listeners>
    ///                 <add name="myConsoleListener" type="System.Diagnostics.ConsoleTraceListener"/>
    ///             </listeners>
    ///         </source>
    ///     </sources>
    ///     <switches>
    ///         <add name="traceSwitch" value="All" />
    ///     </switches>
    /// </system.diagnostics>
    /// ]]>
    /// </code>
    /// </remarks>
    public static class TraceLog
    {
        private const string TraceConfigName = "TraceLog";
        
        /// <summary>
        /// Backing delegate for TraceLogReported; it is written only inside the synchronized
        /// accessors and read once per raise.
        /// </summary>
        private static EventHandler<TraceLogItemEventArgs> TraceLogReportedHandler;

        public static event EventHandler<TraceLogItemEventArgs> TraceLogReported
        {
            // Synchronized on a static accessor locks on the type, so concurrent subscribe and
            // unsubscribe calls cannot lose part of the combined delegate.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                TraceLogReportedHandler += value;
            }

            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                TraceLogReportedHandler -= value;
            }
        }

        private static TraceSource TraceSource
        {
            // The factory given to Singleton.GetInstance builds the source from the configured
            // name, so the listeners and switch that decide what gets written come from the
            // configuration section for that name.
            get { return Singleton.GetInstance(() => new TraceSource(TraceConfigName)); }
        }

        public static void Log(TraceEventType eventType, int category, string message, Exception ex)
        {
            // Stays null when no exception is given, so subscribers see a null exception text
            // rather than an empty one.
            string exceptionInfo = null;

            if (ex == null)
                TraceSource.TraceEvent(eventType, category, message);
            else
            {
                exceptionInfo = FormatExceptionInfo(ex);

                // The message and the formatted exception are joined by a newline into one trace
                // entry, while the event item keeps them apart.
                TraceSource.TraceEvent(eventType, category, "{0}{1}{2}",
                    message,
                    System.Environment.NewLine,
                    exceptionInfo);
            }

            // The event is raised on every call, whether or not the source's switch let the entry
            // through to the listeners.
            OnTraceLogReported(new TraceLogItemEventArgs(new TraceLogItem(eventType, category, message, exceptionInfo), ex));
        }

        /// <summary>
        /// Formats logging information containing <see cref="Exception"/> details.
        /// </summary>
        /// <param name="ex">The exception that needs detailed formatting.</param>
        /// <returns><see cref="string"/> logging information containing exception details.</returns>
        public static string FormatExceptionInfo(Exception ex)
        {
            if (ex != null)
            {
                Exception innerException = ex;
                int nestingLevel;
                StringBuilder logMessage = new StringBuilder();
                
                logMessage.Append("Exception Description");
                logMessage.Append(Environment.NewLine);
                logMessage.Append("---------------------");
                logMessage.Append(Environment.NewLine);

                // Levels count from 1 for the outermost exception and set both the label and the
                // indentation. For example, an exception with one inner exception yields
                // "Exception n.1" indented by one space, followed on a new line by "Exception n.2"
                // indented by two.
                nestingLevel = 1;
                while(innerException != null)
                {
                    if (nestingLevel > 1)
                        logMessage.Append(Environment.NewLine);

                    logMessage.Append(new string(' ', nestingLevel));
                    
                    logMessage.AppendFormat("Exception n.{0}, Type: {1}",
                                            nestingLevel, innerException.GetType().Name);

                    // TargetSite is null for an exception that was never thrown, and the method
                    // name is then left out; an empty stack trace is skipped the same way below.
                    if (innerException.TargetSite != null)
                        logMessage.AppendFormat(", Method: {0}", innerException.TargetSite.Name);

                    logMessage.Append(Environment.NewLine);
                    
                    logMessage.Append(new string(' ', nestingLevel));
                    logMessage.Append(innerException.Message);

                    if (!string.IsNullOrEmpty(innerException.StackTrace))
                    {
                        logMessage.Append(Environment.NewLine);
                        logMessage.Append(new string(' ', nestingLevel));
                        logMessage.Append(innerException.StackTrace);
                    }

                    innerException = innerException.InnerException;
                    nestingLevel++;
                }

                return logMessage.ToString();
            }

            // A null exception yields an empty string, not the header alone.
            return string.Empty;
        }

        /// <summary>
        /// Calls to the Debug overloads are dropped from callers compiled without DEBUG. Their
        /// entries go out at Information level, the same level Trace uses.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Debug(string message)
        {
            Debug(0, message);
        }

        [Conditional("DEBUG")]
        public static void Debug(string message, Exception ex)
        {
            Debug(0, message, ex);
        }

        [Conditional("DEBUG")]
        public static void Debug(int category, string message)
        {
            Debug(category, message, null);
        }

        [Conditional("DEBUG")]
        public static void Debug(int category, string message, Exception ex)
        {
            Log(TraceEventType.Information, category, message, ex);
        }

        /// <summary>
        /// Calls to the Trace overloads are kept only in callers compiled with TRACE defined.
        /// </summary>
        [Conditional("TRACE")]
        public static void Trace(string message)
        {
            Trace(0, message, null);
        }

        [Conditional("TRACE")]
        public static void Trace(string message, System.Exception ex)
        {
            Trace(0, message, ex);
        }

        [Conditional("TRACE")]
        public static void Trace(int category, string message)
        {
            Trace(category, message, null);
        }

        [Conditional("TRACE")]
        public static void Trace(int category, string message, Exception ex)
        {
            Log(TraceEventType.Information, category, message, ex);
        }

        /// <summary>
        /// Error and Warning carry no Conditional attribute, so their calls stay in every build;
        /// the two differ only in the event type they pass to Log.
        /// </summary>
        public static void Error(string message)
        {
            Error(0, message, null);
        }

        public static void Error(string message, Exception ex)
        {
            Error(0, message, ex);
        }

        public static void Error(int category, string message)
        {
            Error(category, message, null);
        }

        public static void Error(int category, string message, Exception ex)
        {
            Log(TraceEventType.Error, category, message, ex);
        }

        public static void Warning(string message)
        {
            Warning(0, message, null);
        }

        public static void Warning(string message, Exception ex)
        {
            Warning(0, message, ex);
        }

        public static void Warning(int category, string message)
        {
            Warning(category, message, null);
        }

        public static void Warning(int category, string message, Exception ex)
        {
            Log(TraceEventType.Warning, category, message, ex);
        }

        /// <summary>
        /// Writes the object to the listeners through TraceData without passing through Log, so no
        /// TraceLogReported event is raised.
        /// </summary>
        [Conditional("TRACE")]
        public static void Data(int category, object datum)
        {
            TraceSource.TraceData(TraceEventType.Information, category, datum);
        }

        [Conditional("TRACE")]
        public static void Data(int category, object[] data)
        {
            TraceSource.TraceData(TraceEventType.Information, category, data);
        }

        private static void OnTraceLogReported(TraceLogItemEventArgs args)
        {
            // Copying the delegate first means a concurrent unsubscribe cannot make it null
            // between the check and the call. Subscribers get a null sender because the class is
            // static.
            var handler = TraceLogReportedHandler;
            if (handler != null)
            {
                try
                {
                    handler(null, args);
                }
                catch (Exception ex)
                {
                    // Reporting the failure through Log raises the event again. If a handler also
                    // fails on that Critical item, returning here stops the recursion, and a
                    // handler failure on any Critical item is likewise dropped.
                    if (args.Item.EventType == TraceEventType.Critical)
                        return; // Already reporting this!
                    Log(TraceEventType.Critical, -1, "Error handling routine threw an exception during processing.", ex);
                }
            }

        }
    }
}
