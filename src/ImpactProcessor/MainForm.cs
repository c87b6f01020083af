/*
 * Shows acceleration logs in a grid and lets the user start or cancel processing for one row,
 * start every pending row, or add a log file by hand. The form works on its own copy of the
 * processor's shared index, and each record is tied to its grid row through record.Row, which the
 * cell-click handler uses to find the record again. Processing runs off the UI thread, and its
 * progress and completion callbacks post grid updates back with BeginInvoke. On closing, running
 * jobs can be cancelled after confirmation, and the form then waits until none is still running.
 */
#region Using Directives
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Linq; 

using Dravilio;
using Dravilio.Threading;
#endregion

namespace ImpactProcessor
{
	[System.CLSCompliant(true)]
	public partial class MainForm : Form
	{
		/// <summary>
		/// Every record the form knows about. Records already processed at load get no row, so
		/// their Row can be null.
		/// </summary>
		List<AccelerationLogRecord> recordsFound;
		/// <summary>
		/// One processor instance is used for every StartProcessing call from this form.
		/// </summary>
		AccelerationLogProcessor processManager; 
		/// <summary>
		/// Used only to format log timestamps; the explicit pattern fixes the layout, so the
		/// culture supplies only the digits and separators.
		/// </summary>
		static readonly IFormatProvider culture = new CultureInfo("en-NZ", false); 
		
		//Constructor
		public MainForm()
		{
			InitializeComponent();
			recordsFound = new List<AccelerationLogRecord>(AccelerationLogProcessor.LogIndex); // local copy, don't want to change source index when we update this list. 
			processManager = new AccelerationLogProcessor(); 
			// PopulateGrid posts its rows with BeginInvoke, which needs the window handle.
			this.Load += delegate { PopulateGrid(); };
		}

		private void PopulateGrid()
		{
			Future.Create(delegate
			{
				// Only unprocessed records are picked out, and this runs inside the future. The
				// rows themselves are built in the posted delegate below, because grid rows must
				// be created on the UI thread.
				List<AccelerationLogRecord> recordsToProcess = new List<AccelerationLogRecord>(recordsFound.Where(delegate(AccelerationLogRecord record) { return !record.LogProcessed; }));
				this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
				{
					foreach (var record in recordsToProcess)
					{
						CreateNewRow(record);
						// The status cell shows the state's name as fixed text until processing
						// reports a percentage.
						record.Row.Cells[columnButton.Name].Value = "Process";
                        (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).ManualText = record.State.ToString();
                        (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).AutoTextEnabled = false;
					}
                    this.fileProcessingDataGridView.Invalidate();
                    this.fileProcessingDataGridView.Refresh(); 
				});
			});
		}
		
		/// <summary>
		/// Switches the row's button to Cancel, starts processing, and registers a completion
		/// callback. The callback reads record.Processing, so it relies on that being set once
		/// StartProcessing has returned.
		/// </summary>
		void ProcessFile(AccelerationLogRecord record)
		{
			record.Row.Cells[columnButton.Name].Value = "Cancel";
			// The limits and the five exposure bins are read from the settings at each start, so a
			// later start uses whatever values are current then.
			processManager.StartProcessing(record, Properties.Settings.Default.BaseLimit, Properties.Settings.Default.PeakLimit,
                Properties.Settings.Default.ExposureBin1, Properties.Settings.Default.ExposureBin2, Properties.Settings.Default.ExposureBin3, Properties.Settings.Default.ExposureBin4, Properties.Settings.Default.ExposureBin5,
				delegate(int percentage)
				{
					this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
					{
                        // A negative value shows "Queued" as fixed text, and a value such as 42
                        // shows a bar at 42 with automatic percentage text.
                        if (percentage >= 0)
                        {
                            (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).Value = percentage;
                            (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).AutoTextEnabled = true;
                        }
                        else
                        {
                            (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).ManualText = "Queued";
                            (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).AutoTextEnabled = false; 
                        }
                        this.fileProcessingDataGridView.Invalidate();
                        this.fileProcessingDataGridView.Refresh(); 
					});
				});

