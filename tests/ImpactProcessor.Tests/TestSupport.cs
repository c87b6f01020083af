using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Dravilio;
using Xunit;

// The tests share the logs folder, the user settings and the display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImpactProcessor.Tests
{
    /// <summary>
    /// Logs in the folder the program scans: "BioHarness Test Logs" under the Documents folder,
    /// which is $HOME under Mono; the test command points HOME at a fresh folder.
    /// </summary>
    static class Logs
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "BioHarness Test Logs");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes a magnitude log, one sample every 10 ms from the time in its name.
        /// </summary>
        public static string Magnitude(string folder, string stamp, IEnumerable<double> samples)
        {
            return Write(folder, stamp + "_ACCELMAG.csv", "Timestamp,Accel Mag (g)", samples.Select(g => g.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Writes a three-axis log of raw counts, one sample every 10 ms.
        /// </summary>
        public static string ThreeAxis(string folder, string stamp, params int[][] samples)
        {
            return Write(folder, stamp + "_ACCEL.csv", "Time,Vertical,Lateral,Sagittal", samples.Select(s => string.Join(",", s)));
        }

        public static void SessionInfo(string folder, string stamp, string text)
        {
            File.WriteAllText(Path.Combine(folder, stamp + "_SESSIONINFO.TXT"), text);
        }

        public static string ImpactsOf(string log)
        {
            return log.Replace("_ACCELMAG.csv", "_IMPACTS.csv").Replace("_ACCEL.csv", "_IMPACTS.csv");
        }

        static string Write(string folder, string name, string header, IEnumerable<string> values)
        {
            DateTime time = DateTime.ParseExact(name.Substring(0, 19), "yyyy_MM_dd-HH_mm_ss", CultureInfo.InvariantCulture);
            var text = new StringBuilder(header + "\r\n");
            foreach (string value in values)
            {
                text.Append(time.ToString("dd/MM/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture)).Append(',').Append(value).Append("\r\n");
                time = time.AddMilliseconds(10);
            }
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text.ToString());
            return path;
        }
    }

    /// <summary>
    /// Drives the forms as a user would: menus, the grid's buttons and the modal dialogs.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Pumps messages until done holds or 30 seconds pass.
        /// </summary>
        public static void Pump(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the next form titled title, such as a modal dialog that the code under test
        /// shows, from a timer that runs inside the dialog's message loop.
        /// </summary>
        public static void Answer(string title, Action<Form> answer)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    answer(form);
                }
            };
            timer.Start();
        }

        public static Button Button(Control form, string text)
        {
            return All(form).OfType<Button>().First(b => b.Text == text);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// Chooses the file in the Open Manually dialog.
        /// </summary>
        public static void ChooseFile(string path)
        {
            Answer("Open Accel Mag File", dialog =>
            {
                All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Button(dialog, "Open").PerformClick();
            });
        }

        /// <summary>
        /// Mono's message box paints its text; it keeps it in this field.
        /// </summary>
        public static string MessageText(Form messageBox)
        {
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
        }

        public static MainForm ShowMainForm(int rows)
        {
            var form = new MainForm();
            form.Show();
            Pump(() => Grid(form).Rows.Count == rows);
            Assert.Equal(rows, Grid(form).Rows.Count);
            return form;
        }

        public static DataGridView Grid(Form form)
        {
            return (DataGridView)form.Controls["fileProcessingDataGridView"];
        }

        public static DataGridViewRow Row(Form form, string logTimestamp)
        {
            return Grid(form).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["columnLogTimestamp"].Value == logTimestamp);
        }

        public static DataGridViewProgressCell Status(DataGridViewRow row)
        {
            return (DataGridViewProgressCell)row.Cells["columnStatus"];
        }

        public static string StatusText(DataGridViewRow row)
        {
            return Status(row).AutoTextEnabled ? Status(row).Value + "%" : Status(row).ManualText;
        }

        /// <summary>
        /// Clicks the row's Process or Cancel button.
        /// </summary>
        public static void ClickButton(DataGridViewRow row)
        {
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(row.DataGridView, new object[] { new DataGridViewCellEventArgs(row.Cells["columnButton"].ColumnIndex, row.Index) });
        }

        public static void ClickMenu(Form form, string menu, string item)
        {
            ((ToolStripMenuItem)form.MainMenuStrip.Items[menu]).DropDownItems[item].PerformClick();
        }
    }
}
