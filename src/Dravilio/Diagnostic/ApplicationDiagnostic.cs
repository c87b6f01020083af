/*
 * Logs an unhandled exception and shows it in an error dialog, then closes the application if the
 * user picks Abort or if the dialog cannot be shown.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Dravilio.Forms;
using Dravilio.Trace;
namespace Dravilio.Diagnostic
{
    public static class ApplicationDiagnostic
    {
        public static void UnHandledException(Int32 category, String message, Object e, Boolean isTerminating)
        {
            TraceLog.Error(category, message, e as Exception);
            var dialogResult = DialogResult.Cancel;
            
            try
            {
                // An object that is not an Exception is described by its type and its ToString; a
                // null object makes GetType throw, which lands in the catch below.
                var exceptionInfo = e is Exception ? global::Dravilio.Trace.TraceLog.FormatExceptionInfo((Exception)e) : String.Format("Type: {0}{1}String: {2}", e.GetType(), Environment.NewLine, e.ToString());
                var errorForm = new FormError(isTerminating, exceptionInfo);
                dialogResult = errorForm.ShowDialog();
                errorForm.Hide();
                errorForm.Dispose();
            }
            catch(Exception newException)
            {
                // If the report itself fails, the error is logged under category -4 and, through
                // finally, the application closes even when that logging throws; dialogResult
                // stays Cancel, so the check below does not close it again.
                try
                {
                    TraceLog.Error(-4, "Error inside unhanded exception !", newException);
                }
                finally
                {
                    CloseApplication();
                }
            }

            // Abort, Retry, Ignore
            if(dialogResult == DialogResult.Abort)
            {
                CloseApplication();
            }
        }

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        private static void CloseApplication()
        {
            try
            {
                Application.Exit();
            }
            catch
            {
                Environment.Exit(-1);
            }
        }
    }
}
