#region Using Directives

using System;
using System.Windows.Forms;
using ImpactProcessor.Properties;
using System.Reflection;

#endregion

namespace Dravilio {

    /// <summary>
    /// The form for setting the program preferences.
    /// </summary>
    /// <remarks>
    /// This form uses a PropertyGrid to provide the visual form.
    /// Based on the design at:
    /// http://www.codeproject.com/KB/miscctrl/use_SettingsOfPropertyGrid.aspx
    /// </remarks>
    public partial class PreferencesForm : Form {

        /// <summary>
        /// Working copy edited by the grid; Settings.Default changes only in AcceptButtonClick, so
        /// Cancel or closing the form discards edits.
        /// </summary>
        Preferences workingPreferences;

        public PreferencesForm () {
            InitializeComponent ();
        }

        /// <summary>
        /// Set up the form when it is about to be shown.
        /// </summary>
        /// <param name="sender">the object that raised the event</param>
        /// <param name="e">event arguments detailing the event</param>
        void PreferencesFormLoad(object sender, EventArgs e) {
            // Take the specific properties from the Settings class and expose those in the PreferencesForm class.
            // Also increase the size of the DocComment area, to show more of the descriptions.
            workingPreferences = new Preferences ();
            // The mapping of ExposureRangeN Minimum to ExposureBinN here must stay the same as in
            // AcceptButtonClick, or values would move between ranges on save.
            workingPreferences.ImpactBaseLimit = Settings.Default.BaseLimit;
            workingPreferences.ImpactPeakLimit = Settings.Default.PeakLimit;
            workingPreferences.ExposureRange1Minimum = Settings.Default.ExposureBin1;
            workingPreferences.ExposureRange2Minimum = Settings.Default.ExposureBin2;
            workingPreferences.ExposureRange3Minimum = Settings.Default.ExposureBin3;
            workingPreferences.ExposureRange4Minimum = Settings.Default.ExposureBin4;
            workingPreferences.ExposureRange5Minimum = Settings.Default.ExposureBin5;

            // Show only the specific properties in the PropertyGrid.
            preferencesPropertyGrid.SelectedObject = workingPreferences;

            // Resize the PropertyGrid description area to show more lines.
            ResizeDescriptionArea (ref preferencesPropertyGrid, 5);
        }

        void ResetToolStripMenuItemClick(object sender, EventArgs e) {
            // Resets only the selected row, and only in the working copy; nothing is saved until
            // OK.
            preferencesPropertyGrid.ResetSelectedProperty ();
        }

        /// <summary>
        /// Resize only the DocComment part of the PG.
        /// </summary>
        /// <remarks><para>Use reflection to set the lines to a fixed size and setting the userSized flag to true.</para>
        /// <para>Thanks to http://www.codeproject.com/KB/miscctrl/use_SettingsOfPropertyGrid.aspx </para></remarks>
        /// <param name="propertygrid"><see href="PropertyGrid"/> to resize.</param>
        /// <param name="descriptionLineNumbers">Desired height of the description area (measured in number of lines).</param>
        /// <returns><lang>true</lang> if the resizing succeeded, <lang>false</lang> otherwise.</returns>
        bool ResizeDescriptionArea (ref PropertyGrid propertygrid, int descriptionLineNumbers) {
            bool bResult;
            try {
                // Relies on non-public PropertyGrid members found by name; if any is absent, the
                // exception is swallowed and the method returns false, so the grid keeps its
                // default description height.
                PropertyInfo propInfo = propertygrid.GetType ().GetProperty ("Controls");
                Control.ControlCollection controlCollection = (Control.ControlCollection)propInfo.GetValue (propertygrid, null);

                foreach (Control ctl in controlCollection) {
                    Type ctlType = ctl.GetType ();
                    string ctlTypeName = ctlType.Name;

                    if (ctlTypeName == "DocComment") {
                        propInfo = ctlType.GetProperty ("Lines");
                        propInfo.SetValue (ctl, descriptionLineNumbers, null);
                        // The userSized field is declared on the base type of DocComment, so it is
                        // looked up there rather than on ctlType.
                        FieldInfo fieldInfo = ctlType.BaseType.GetField ("userSized", BindingFlags.Instance | BindingFlags.NonPublic);
                        fieldInfo.SetValue (ctl, true);
                    }
                }

                bResult = true;
            }
            catch {
                bResult = false;
            }
            return bResult;
        }

        void AcceptButtonClick(object sender, EventArgs e) {
            // All seven values are copied before the single Save, so the stored settings never
            // hold a partial update.
            Settings.Default.BaseLimit = workingPreferences.ImpactBaseLimit;
            Settings.Default.PeakLimit = workingPreferences.ImpactPeakLimit;
            Settings.Default.ExposureBin1 = workingPreferences.ExposureRange1Minimum;
            Settings.Default.ExposureBin2 = workingPreferences.ExposureRange2Minimum;
            Settings.Default.ExposureBin3 = workingPreferences.ExposureRange3Minimum;
            Settings.Default.ExposureBin4 = workingPreferences.ExposureRange4Minimum;
            Settings.Default.ExposureBin5 = workingPreferences.ExposureRange5Minimum;
            Settings.Default.Save ();
            // acceptButton has no DialogResult of its own, so this assignment is what closes the
            // modal dialog.
            DialogResult = DialogResult.OK;
        }

        void CancelButtonClick(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

    }
}
