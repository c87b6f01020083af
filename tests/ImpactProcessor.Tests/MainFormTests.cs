/*
 * Drives MainForm through its grid, menus and dialogs: Logs writes log, session info and impacts
 * files, Ui shows the form, clicks buttons and menu items, answers dialogs by title and pumps
 * messages until a row's status changes. The checks are then made on the grid and on the impacts
 * files left on disk. The shared Impacts series gives a known two-impact result, which the
 * processing tests compare field by field with AssertImpact. The number given to ShowMainForm is
 * the number of rows each test expects listed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImpactProcessor.Tests
{
    /// <summary>
    /// The main window's jobs, driven through its grid, menus and dialogs.
    /// </summary>
    public class MainFormTests
    {
        // Over 1.5 g from 10 ms to 40 ms with a 4.5 g peak; a run peaking at 1.8 g, under the peak
        // limit; a 9 g sample at 90 ms; a last sample still over the limit, never closed.
        static readonly double[] Impacts = { 1.0, 1.6, 2.5, 4.5, 3.0, 1.0, 1.7, 1.8, 1.0, 9.0, 1.0, 3.0 };

        [Fact]
        public void ListsEveryUnprocessedLogWithItsSubject()
        {
            string folder = Logs.NewFolder();
            Logs.Magnitude(folder, "2012_05_01-10_00_00", Impacts);
            // The session info supplies the subject name shown for that log's row.
            Logs.SessionInfo(folder, "2012_05_01-10_00_00", "Name: Jane Doe\r\nLog Format: 0011\r\n");
            // A three-axis log in a subfolder, with no session info: it is still listed, with
            // subject UNKNOWN.
            Logs.ThreeAxis(Directory.CreateDirectory(Path.Combine(folder, "Week 2")).FullName, "2012_05_08-09_15_00", new[] { 2131, 2048, 2048 });
            string processed = Logs.Magnitude(folder, "2012_05_02-10_00_00", Impacts);
            // An impacts file, even an empty one, marks the log as processed, so it isn't listed;
            // with notes.csv not being a log, two rows remain.
            File.WriteAllText(Logs.ImpactsOf(processed), "");
            File.WriteAllText(Path.Combine(folder, "notes.csv"), "");

            using (MainForm form = Ui.ShowMainForm(2))
            {
                Assert.Equal("Dravilio Impact Processor", form.Text);
                // Ordering on t == "&About" moves About last while the stable sort keeps the
                // others in menu order.
                Assert.Equal(new[] { "&File", "&Edit", "&About" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).OrderBy(t => t == "&About").ToArray());
                // Rows are found by their log time, shown as dd/MM/yyyy HH:mm:ss.
                Assert.Equal("Jane Doe", Ui.Row(form, "01/05/2012 10:00:00").Cells["columnSubject"].Value);
                DataGridViewRow row = Ui.Row(form, "08/05/2012 09:15:00");
                Assert.Equal("UNKNOWN", row.Cells["columnSubject"].Value);
                Assert.Equal("Pending", Ui.StatusText(row));
                Assert.Equal("Process", row.Cells["columnButton"].Value);
            }
        }

        [Fact]
        public void ProcessButtonWritesTheImpactsFile()
        {
            string log = Logs.Magnitude(Logs.NewFolder(), "2012_05_01-10_00_00", Impacts);

            using (MainForm form = Ui.ShowMainForm(1))
            {
                bool dataError = false;
                // The progress cell gives the image column a null formatted value; Refresh forces
                // a repaint, so a failing cell format would raise DataError here.
                Ui.Grid(form).DataError += delegate { dataError = true; };
                DataGridViewRow row = Ui.Grid(form).Rows[0];
                Ui.ClickButton(row);
                // While the job runs, the row's button reads Cancel.
                Assert.Equal("Cancel", row.Cells["columnButton"].Value);

                Ui.Pump(() => Ui.StatusText(row) == "Done");
                Assert.Equal("Done", Ui.StatusText(row));
                // On Done the bar is full and the button text is emptied so the row can't be
                // started again.
                Assert.Equal(100, Ui.Status(row).Value);
                Assert.Equal(string.Empty, row.Cells["columnButton"].Value);
                form.Refresh();
                Assert.False(dataError);
            }

            // A header and two impacts: the run peaking at 1.8 g stays under the peak limit and
            // the last sample never falls back under the threshold.
            string[] lines = File.ReadAllLines(Logs.ImpactsOf(log));
            Assert.Equal(3, lines.Length);
            Assert.Equal("Timestamp,Impact Number,Rise Time(s),Area (gs),Peak (g),Impact Length (s),Exposure Range 1 Count,Exposure Range 2 Count,Exposure Range 3 Count,Exposure Range 4 Count,Exposure Range 5 Count", lines[0]);
            AssertImpact("01/05/2012 10:00:00.010,1,0.03,0.116,4.5,0.05,0,1,0,0,0", lines[1]);
            AssertImpact("01/05/2012 10:00:00.090,2,0.01,0.09,9,0.02,0,1,0,1,0", lines[2]);
        }

        [Fact]
        public void CancelButtonStopsTheJobAndLeavesNoImpactsFile()
        {
            string log = Logs.Magnitude(Logs.NewFolder(), "2012_05_01-10_00_00", Impacts);

            using (MainForm form = Ui.ShowMainForm(1))
            {
                DataGridViewRow row = Ui.Grid(form).Rows[0];
                Ui.ClickButton(row);
                // The second click lands on the button now reading Cancel, so it stops the job it
                // just started.
                Ui.ClickButton(row);

                Ui.Pump(() => Ui.StatusText(row) == "Process Cancelled");
                Assert.Equal("Process Cancelled", Ui.StatusText(row));
                Assert.Equal(string.Empty, row.Cells["columnButton"].Value);
            }

            // A cancelled job leaves no impacts file behind.
            Assert.False(File.Exists(Logs.ImpactsOf(log)));
        }

        [Fact]
        public void ProcessAllStartsEveryPendingRow()
        {
            string folder = Logs.NewFolder();
            // One log more than there are processors, so not every job can start at once and the
            // last ones start only after others end.
            string[] logs = Enumerable.Range(1, Environment.ProcessorCount + 1)
                .Select(day => Logs.Magnitude(folder, string.Format("2012_05_{0:00}-10_00_00", day), Impacts)).ToArray();

            using (MainForm form = Ui.ShowMainForm(logs.Length))
            {
                // Process All is under the File menu and starts every Pending row.
                Ui.ClickMenu(form, "fileToolStripMenuItem", "processAllUnprocessedFilesToolStripMenuItem");

                DataGridViewRow[] rows = Ui.Grid(form).Rows.Cast<DataGridViewRow>().ToArray();
                Ui.Pump(() => rows.All(r => Ui.StatusText(r) == "Done"));
                Assert.All(rows, r => Assert.Equal("Done", Ui.StatusText(r)));
            }

            Assert.All(logs, log => Assert.Equal(3, File.ReadAllLines(Logs.ImpactsOf(log)).Length));
        }

        [Fact]
        public void OpenManuallyAddsOrResetsARowAndRefusesOtherFiles()
        {
            string listed = Logs.Magnitude(Logs.NewFolder(), "2012_06_06-06_06_06", Impacts);
            string processedMeanwhile = Logs.Magnitude(Path.GetDirectoryName(listed), "2012_08_08-08_08_08", Impacts);
            // A folder outside the listed one, so its log can only be added with Open Manually.
            string elsewhere = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elsewhere")).FullName;
            string log = Logs.Magnitude(elsewhere, "2012_07_07-07_07_07", Impacts);
            string notes = Path.Combine(elsewhere, "notes.csv");
            File.WriteAllText(notes, "");

            using (MainForm form = new MainForm())
            {
                // Listed when the window was made, but processed before its rows were built.
                File.WriteAllText(Logs.ImpactsOf(processedMeanwhile), "");
                form.Show();
                // One row: the log processed after the form was made is dropped when the rows are
                // built.
                Ui.Pump(() => Ui.Grid(form).Rows.Count == 1);
                Ui.ChooseFile(processedMeanwhile);
                Ui.ClickMenu(form, "fileToolStripMenuItem", "openManuallyToolStripMenuItem");
                // Opening a processed log by hand adds it back as Pending.
                Assert.Equal("Pending", Ui.StatusText(Ui.Row(form, "08/08/2012 08:08:08")));

                Ui.ChooseFile(log);
                Ui.ClickMenu(form, "fileToolStripMenuItem", "openManuallyToolStripMenuItem");
                // The listed log, the one processed meanwhile and the one from the other folder.
                Assert.Equal(3, Ui.Grid(form).Rows.Count);
                Assert.Equal("Pending", Ui.StatusText(Ui.Row(form, "07/07/2012 07:07:07")));

                DataGridViewRow row = Ui.Row(form, "06/06/2012 06:06:06");
                Ui.ClickButton(row);
                Ui.Pump(() => Ui.StatusText(row) == "Done");
                Ui.ChooseFile(listed);
                Ui.ClickMenu(form, "fileToolStripMenuItem", "openManuallyToolStripMenuItem");
                // Opening a log that already has a row resets that row instead of adding one.
                Assert.Equal(3, Ui.Grid(form).Rows.Count);
                Assert.Equal("Pending", Ui.StatusText(row));
                Assert.Equal("Process", row.Cells["columnButton"].Value);

                string message = null;
                Ui.ChooseFile(notes);
                // The reply is queued before the click, since the error box appears during it.
                Ui.Answer("Error", box => { message = Ui.MessageText(box); Ui.Button(box, "OK").PerformClick(); });
                Ui.ClickMenu(form, "fileToolStripMenuItem", "openManuallyToolStripMenuItem");
                Assert.Equal("Selected file does not appear to be supported. Wrong file type?", message);
                // A file that is not a log is refused and adds no row.
                Assert.Equal(3, Ui.Grid(form).Rows.Count);
            }
        }

        [Fact]
        public void AboutShowsNamePartNumberAndCopyright()
        {
            Logs.NewFolder();
            using (MainForm form = Ui.ShowMainForm(0))
            {
                string message = null;
                Ui.Answer("About", box => { message = Ui.MessageText(box); Ui.Button(box, "OK").PerformClick(); });
                ((ToolStripMenuItem)form.MainMenuStrip.Items["aboutToolStripMenuItem"]).PerformClick();

                Assert.Equal("Dravilio Impact Processor" + Environment.NewLine + "Software Part Number: 9500.0083.V1c" + Environment.NewLine + "(c) Dravilio Technology 2012", message);
            }
        }

        [Fact]
        public void ClosingWithAJobRunningAsksBeforeCancellingIt()
        {
            // A million samples keep the job running while the form is closed.
            string log = Logs.Magnitude(Logs.NewFolder(), "2012_05_01-10_00_00", Enumerable.Repeat(1.0, 1000000));

            using (MainForm form = Ui.ShowMainForm(1))
            {
                Ui.ClickButton(Ui.Grid(form).Rows[0]);

                string question = null;
                // Cancel on the warning keeps the form open and the job running.
                Ui.Answer("Warning", box => { question = Ui.MessageText(box); Ui.Button(box, "Cancel").PerformClick(); });
                form.Close();
                Assert.Equal("Cancel processing in progress?", question);
                Assert.True(form.Visible);

                // OK on the warning cancels the job and lets the form close.
                Ui.Answer("Warning", box => Ui.Button(box, "OK").PerformClick());
                form.Close();
                Assert.False(form.Visible);
            }

            // The job cancelled on close writes no impacts file.
            Assert.False(File.Exists(Logs.ImpactsOf(log)));
        }

        [Fact]
        public void StatusColumnTakesUpTheChangeInWidth()
        {
            Logs.NewFolder();
            using (MainForm form = Ui.ShowMainForm(0))
            {
                DataGridViewColumn status = Ui.Grid(form).Columns["columnStatus"];
                int width = status.Width;
                form.Width += 100;
                // The status column takes up the whole 100 pixels the form grows by.
                Assert.Equal(width + 100, status.Width);
            }
        }

        /// <summary>
        /// Compares an impacts row field by field, the area to within rounding.
        /// </summary>
        static void AssertImpact(string expected, string actual)
        {
            // Field 3 is the area, compared as a number to nine decimal places; every other field
            // must match as text.
            string[] want = expected.Split(','), got = actual.Split(',');
            Assert.Equal(want.Length, got.Length);
            for (int i = 0; i < want.Length; i++)
            {
                if (i == 3)
                {
                    Assert.Equal(double.Parse(want[i], System.Globalization.CultureInfo.InvariantCulture), double.Parse(got[i], System.Globalization.CultureInfo.InvariantCulture), 9);
                }
                else
                {
                    Assert.Equal(want[i], got[i]);
                }
            }
        }
    }
}
