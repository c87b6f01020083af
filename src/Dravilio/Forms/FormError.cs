/*
 * Sets up the error dialog from whether the error ends the application. A terminating error shows
 * only OK and adds a closing notice to the header. Otherwise the dialog offers Abort, Retry and
 * Ignore.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

namespace Dravilio.Forms {
    /// <summary>
    /// This form is shown to the user as a consequence of an UnhandledApplicationException.
    /// </summary>
    public partial class FormError : Form {

        public FormError (bool isTerminating, string description) {
            InitializeComponent ();
            if (isTerminating) {
                buttonAbort.Visible = false;
                buttonRetry.Visible = false;
                buttonIgnore.Visible = false;
                buttonOK.Visible = true;
                // Appended after the designer's two-line header text, so the notice appears as a
                // third line.
                textBoxHeader.Text += Environment.NewLine + "But, we need to close the application.";
            } else {
                buttonAbort.Visible = true;
                buttonRetry.Visible = true;
                buttonIgnore.Visible = true;
                buttonOK.Visible = false;
            }
            richTextBoxErrorDescription.Text = description;
        }

    }
}
