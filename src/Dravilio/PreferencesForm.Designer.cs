#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Dravilio {

    partial class PreferencesForm {

        IContainer components;
        SplitContainer buttonSplitContainer;
        Button cancelButton;
        Button acceptButton;
        PropertyGrid preferencesPropertyGrid;
        ContextMenuStrip propertyGridContextMenuStrip;
        ToolStripMenuItem resetToolStripMenuItem;

        protected override void Dispose (bool disposing) {
            if (disposing && components != null) {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        void InitializeComponent () {
            components = new Container ();
            ComponentResourceManager resources = new ComponentResourceManager (typeof (PreferencesForm));
            buttonSplitContainer = new SplitContainer ();
            preferencesPropertyGrid = new PropertyGrid ();
            propertyGridContextMenuStrip = new ContextMenuStrip (components);
            resetToolStripMenuItem = new ToolStripMenuItem ();
            cancelButton = new Button ();
            acceptButton = new Button ();
            buttonSplitContainer.Panel1.SuspendLayout ();
            buttonSplitContainer.Panel2.SuspendLayout ();
            buttonSplitContainer.SuspendLayout ();
            propertyGridContextMenuStrip.SuspendLayout ();
            SuspendLayout ();

            // buttonSplitContainer
            buttonSplitContainer.Dock = DockStyle.Fill;
            buttonSplitContainer.FixedPanel = FixedPanel.Panel2;
            buttonSplitContainer.IsSplitterFixed = true;
            buttonSplitContainer.Location = new Point (0, 0);
            buttonSplitContainer.Name = "buttonSplitContainer";
            buttonSplitContainer.Orientation = Orientation.Horizontal;
            buttonSplitContainer.Panel1.Controls.Add (preferencesPropertyGrid);
            buttonSplitContainer.Panel2.Controls.Add (cancelButton);
            buttonSplitContainer.Panel2.Controls.Add (acceptButton);
            buttonSplitContainer.Size = new Size (347, 357);
            buttonSplitContainer.SplitterDistance = 323;
            buttonSplitContainer.TabIndex = 0;

            // preferencesPropertyGrid
            preferencesPropertyGrid.ContextMenuStrip = propertyGridContextMenuStrip;
            preferencesPropertyGrid.Dock = DockStyle.Fill;
            preferencesPropertyGrid.Location = new Point (0, 0);
            preferencesPropertyGrid.Name = "preferencesPropertyGrid";
            preferencesPropertyGrid.Size = new Size (347, 323);
            preferencesPropertyGrid.TabIndex = 0;
            preferencesPropertyGrid.ToolbarVisible = false;

            // propertyGridContextMenuStrip
            propertyGridContextMenuStrip.Items.AddRange (new ToolStripItem[] { resetToolStripMenuItem });
            propertyGridContextMenuStrip.Name = "contextMenuStrip1";
            propertyGridContextMenuStrip.Size = new Size (103, 26);

            // resetToolStripMenuItem
            resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            resetToolStripMenuItem.Size = new Size (102, 22);
            resetToolStripMenuItem.Text = "Reset";
            resetToolStripMenuItem.Click += new EventHandler (ResetToolStripMenuItemClick);

            // cancelButton
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point (269, 3);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size (75, 23);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler (CancelButtonClick);

            // acceptButton
            acceptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            acceptButton.Location = new Point (3, 3);
            acceptButton.Name = "acceptButton";
            acceptButton.Size = new Size (75, 23);
            acceptButton.TabIndex = 0;
            acceptButton.Text = "OK";
            acceptButton.UseVisualStyleBackColor = true;
            acceptButton.Click += new EventHandler (AcceptButtonClick);

            // PreferencesForm
            AcceptButton = acceptButton;
            AutoScaleDimensions = new SizeF (6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size (347, 357);
            Controls.Add (buttonSplitContainer);
            Icon = (Icon)resources.GetObject ("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PreferencesForm";
            Text = "Preferences";
            Load += new EventHandler (PreferencesFormLoad);
            buttonSplitContainer.Panel1.ResumeLayout (false);
            buttonSplitContainer.Panel2.ResumeLayout (false);
            buttonSplitContainer.ResumeLayout (false);
            propertyGridContextMenuStrip.ResumeLayout (false);
            ResumeLayout (false);
        }

    }
}