			record.Processing.AddCompletedCallback(delegate
			{
                try {
                    // Wait rethrows a failed job as FutureException; its message goes into the
                    // status cell.
                    record.Processing.Wait();
                }
                catch (global::Dravilio.Threading.FutureException fex)
                {
                    this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
                    {
                        (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).ManualText = fex.Message;
                        (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).AutoTextEnabled = false;
                        this.fileProcessingDataGridView.Invalidate();
                        this.fileProcessingDataGridView.Refresh();
                    });
                }

				// This post is queued after the error post above, so it runs second. In the Error
				// state it leaves the error message in place and only fills the bar to 100.
				this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
				{
					if (record.State != AccelerationLogProcessingState.Error)
					{
                        (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).ManualText = record.State.ToString();
                        (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).AutoTextEnabled = false;
					}
                    (record.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).Value = 100; 
					// With the text cleared, a later click reaches the default branch of the state
					// switch and does nothing.
					record.Row.Cells[columnButton.Name].Value = String.Empty; 					
                    this.fileProcessingDataGridView.Invalidate();
                    this.fileProcessingDataGridView.Refresh();
				});
			});
		}

		void CreateNewRow(AccelerationLogRecord log)
		{
			// Rows.Add returns the new row's index, and the row object is kept on the record for
			// later lookups.
			log.Row = fileProcessingDataGridView.Rows[fileProcessingDataGridView.Rows.Add()];			
			log.Row.Cells[columnSubject.Name].Value = log.SubjectName;
			// For example, 5 March 2012 at 14:07:09 is shown as "05/03/2012 14:07:09".
			log.Row.Cells[columnLogTimestamp.Name].Value = log.LogTimestamp.ToString("dd/MM/yyyy HH:mm:ss", culture); 
		}

		void AboutToolStripMenuItemClick(object sender, EventArgs e)
		{
			//Text of about dialog box
			StringBuilder sb = new StringBuilder(); 
			sb.Append("Dravilio Impact Processor" + Environment.NewLine );
			sb.Append("Software Part Number: 9500.0083.V1c" + Environment.NewLine );
			sb.Append("(c) Dravilio Technology 2012");

			// Display Message Box that will produce the "realized" appearance of the Windows operating message box parts and text.
			MessageBoxOptions mbOptions = MessageBoxOptions.ServiceNotification; 
			
			if (this.RightToLeft == RightToLeft.Yes)
			{
				// The right-to-left flags replace ServiceNotification instead of being added to
				// it.
				mbOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
			}
            MessageBox.Show(sb.ToString(), "About", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, mbOptions); 				
		}
		
		void ExitToolStripMenuItemClick(object sender, EventArgs e)
		{
			this.Close();
		}
		
		void MainFormResize(object sender, EventArgs e)
		{
			int colSummedWidths = 0;
			foreach (DataGridViewColumn col in fileProcessingDataGridView.Columns)
			{
				colSummedWidths += col.Width; 
			}

			// The status column takes up the difference between the form width and the summed
			// column widths, less 13 pixels. With widths 230+230+158 and the button column's
			// default 100 (718 in all), a 731-wide form gives an excess of 0, and widening it to
			// 831 makes the status column 258. The check stops a shrink from giving the column a
			// width of zero or less.
			var excess = this.Width - colSummedWidths - 13;
			if (columnStatus.Width + excess > 0)
			{
				columnStatus.Width += excess;
			}
			
			this.fileProcessingDataGridView.Invalidate();
			this.fileProcessingDataGridView.Refresh(); 
		}
		
		void FileProcessingDataGridViewCellClick(object sender, DataGridViewCellEventArgs e)
		{
			AccelerationLogRecord targetRecord = null;
            DataGridViewCell selectedCell;
			DataGridViewEnableButtonCell clickedButton; 

			// Header clicks report an index of -1.
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}

			DataGridViewRow row = fileProcessingDataGridView.Rows[e.RowIndex];
			selectedCell = row.Cells[e.ColumnIndex];
			clickedButton = selectedCell as DataGridViewEnableButtonCell; 
			if (clickedButton != null)
			{	
				// Rows are matched by reference, and the first matching record is used.
				IEnumerable<AccelerationLogRecord> matchingRecords = recordsFound.Where(delegate(AccelerationLogRecord candidateRecord) { return candidateRecord.Row == row; });
				
				if (matchingRecords.Count() > 0)
				{
					targetRecord = matchingRecords.First();
				}
				
				if (targetRecord == null)
				{
					return;
				}
				
				// Only a Pending record can be started and only a Processing one cancelled; clicks
				// in any other state are ignored.
				switch (targetRecord.State)
				{
				case AccelerationLogProcessingState.Pending:
					ProcessFile(targetRecord);
					break;
				case AccelerationLogProcessingState.Processing:
					targetRecord.Processing.Cancel();
					break;
				default:
					break; 
				}
			}
		}

		void ProcessAllUnprocessedFilesToolStripMenuItemClick(object sender, EventArgs e)
		{
			if (recordsFound == null)
			{
				return;
			}
			
			// Records in any state other than Pending, including running ones, are left alone.
			foreach (var record in recordsFound)
			{
				switch (record.State)
				{
					case AccelerationLogProcessingState.Pending:
						ProcessFile(record);
						break;
					default:
						break; 
				}
			}
		}

		void MainFormClosing(object sender, FormClosingEventArgs e)
		{
			bool processingStillGoingOn = false;

			foreach (AccelerationLogRecord record in recordsFound)
			{
				if (record.Processing != null)
				{
					// A job counts as running when it has started and not yet completed.
					if (record.Processing.HasStarted && !record.Processing.HasCompleted)
					{
						processingStillGoingOn = true;
					}
				}
			}

			if (processingStillGoingOn)
			{
				MessageBoxOptions mbOptions = MessageBoxOptions.ServiceNotification;
				if (this.RightToLeft == RightToLeft.Yes)
				{
					mbOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
				}

				if (DialogResult.OK == 
						MessageBox.Show("Cancel processing in progress?", "Warning", 
											MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, mbOptions))
				{
					foreach (AccelerationLogRecord record in recordsFound)
					{
						if (record.Processing != null)
						{
							if (record.Processing.HasStarted && !record.Processing.HasCompleted)
							{
								record.Processing.Cancel();
							}
						}
					}

					// This loop rescans on the UI thread, blocking the form, until no record is
					// started and still incomplete.
					while (processingStillGoingOn == true)
					{
						processingStillGoingOn = false;
						foreach (AccelerationLogRecord record in recordsFound)
						{
							if (record.Processing != null)
							{
								if (record.Processing.HasStarted && !record.Processing.HasCompleted)
								{
									processingStillGoingOn = true;
								}
							}
						}						
					}
				}
				else
				{
					// Cancelling the dialog keeps the form open while the jobs continue.
					e.Cancel = true; 
				}
			}
		}

		void OpenManuallyToolStripMenuItemClick(object sender, EventArgs e)
		{
			AccelerationLogRecord newRecord;
			if (DialogResult.OK != manualOpenFileDialog.ShowDialog())
			{
				return; 
			}

			// A null result means the file was not recognised, which leads to the error message at
			// the end.
			AccelerationLogRecord fileRecord = AccelerationLogProcessor.CreateRecord(manualOpenFileDialog.FileName, true);
			if (fileRecord != null)
			{
				// Full paths are compared without regard to case, matching how Windows treats file
				// names, so reopening a listed file resets its existing row instead of adding a
				// second one.
				string fileFullPath = System.IO.Path.GetFullPath(fileRecord.FileToBeProcessedPath);
				newRecord = recordsFound.FirstOrDefault(delegate(AccelerationLogRecord record){ return String.Equals(System.IO.Path.GetFullPath(record.FileToBeProcessedPath), fileFullPath, StringComparison.InvariantCultureIgnoreCase); });
				if (newRecord != null)
				{
					// A listed log that was processed before the rows were built has no row yet.
					if (newRecord.Row == null)
					{
						CreateNewRow(newRecord);
					}
					// Resetting to Pending lets the Process button start the log again, and
					// setting Value to 0 clears the old bar.
					newRecord.State = AccelerationLogProcessingState.Pending;
					newRecord.Row.Cells[columnButton.Name].Value = "Process"; 
					(newRecord.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).ManualText = newRecord.State.ToString();
					(newRecord.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).AutoTextEnabled = false; 
					(newRecord.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).Value = 0; 
				}
				else
				{
					// A new record gets both a place in the list and a row, so the cell-click
					// lookup can find it.
					recordsFound.Add(fileRecord); // Add this record because it is not in the records found. 
					CreateNewRow(fileRecord);
					fileRecord.Row.Cells[columnButton.Name].Value = "Process";
					(fileRecord.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).ManualText = fileRecord.State.ToString();
					(fileRecord.Row.Cells[columnStatus.Name] as DataGridViewProgressCell).AutoTextEnabled = false;
				}

                this.fileProcessingDataGridView.Invalidate();
				this.fileProcessingDataGridView.Refresh(); 
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Selected file does not appear to be supported. Wrong file type?", "Error", System.Windows.Forms.MessageBoxButtons.OK);
			}
		}

        void PreferencesToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Shown modally; the next ProcessFile call reads the settings again.
            PreferencesForm pForm = new Dravilio.PreferencesForm();
            pForm.ShowDialog(); 
        }

	}
}
