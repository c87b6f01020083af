/*
 * Exercises Program's private handlers for UI-thread and app-domain exceptions, called through
 * reflection, and the static TraceLog.TraceLogReported event they report through. Reported
 * subscribes a recorder, and optionally one more handler, for the length of an action and returns
 * the items seen. Answered queues a reply to the Critical Error form, raises the error, and
 * returns the visible buttons the form had. Together they show which errors are logged, with which
 * categories and buttons, and what TraceLog does when a subscriber throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dravilio.Trace;
using Xunit;

namespace ImpactProcessor.Tests
{
    /// <summary>
    /// Program's handlers for unexpected errors, and the TraceLog they report through.
    /// </summary>
    public class DiagnosticTests
    {
        /// <summary>
        /// The handler argument may be null; adding or removing a null delegate changes nothing on
        /// the event.
        /// </summary>
        static List<TraceLogItem> Reported(Action action, EventHandler<TraceLogItemEventArgs> handler = null)
        {
            var items = new List<TraceLogItem>();
            EventHandler<TraceLogItemEventArgs> record = (sender, e) => items.Add(e.Item);
            TraceLog.TraceLogReported += record;
            TraceLog.TraceLogReported += handler;
            try
            {
                action();
            }
            finally
            {
                // Unsubscribing in finally keeps a failed action from leaving handlers on the
                // static event, where later tests would see their items.
                TraceLog.TraceLogReported -= record;
                TraceLog.TraceLogReported -= handler;
            }
            return items;
        }

        static void Handle(string handler, object args)
        {
            // The handlers are private static, hence NonPublic | Static; they are called like
            // event handlers, with a null sender and the event args.
            typeof(Program).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { null, args });
        }

        /// <summary>
        /// Raises the error, answers the Critical Error form with the button named, and gives the
        /// buttons the form showed.
        /// </summary>
        static string[] Answered(string button, Action raise)
        {
            string[] shown = null;
            // The reply is queued before raise, since the form appears while raise runs and shown
            // is read only after it returns.
            Ui.Answer("Critical Error", form =>
            {
                // Only visible buttons count, sorted by text so the comparison does not depend on
                // their layout order.
                shown = Ui.All(form).OfType<System.Windows.Forms.Button>().Where(b => b.Visible).Select(b => b.Text).OrderBy(t => t).ToArray();
                Ui.Button(form, button).PerformClick();
            });
            raise();
            return shown;
        }

        [Fact]
        public void UnexpectedErrorsAreLoggedAndShownButInvalidOperationIsIgnoredWhereTheProgramGoesOn()
        {
            // An InvalidOperationException on the UI thread is passed over: nothing is reported
            // and no reply is queued.
            Assert.Empty(Reported(() => Handle("ApplicationThreadException", new ThreadExceptionEventArgs(new InvalidOperationException()))));

            string[] buttons = null;
            TraceLogItem item = Reported(() => buttons = Answered("Ignore",
                () => Handle("ApplicationThreadException", new ThreadExceptionEventArgs(new ArgumentOutOfRangeException("month"))))).Single();
            // A UI-thread error offers Abort, Retry and Ignore; Ignore lets the program go on.
            Assert.Equal(new[] { "Abort", "Ignore", "Retry" }, buttons);
            Assert.Equal(TraceEventType.Error, item.EventType);
            // Category -3 marks the UI-thread handler, -2 the app-domain handler and -1 the report
            // of a failing subscriber.
            Assert.Equal(-3, item.Category);
            Assert.Equal("Windows - Unhandled Exception", item.Message);
            Assert.Contains("ArgumentOutOfRangeException", item.ExceptionInfo);

            item = Reported(() => buttons = Answered("OK",
                () => Handle("CurrentDomainUnhandledException", new UnhandledExceptionEventArgs(new ApplicationException("lost"), true)))).Single();
            // An app-domain error offers only OK.
            Assert.Equal(new[] { "OK" }, buttons);
            Assert.Equal(-2, item.Category);

            // Unlike on the UI thread, an InvalidOperationException that reaches the app-domain
            // handler is logged.
            item = Reported(() => Answered("OK",
                () => Handle("CurrentDomainUnhandledException", new UnhandledExceptionEventArgs(new InvalidOperationException("worker"), true)))).Single();
            Assert.Contains("InvalidOperationException", item.ExceptionInfo);
        }

        [Fact]
        public void TraceLogReportsLevelAndNestedExceptionsAndAFailingHandler()
        {
            // The extra handler throws on every item except a Critical one, so the Critical report
            // that follows its failure does not throw again and exactly two items are recorded.
            List<TraceLogItem> items = Reported(
                () => TraceLog.Warning(7, "Disk low", new ApplicationException("outer", new System.IO.IOException("inner"))),
                (sender, e) => { if (e.Item.EventType != TraceEventType.Critical) throw new ApplicationException("handler"); });

            Assert.Equal(2, items.Count);
            Assert.Equal(TraceEventType.Warning, items[0].EventType);
            Assert.Equal(7, items[0].Category);
            // The outer exception is numbered 1 with one leading space, the inner 2 with two, so
            // nesting shows as indentation.
            Assert.Contains(" Exception n.1, Type: ApplicationException", items[0].ExceptionInfo);
            Assert.Contains("  Exception n.2, Type: IOException", items[0].ExceptionInfo);
            Assert.Equal(TraceEventType.Critical, items[1].EventType);
            Assert.Equal(-1, items[1].Category);
        }
    }
}
