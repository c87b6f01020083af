namespace ImpactProcessor
{
	partial class MainForm
	{
		private global::System.ComponentModel.IContainer components;
		private global::System.Windows.Forms.MenuStrip menuStrip1;
		private global::System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private global::System.Windows.Forms.ToolStripMenuItem processAllUnprocessedFilesToolStripMenuItem;
		private global::System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private global::System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private global::System.Windows.Forms.DataGridView fileProcessingDataGridView;
		private global::System.Windows.Forms.DataGridViewTextBoxColumn columnSubject;
		private global::System.Windows.Forms.DataGridViewTextBoxColumn columnLogTimestamp;
		private global::Dravilio.DataGridViewProgressColumn columnStatus;
        private global::Dravilio.DataGridViewEnableButtonColumn columnButton;
		private global::System.Windows.Forms.ToolStripMenuItem openManuallyToolStripMenuItem;
		private global::System.Windows.Forms.OpenFileDialog manualOpenFileDialog;
		private global::System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private global::System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.menuStrip1 = new global::System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.openManuallyToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.processAllUnprocessedFilesToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.preferencesToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.fileProcessingDataGridView = new global::System.Windows.Forms.DataGridView();
			this.columnSubject = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnLogTimestamp = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnStatus = new global::Dravilio.DataGridViewProgressColumn();
            this.columnButton = new global::Dravilio.DataGridViewEnableButtonColumn();
			this.manualOpenFileDialog = new global::System.Windows.Forms.OpenFileDialog();
			this.menuStrip1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.fileProcessingDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
									this.fileToolStripMenuItem,
									this.aboutToolStripMenuItem,
									this.editToolStripMenuItem});
			this.menuStrip1.Location = new global::System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new global::System.Drawing.Size(723, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
									this.openManuallyToolStripMenuItem,
									this.processAllUnprocessedFilesToolStripMenuItem,
									this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new global::System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// openManuallyToolStripMenuItem
			// 
			this.openManuallyToolStripMenuItem.Name = "openManuallyToolStripMenuItem";
			this.openManuallyToolStripMenuItem.Size = new global::System.Drawing.Size(228, 22);
			this.openManuallyToolStripMenuItem.Text = "&Open Manually";
			this.openManuallyToolStripMenuItem.Click += new global::System.EventHandler(this.OpenManuallyToolStripMenuItemClick);
			// 
			// processAllUnprocessedFilesToolStripMenuItem
			// 
			this.processAllUnprocessedFilesToolStripMenuItem.Name = "processAllUnprocessedFilesToolStripMenuItem";
			this.processAllUnprocessedFilesToolStripMenuItem.Size = new global::System.Drawing.Size(228, 22);
			this.processAllUnprocessedFilesToolStripMenuItem.Text = "&Process All Unprocessed Files";
			this.processAllUnprocessedFilesToolStripMenuItem.Click += new global::System.EventHandler(this.ProcessAllUnprocessedFilesToolStripMenuItemClick);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new global::System.Drawing.Size(228, 22);
			this.exitToolStripMenuItem.Text = "E&xit";
			this.exitToolStripMenuItem.Click += new global::System.EventHandler(this.ExitToolStripMenuItemClick);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Alignment = global::System.Windows.Forms.ToolStripItemAlignment.Right;
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new global::System.Drawing.Size(52, 20);
			this.aboutToolStripMenuItem.Text = "&About";
			this.aboutToolStripMenuItem.Click += new global::System.EventHandler(this.AboutToolStripMenuItemClick);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
									this.preferencesToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new global::System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// preferencesToolStripMenuItem
			// 
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			this.preferencesToolStripMenuItem.Size = new global::System.Drawing.Size(135, 22);
			this.preferencesToolStripMenuItem.Text = "&Preferences";
			this.preferencesToolStripMenuItem.Click += new global::System.EventHandler(this.PreferencesToolStripMenuItemClick);
			// 
			// fileProcessingDataGridView
			// 
			this.fileProcessingDataGridView.AllowUserToAddRows = false;
			this.fileProcessingDataGridView.AllowUserToDeleteRows = false;
			this.fileProcessingDataGridView.AllowUserToResizeRows = false;
			this.fileProcessingDataGridView.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.fileProcessingDataGridView.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[] {
									this.columnSubject,
									this.columnLogTimestamp,
									this.columnStatus,
									this.columnButton});
			this.fileProcessingDataGridView.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.fileProcessingDataGridView.Location = new global::System.Drawing.Point(0, 24);
			this.fileProcessingDataGridView.Name = "fileProcessingDataGridView";
			this.fileProcessingDataGridView.RowHeadersVisible = false;
			this.fileProcessingDataGridView.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.fileProcessingDataGridView.Size = new global::System.Drawing.Size(723, 445);
			this.fileProcessingDataGridView.TabIndex = 1;
			this.fileProcessingDataGridView.CellClick += new global::System.Windows.Forms.DataGridViewCellEventHandler(this.FileProcessingDataGridViewCellClick);
			// 
			// columnSubject
			// 
			this.columnSubject.HeaderText = "Subject";
			this.columnSubject.Name = "columnSubject";
			this.columnSubject.ReadOnly = true;
			this.columnSubject.Width = 230;
			// 
			// columnLogTimestamp
			// 
			this.columnLogTimestamp.HeaderText = "Log Timestamp";
			this.columnLogTimestamp.Name = "columnLogTimestamp";
			this.columnLogTimestamp.ReadOnly = true;
			this.columnLogTimestamp.Width = 230;
			// 
			// columnStatus
			// 
			this.columnStatus.HeaderText = "Status";
			this.columnStatus.Name = "columnStatus";
			this.columnStatus.ReadOnly = true;
			this.columnStatus.Width = 158;
			// 
			// columnButton
			// 
			this.columnButton.HeaderText = "";
			this.columnButton.Name = "columnButton";
			this.columnButton.ReadOnly = true;
			// 
			// manualOpenFileDialog
			// 
			this.manualOpenFileDialog.DefaultExt = "csv";
			this.manualOpenFileDialog.Filter = "CSV Files|*.csv|All Files|*.*";
			this.manualOpenFileDialog.Title = "Open Accel Mag File";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(723, 469);
			this.Controls.Add(this.fileProcessingDataGridView);
			this.Controls.Add(this.menuStrip1);
			this.DoubleBuffered = true;
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new global::System.Drawing.Size(731, 500);
			this.Name = "MainForm";
			this.Text = "Dravilio Impact Processor";
			this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.MainFormClosing);
			this.Resize += new global::System.EventHandler(this.MainFormResize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.fileProcessingDataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
