/*
 * A WinForms control for picking an Excel workbook and one of its worksheets, and for copying that
 * choice to and from an owning ExcelReader. On Load, CopySettingsToControl passes the reader's
 * saved file and sheet to UpdateControl, which opens the workbook, fills the worksheet combo and
 * sets the source text used for error reports. CopySettingsFromControl checks the choice and
 * writes it back. Browsing, typing a path and picking a sheet all go through the reader's
 * ResetConfiguration, OpenFile and SelectWorksheet. The flags _fileSetLogic and
 * _showWorksheetError are set around changes made in code, so the event handlers can tell them
 * from user input.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ExcelTableReader
{
	public class ControlExcelTableSelection : UserControl
	{
		#region Private members

		/// <summary>
		/// Passed to SelectWorksheet as its error flag; TrySelectSheet clears it while it tries
		/// indices, so a sheet that is tried and rejected passes false.
		/// </summary>
		private bool _showWorksheetError = true;
		private readonly int MinInterval = 10; // seconds
		/// <summary>
		/// An early start value, so the first click on the edit button is never held back by
		/// MinInterval.
		/// </summary>
		private DateTime _buttonLastUsed = new DateTime(1,1,1,1,1,1);

		private IContainer components;
		private Label label1;
		private Label label2;
		private TextBox textFilename;
		private ComboBox comboWorksheet;
		private Button buttonBrowse;
		private GroupBox groupBox1;
		private Button buttonEditNew;
		private ToolTip toolWorksheet;
		private ExcelReader _parentExcelReader = null;
		private bool _fileSetLogic = false; // Indicate we're setting the text field programmatically rather than user input
		#endregion

		#region Code for Designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlExcelTableSelection));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textFilename = new System.Windows.Forms.TextBox();
			this.comboWorksheet = new System.Windows.Forms.ComboBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonEditNew = new System.Windows.Forms.Button();
			this.toolWorksheet = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "*Worksheet";
			this.toolWorksheet.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 23);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "*Excel file";
			// 
			// textFilename
			// 
			this.textFilename.Location = new System.Drawing.Point(139, 19);
			this.textFilename.Name = "textFilename";
			this.textFilename.Size = new System.Drawing.Size(198, 20);
			this.textFilename.TabIndex = 0;
			this.textFilename.TextChanged += new System.EventHandler(this.textFilename_TextChanged);
			// 
			// comboWorksheet
			// 
			this.comboWorksheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboWorksheet.FormattingEnabled = true;
			this.comboWorksheet.Location = new System.Drawing.Point(139, 77);
			this.comboWorksheet.Name = "comboWorksheet";
			this.comboWorksheet.Size = new System.Drawing.Size(198, 21);
			this.comboWorksheet.TabIndex = 3;
			this.comboWorksheet.SelectedIndexChanged += new System.EventHandler(this.comboWorksheet_SelectedIndexChanged);
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(343, 19);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(65, 20);
			this.buttonBrowse.TabIndex = 1;
			this.buttonBrowse.Text = "&Browse...";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.buttonEditNew);
			this.groupBox1.Controls.Add(this.textFilename);
			this.groupBox1.Controls.Add(this.buttonBrowse);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.comboWorksheet);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(414, 270);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Excel data definition";
			//
			// buttonEditNew
			//
			this.buttonEditNew.Location = new System.Drawing.Point(265, 45);
			this.buttonEditNew.Name = "buttonEditNew";
			this.buttonEditNew.Size = new System.Drawing.Size(72, 23);
			this.buttonEditNew.TabIndex = 2;
			this.buttonEditNew.Text = "Edit Excel...";
			this.buttonEditNew.UseVisualStyleBackColor = true;
			this.buttonEditNew.Click += new System.EventHandler(this.buttonEditNew_Click);
			//
			// toolWorksheet
			//
			this.toolWorksheet.AutomaticDelay = 0;
			this.toolWorksheet.AutoPopDelay = 5000;
			this.toolWorksheet.InitialDelay = 0;
			this.toolWorksheet.IsBalloon = true;
			this.toolWorksheet.ReshowDelay = 0;
			this.toolWorksheet.ShowAlways = true;
			// 
			// ControlExcelTableSelection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "ControlExcelTableSelection";
			this.Size = new System.Drawing.Size(414, 270);
			this.Load += new System.EventHandler(this.ControlExcelTableSelection_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// The reader must be non-null, because every handler and copy method calls into it.
		/// </summary>
		public ControlExcelTableSelection(ExcelReader parentExcelReader)
		{
			InitializeComponent();

			_parentExcelReader = parentExcelReader;
		}

		public void CopySettingsToControl()
		{
			UpdateControl(_parentExcelReader.FileName, _parentExcelReader.WorkSheet);
		}

		public void CopySettingsFromControl()
		{
			// Both checks run before anything is written, so a failed check leaves the reader
			// unchanged.
			if (!ExcelReader.IsExcelFileSelected(this.textFilename.Text))
				throw new ApplicationException("The file " + this.textFilename.Text + " is missing or invalid. Please select any Excel file");
			if (this.comboWorksheet.SelectedItem == null)
				throw new ApplicationException("Please select any Worksheet");

			_parentExcelReader.FileName = this.textFilename.Text;
			_parentExcelReader.WorkSheet = this.comboWorksheet.SelectedItem.ToString();
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			// Choose new file
			FileDialog fileDialog = new OpenFileDialog();
			fileDialog.Filter = "Excel files (*.xls;*.xlsx)|*.xls;*.xlsx";
			DialogResult dialogResult = fileDialog.ShowDialog();
			// On cancel, or when the same file is already loaded, the reader's configuration is
			// left as it is.
			if (dialogResult != DialogResult.OK || IsFileAlreadyLoaded(fileDialog.FileName))
				return;

			_parentExcelReader.ResetConfiguration();
			UpdateControl(fileDialog.FileName, null);
		}

		private bool OpenWorkbookFile(string fileName)
		{
			bool retVal = _parentExcelReader.OpenFile(fileName);
			// The flag stops textFilename_TextChanged from reacting to this write. If the open
			// fails, the box is cleared.
			_fileSetLogic = true;
			textFilename.Text = (retVal ? fileName : "");
			_fileSetLogic = false;
			return retVal;
		}

		private void UpdateComboWorksheet(string projectWorkSheet)
		{
			try
			{
				this.comboWorksheet.Items.Clear();
				string[] sheetNames;
				int projectSheetIdx;
				if (_parentExcelReader.GetWorksheets(out sheetNames, out projectSheetIdx))
				{
					foreach (string sheetName in sheetNames)
						comboWorksheet.Items.Add(sheetName);
					if (!string.IsNullOrEmpty(projectWorkSheet))
					{
						// A saved sheet name missing from the workbook is added to the end, so the
						// stored choice still shows. For sheets A and B with a saved "C", Add
						// returns 2.
						int selIdx = comboWorksheet.Items.IndexOf(projectWorkSheet);
						if (selIdx < 0)
							selIdx = comboWorksheet.Items.Add(projectWorkSheet);
						if (selIdx >= 0)
							projectSheetIdx = selIdx;
					}
					// With no saved name, the suggested index is tried first, then each index in
					// turn, and the first sheet the reader accepts is kept. If none is accepted,
					// the fallback assignment runs the handler with errors shown.
					if (string.IsNullOrEmpty(projectWorkSheet))
					{
						if (projectSheetIdx >= 0 && TrySelectSheet(projectSheetIdx))
							return;

						for (int i = 0; i < comboWorksheet.Items.Count; i++)
						{
							if (TrySelectSheet(i))
								return;
						}
						comboWorksheet.SelectedIndex = Math.Max(0, projectSheetIdx);
					}
					else if (projectSheetIdx >= 0)
						comboWorksheet.SelectedIndex = projectSheetIdx;
				}
			}
			catch (Exception exc)
			{
				_parentExcelReader.exceptionsHandler.OutException(exc);
			}
		}

		/// <summary>
		/// Setting SelectedIndex runs comboWorksheet_SelectedIndexChanged at once, and that handler
		/// sets -1 on rejection, so the return value reports whether the reader accepted the sheet.
		/// </summary>
		private bool TrySelectSheet(int sheetIdx)
		{
			_showWorksheetError = false;
			comboWorksheet.SelectedIndex = sheetIdx;
			_showWorksheetError = true;
			return (comboWorksheet.SelectedIndex >= 0);
		}
		
		private void UpdateControl(string fileName, string workSheet)
		{
			if (fileName == null || fileName.Length == 0)
			{
				// clear controls
				this.textFilename.Clear();
				this.comboWorksheet.Items.Clear();
				_parentExcelReader.exceptionsHandler.ProjDataSource = string.Empty;
				return;
			}

			if (IsFileAlreadyLoaded(fileName))
				return;
			_parentExcelReader.exceptionsHandler.ProjDataSource = "Excel file " + fileName;
			if (!string.IsNullOrEmpty(workSheet))
				_parentExcelReader.exceptionsHandler.ProjDataSource += "\nWorksheet: " + workSheet;

			if (OpenWorkbookFile(fileName))
			{
				UpdateComboWorksheet(workSheet);
			}
		}

		/// <summary>
		/// A file counts as already loaded when it matches the reader's FileName. While the reader
		/// is reading its configuration, a matching name is still reloaded.
		/// </summary>
		private bool IsFileAlreadyLoaded(string fileName)
		{
			return (!string.IsNullOrEmpty(fileName)
				&& !_parentExcelReader.IsReadingConfiguration
				&& fileName == _parentExcelReader.FileName);
		}

		private void comboWorksheet_SelectedIndexChanged(object sender, EventArgs e)
		{
			string sheetName = string.Empty;
			if (this.comboWorksheet.SelectedIndex >= 0)
			{
				sheetName = this.comboWorksheet.Items[this.comboWorksheet.SelectedIndex] as string;
				// A rejected or empty sheet clears the selection, so CopySettingsFromControl then
				// throws until another sheet is chosen.
				if (string.IsNullOrEmpty(sheetName) || !(_parentExcelReader.SelectWorksheet(sheetName, _showWorksheetError, true)))
				{
					comboWorksheet.SelectedIndex = -1;
					// Make sure we clear the selection completely
					comboWorksheet.SelectedItem = null;
				}
			}
		}

		// Open Excel with the selected file
		private void buttonEditNew_Click(object sender, EventArgs e)
		{
			var now = DateTime.Now;
			var diff = now.Subtract( _buttonLastUsed );
			// MinInterval is in seconds. A click at exactly 10 s after the last one is still ignored.
			if( MinInterval * TimeSpan.TicksPerSecond >= diff.Ticks )
			{
				return;
			}
			// The timestamp moves only on an accepted click, so ignored clicks do not extend the
			// wait.
			_buttonLastUsed = DateTime.Now;

			System.Diagnostics.ProcessStartInfo startInfo;
			try
			{
				startInfo = new System.Diagnostics.ProcessStartInfo("Excel.exe");
				// The path is quoted so that names with spaces reach Excel as one argument. Any
				// start failure is shown in a message box.
				if (this.textFilename.Text != "" && File.Exists(this.textFilename.Text))
					startInfo.Arguments = '"' + this.textFilename.Text + '"';

				System.Diagnostics.Process.Start(startInfo);
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message, "Editing Excel glossary file");
			}		
		}

		private void ControlExcelTableSelection_Load(object sender, EventArgs e)
		{
			CopySettingsToControl();
		}

		private void textFilename_TextChanged(object sender, EventArgs e)
		{
			if (_fileSetLogic)
				return; // Change is purely programmatic
			if (IsFileAlreadyLoaded(textFilename.Text))
				return; // don't make any changes
			// Only text that names a valid Excel file resets the reader and loads the workbook,
			// with no saved worksheet.
			if (ExcelReader.IsExcelFileSelected(textFilename.Text))
			{
				string sFileName = textFilename.Text;
				_parentExcelReader.ResetConfiguration();
				UpdateControl(sFileName, null);
			}
			else
			{
				// It isn't a file name. We can't open it yet, so don't try.
				if (comboWorksheet.Items.Count > 0)
				{
					// The old workbook's configuration is dropped once the text no longer names an
					// Excel file. The text is rewritten with the flag set, so this handler does
					// not run again.
					string name = textFilename.Text;
					_parentExcelReader.ResetConfiguration();
					_fileSetLogic = true;
					textFilename.Text = name;
					_fileSetLogic = false;
				}
			}
		}
	}



}
