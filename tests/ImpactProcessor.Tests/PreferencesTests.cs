/*
 * Edits Preferences through PreferencesForm's PropertyGrid to check that OK saves, Cancel discards
 * and the grid's Reset item restores the default. Edit shows a new form each time and gives the
 * callback the form, its grid and the Preferences object selected in it. A processing run between
 * the edits shows which value was saved, and the finally block restores the default and saves it
 * so later tests don't keep a peak limit of 5.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dravilio;
using Xunit;

namespace ImpactProcessor.Tests
{
    public class PreferencesTests
    {
        static void Edit(System.Action<PreferencesForm, PropertyGrid, Preferences> edit)
        {
            using (var form = new PreferencesForm())
            {
                form.Show();
                PropertyGrid grid = Ui.All(form).OfType<PropertyGrid>().Single();
                edit(form, grid, (Preferences)grid.SelectedObject);
            }
        }

        [Fact]
        public void OkSavesCancelDiscardsAndResetRestoresTheDefault()
        {
            // Impacts of 4.5 g and 9 g: under the default limit both would be found.
            string log = Logs.Magnitude(Logs.NewFolder(), "2012_05_01-10_00_00", new[] { 1.0, 4.5, 1.0, 9.0, 1.0 });
            try
            {
                Edit((form, grid, preferences) => { preferences.ImpactPeakLimit = 5; Ui.Button(form, "OK").PerformClick(); });
                // Cancel discards 20, so the saved limit stays 5; with 20 neither impact would
                // qualify.
                Edit((form, grid, preferences) => { preferences.ImpactPeakLimit = 20; Ui.Button(form, "Cancel").PerformClick(); });

                // Only the 9 g impact reaches the saved peak limit.
                using (MainForm main = Ui.ShowMainForm(1))
                {
                    DataGridViewRow row = Ui.Grid(main).Rows[0];
                    Ui.ClickButton(row);
                    Ui.Pump(() => Ui.StatusText(row) == "Done");
                }
                // A header and one impact row.
                Assert.Equal(2, File.ReadAllLines(Logs.ImpactsOf(log)).Length);
            }
            finally
            {
                Edit((form, grid, preferences) =>
                {
                    // The new form shows the limit saved earlier, not the cancelled 20.
                    Assert.Equal(5, preferences.ImpactPeakLimit);
                    // The selected item may be at any depth, so the walk climbs to the root before
                    // finding the category and property by their display names.
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null)
                    {
                        root = root.Parent;
                    }
                    grid.SelectedGridItem = root.GridItems["Impact Detection"].GridItems["Impact Peak Limit (g)"];
                    grid.ContextMenuStrip.Items["resetToolStripMenuItem"].PerformClick();
                    // Reset restores the 2 g default on the selected property.
                    Assert.Equal(2, preferences.ImpactPeakLimit);
                    Ui.Button(form, "OK").PerformClick();
                });
            }
        }
    }
}
