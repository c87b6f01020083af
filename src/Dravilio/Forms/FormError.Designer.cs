#region Using Directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Dravilio.Forms {

    partial class FormError {

        IContainer components;
        Panel panelError;
        PictureBox pictureBoxDravilioBadge;
        RichTextBox richTextBoxErrorDescription;
        Button buttonAbort;
        Button buttonRetry;
        Button buttonIgnore;
        Button buttonOK;
        TextBox textBoxHeader;

        protected override void Dispose (bool disposing) {
            if (disposing && components != null) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        void InitializeComponent () {
            ComponentResourceManager resources = new ComponentResourceManager (typeof (FormError));
            panelError = new Panel ();
            textBoxHeader = new TextBox ();
            richTextBoxErrorDescription = new RichTextBox ();
            pictureBoxDravilioBadge = new PictureBox ();
            buttonAbort = new Button ();
            buttonRetry = new Button ();
            buttonIgnore = new Button ();
            buttonOK = new Button ();
            panelError.SuspendLayout ();
            ((ISupportInitialize)pictureBoxDravilioBadge).BeginInit ();
            SuspendLayout ();

            // panelError
            panelError.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelError.Controls.Add (textBoxHeader);
            panelError.Controls.Add (richTextBoxErrorDescription);
            panelError.Controls.Add (pictureBoxDravilioBadge);
            panelError.Location = new Point (0, 0);
            panelError.Name = "panelError";
            panelError.Size = new Size (542, 241);
            panelError.TabIndex = 0;

            // textBoxHeader
            textBoxHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxHeader.BackColor = Color.Black;
            textBoxHeader.Cursor = Cursors.Arrow;
            textBoxHeader.Font = new Font ("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBoxHeader.ForeColor = Color.White;
            textBoxHeader.Location = new Point (89, 3);
            textBoxHeader.Multiline = true;
            textBoxHeader.Name = "textBoxHeader";
            textBoxHeader.ReadOnly = true;
            textBoxHeader.Size = new Size (450, 80);
            textBoxHeader.TabIndex = 3;
            textBoxHeader.Text = "The Application has encountered an unexpected problem.\r\nWe apologise for the inconvenience.";
            textBoxHeader.TextAlign = HorizontalAlignment.Center;

            // richTextBoxErrorDescription
            richTextBoxErrorDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            richTextBoxErrorDescription.BackColor = Color.FromArgb (124, 131, 136);
            richTextBoxErrorDescription.BorderStyle = BorderStyle.None;
            richTextBoxErrorDescription.ForeColor = Color.White;
            richTextBoxErrorDescription.Location = new Point (3, 89);
            richTextBoxErrorDescription.Name = "richTextBoxErrorDescription";
            richTextBoxErrorDescription.Size = new Size (536, 149);
            richTextBoxErrorDescription.TabIndex = 2;
            richTextBoxErrorDescription.Text = "";

            // pictureBoxDravilioBadge
            pictureBoxDravilioBadge.Image = (Image)resources.GetObject ("pictureBoxDravilioBadge.Image");
            pictureBoxDravilioBadge.Location = new Point (3, 3);
            pictureBoxDravilioBadge.Name = "pictureBoxDravilioBadge";
            pictureBoxDravilioBadge.Size = new Size (80, 80);
            pictureBoxDravilioBadge.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxDravilioBadge.TabIndex = 0;
            pictureBoxDravilioBadge.TabStop = false;

            // buttonAbort
            buttonAbort.Anchor = AnchorStyles.Bottom;
            buttonAbort.DialogResult = DialogResult.Abort;
            buttonAbort.Location = new Point (73, 256);
            buttonAbort.Name = "buttonAbort";
            buttonAbort.Size = new Size (67, 23);
            buttonAbort.TabIndex = 1;
            buttonAbort.Text = "Abort";
            buttonAbort.UseVisualStyleBackColor = true;

            // buttonRetry
            buttonRetry.Anchor = AnchorStyles.Bottom;
            buttonRetry.DialogResult = DialogResult.Retry;
            buttonRetry.Location = new Point (228, 256);
            buttonRetry.Name = "buttonRetry";
            buttonRetry.Size = new Size (67, 23);
            buttonRetry.TabIndex = 2;
            buttonRetry.Text = "Retry";
            buttonRetry.UseVisualStyleBackColor = true;

            // buttonIgnore
            buttonIgnore.Anchor = AnchorStyles.Bottom;
            buttonIgnore.DialogResult = DialogResult.Ignore;
            buttonIgnore.Location = new Point (383, 256);
            buttonIgnore.Name = "buttonIgnore";
            buttonIgnore.Size = new Size (67, 23);
            buttonIgnore.TabIndex = 3;
            buttonIgnore.Text = "Ignore";
            buttonIgnore.UseVisualStyleBackColor = true;

            // buttonOK
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point (496, 256);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size (34, 23);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;

            // FormError
            AutoScaleDimensions = new SizeF (6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            ClientSize = new Size (542, 289);
            Controls.Add (buttonOK);
            Controls.Add (buttonIgnore);
            Controls.Add (buttonRetry);
            Controls.Add (buttonAbort);
            Controls.Add (panelError);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FormError";
            Text = "Critical Error";
            panelError.ResumeLayout (false);
            panelError.PerformLayout ();
            ((ISupportInitialize)pictureBoxDravilioBadge).EndInit ();
            ResumeLayout (false);
        }

    }
}
