using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;
using Dravilio.Diagnostic;

namespace ImpactProcessor
{
    /// <summary>
    /// This is the main entry class for the application.
    /// It sets up the global exception handler for the application and kickstarts event handling.
    /// </summary>
    [CLSCompliant(true)]
    public static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment. Both handlers are hooked before
        /// Application.Run, so failures while the form is built are reported too.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.ThreadException += ApplicationThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "All parameters checked!")]
        private static void CurrentDomainUnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            // check if exception is 'InvalidOperationException'
            // we don't need such exceptions => don't log, unless the process is terminating anyway
            if(e.ExceptionObject is InvalidOperationException && !e.IsTerminating)
            {
                return;
            }

            ApplicationDiagnostic.UnHandledException(-2, "Application domain - Unhandled Exception", e.ExceptionObject, e.IsTerminating);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "All parameters checked!")]
        private static void ApplicationThreadException(Object sender, ThreadExceptionEventArgs e)
        {
            if(e.Exception is InvalidOperationException)
            {
                return;
            }

            // Category -3 marks UI-thread failures. These are reported as not terminating, because
            // the message loop can go on.
            ApplicationDiagnostic.UnHandledException(-3, "Windows - Unhandled Exception", e.Exception, false);
        }
    }
}
