/*
 * A fixed-size dialog edits the advanced settings of the glossary project held by a MainDialog:
 * browsing, case sensitivity, spelling alternatives, substring search length, UTF-8 encoding and
 * an embedded manual file. When the form loads, the project's values are copied into the controls.
 * OK writes the controls straight back into the main dialog's openedProject and closes the form;
 * Cancel closes it without writing. The file picker behind the browse button comes from the main
 * dialog.
 */
namespace BuilderWizard
{
	public class AdvancedScreen : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// All six tooltips are created with the components container, so disposing it here
		/// releases them along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.TextBox textManualFile;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown numericSubstrUpDown;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.CheckBox checkUTF;
		private System.Windows.Forms.CheckBox checkBrowsing;
		private System.Windows.Forms.CheckBox checkSpelling;
		private System.Windows.Forms.CheckBox checkCaseSensitive;
		private System.Windows.Forms.CheckBox checkEnableSubSearch;
		private System.Windows.Forms.ToolTip toolManualFile;
		private System.Windows.Forms.ToolTip toolSubstrLen;
		private System.Windows.Forms.ToolTip toolUTF;
		private System.Windows.Forms.ToolTip toolBrowsing;
		private System.Windows.Forms.ToolTip toolSpelling;
		private System.Windows.Forms.ToolTip toolCaseSensitive;
		/// <summary>
		/// This is the only route to the project, and both copy methods read and write through it,
		/// so it must be set before the form is shown.
		/// </summary>
		private MainDialog mainDlg;

		#region Windows Form Designer generated code
		/// <summary>
		/// The up-down's designer value of 5 is only a starting value, because loading overwrites
		/// it with the stored length.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedScreen));
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.textManualFile = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.numericSubstrUpDown = new System.Windows.Forms.NumericUpDown();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.checkUTF = new System.Windows.Forms.CheckBox();
			this.checkBrowsing = new System.Windows.Forms.CheckBox();
			this.checkSpelling = new System.Windows.Forms.CheckBox();
			this.checkCaseSensitive = new System.Windows.Forms.CheckBox();
			this.checkEnableSubSearch = new System.Windows.Forms.CheckBox();
			this.toolUTF = new System.Windows.Forms.ToolTip(this.components);
			this.toolBrowsing = new System.Windows.Forms.ToolTip(this.components);
			this.toolSpelling = new System.Windows.Forms.ToolTip(this.components);
			this.toolCaseSensitive = new System.Windows.Forms.ToolTip(this.components);
			this.toolSubstrLen = new System.Windows.Forms.ToolTip(this.components);
      this.toolManualFile = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numericSubstrUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(211, 185);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(68, 21);
			this.buttonBrowse.TabIndex = 8;
			this.buttonBrowse.Text = "Browse ...";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// textManualFile
			// 
			this.textManualFile.Location = new System.Drawing.Point(12, 185);
			this.textManualFile.Name = "textManualFile";
			this.textManualFile.Size = new System.Drawing.Size(193, 20);
			this.textManualFile.TabIndex = 7;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(12, 169);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(100, 13);
			this.label9.TabIndex = 33;
			this.label9.Text = "Glossary manual file";
			this.toolManualFile.SetToolTip(this.label9, "Any known file type that includes additional information about the" +
        " glossary.\r\nThis file is embedded into the glossary and can be opened from th" +
        "e glossary details screen");
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(37, 129);
      this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(118, 13);
			this.label10.TabIndex = 36;
			this.label10.Text = "Substring search length";
			this.toolSubstrLen.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
			// 
			// numericSubstrUpDown
			// 
			this.numericSubstrUpDown.Enabled = false;
			this.numericSubstrUpDown.Location = new System.Drawing.Point(163, 127);
			this.numericSubstrUpDown.Name = "numericSubstrUpDown";
			this.numericSubstrUpDown.Size = new System.Drawing.Size(43, 20);
			this.numericSubstrUpDown.TabIndex = 6;
			this.numericSubstrUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(224, 226);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(73, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(145, 226);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(73, 23);
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// checkUTF
			// 
			this.checkUTF.AutoSize = true;
			this.checkUTF.Location = new System.Drawing.Point(15, 12);
			this.checkUTF.Name = "checkUTF";
			this.checkUTF.Size = new System.Drawing.Size(125, 17);
			this.checkUTF.TabIndex = 1;
			this.checkUTF.Text = "Use UTF-8 encoding";
			this.toolUTF.SetToolTip(this.checkUTF, "When false, the encoding is set according to the source and target alphabet");
			this.checkUTF.UseVisualStyleBackColor = true;
			// 
			// checkBrowsing
			// 
			this.checkBrowsing.AutoSize = true;
			this.checkBrowsing.Location = new System.Drawing.Point(15, 35);
			this.checkBrowsing.Name = "checkBrowsing";
			this.checkBrowsing.Size = new System.Drawing.Size(111, 17);
			this.checkBrowsing.TabIndex = 2;
			this.checkBrowsing.Text = "Browsing Enabled";
			this.toolBrowsing.SetToolTip(this.checkBrowsing, "Determines whether the glossary allows browsing through the glossary terms (in l" +
        "exicographic order)");
			this.checkBrowsing.UseVisualStyleBackColor = true;
			// 
			// checkSpelling
			// 
			this.checkSpelling.AutoSize = true;
			this.checkSpelling.Location = new System.Drawing.Point(15, 58);
			this.checkSpelling.Name = "checkSpelling";
			this.checkSpelling.Size = new System.Drawing.Size(120, 17);
			this.checkSpelling.TabIndex = 3;
			this.checkSpelling.Text = "Spelling alternatives";
			this.toolSpelling.SetToolTip(this.checkSpelling, "Determines whether the glossary offers spelling alternatives for searched terms");
			this.checkSpelling.UseVisualStyleBackColor = true;
			// 
			// checkCaseSensitive
			// 
			this.checkCaseSensitive.AutoSize = true;
			this.checkCaseSensitive.Location = new System.Drawing.Point(15, 81);
			this.checkCaseSensitive.Name = "checkCaseSensitive";
			this.checkCaseSensitive.Size = new System.Drawing.Size(129, 17);
			this.checkCaseSensitive.TabIndex = 4;
			this.checkCaseSensitive.Text = "Case sensitive search";
			this.toolCaseSensitive.SetToolTip(this.checkCaseSensitive, "Determines if the search for terms in this glossary is case sensitive");
			this.checkCaseSensitive.UseVisualStyleBackColor = true;
			// 
			// checkEnableSubSearch
			// 
			this.checkEnableSubSearch.AutoSize = true;
			this.checkEnableSubSearch.Location = new System.Drawing.Point(15, 104);
			this.checkEnableSubSearch.Name = "checkEnableSubSearch";
			this.checkEnableSubSearch.Size = new System.Drawing.Size(139, 17);
			this.checkEnableSubSearch.TabIndex = 5;
			this.checkEnableSubSearch.Text = "Enable substring search";
			this.toolSubstrLen.SetToolTip(this.checkEnableSubSearch, resources.GetString("checkEnableSubSearch.ToolTip"));
			this.checkEnableSubSearch.UseVisualStyleBackColor = true;
			this.checkEnableSubSearch.CheckedChanged += new System.EventHandler(this.checkEnableSubSearch_CheckedChanged);
			// 
			// toolUTF
			// 
			this.toolUTF.AutomaticDelay = 200;
			this.toolUTF.IsBalloon = true;
			this.toolUTF.ShowAlways = true;
			// 
			// toolBrowsing
			// 
			this.toolBrowsing.AutomaticDelay = 200;
			this.toolBrowsing.IsBalloon = true;
			this.toolBrowsing.ShowAlways = true;
			// 
			// toolSpelling
			// 
			this.toolSpelling.AutomaticDelay = 200;
			this.toolSpelling.IsBalloon = true;
			this.toolSpelling.ShowAlways = true;
			// 
			// toolCaseSensitive
			// 
			this.toolCaseSensitive.AutomaticDelay = 200;
			this.toolCaseSensitive.IsBalloon = true;
			this.toolCaseSensitive.ShowAlways = true;
			// 
			// toolSubstrLen
			// 
			this.toolSubstrLen.AutomaticDelay = 200;
			this.toolSubstrLen.IsBalloon = true;
			this.toolSubstrLen.ShowAlways = true;
			// 
			// toolManualFile
			// 
			this.toolManualFile.AutomaticDelay = 200;
			this.toolManualFile.IsBalloon = true;
			this.toolManualFile.ShowAlways = true;
			// 
			// AdvancedScreen
			// 
		  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		  this.CancelButton = this.buttonCancel;
		  this.ClientSize = new System.Drawing.Size(299, 250);
		  this.Controls.Add(this.checkEnableSubSearch);
		  this.Controls.Add(this.checkCaseSensitive);
		  this.Controls.Add(this.checkSpelling);
		  this.Controls.Add(this.checkBrowsing);
		  this.Controls.Add(this.checkUTF);
		  this.Controls.Add(this.buttonCancel);
		  this.Controls.Add(this.buttonOK);
		  this.Controls.Add(this.numericSubstrUpDown);
		  this.Controls.Add(this.label10);
		  this.Controls.Add(this.buttonBrowse);
		  this.Controls.Add(this.textManualFile);
		  this.Controls.Add(this.label9);
		  this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		  this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		  this.MaximizeBox = false;
		  this.MinimizeBox = false;
		  this.Name = "AdvancedScreen";
		  this.Text = "Advanced Glossary Properties";
		  this.Load += new System.EventHandler(this.AdvancedScreen_Load);
		  ((System.ComponentModel.ISupportInitialize)(this.numericSubstrUpDown)).EndInit();
		  this.ResumeLayout(false);
		  this.PerformLayout();
		}
		#endregion

    /// <summary>
    /// The dialog is assigned after the controls are built; that is enough because Load, the first
    /// reader, only fires once the form is shown.
    /// </summary>
    public AdvancedScreen(MainDialog dlg)
    {
      InitializeComponent();
      mainDlg = dlg;
    }
    private void AdvancedScreen_Load(object sender, System.EventArgs e)
    {
      CopyProjectToAdvancedForm();
    }

    private void checkEnableSubSearch_CheckedChanged(object sender, System.EventArgs e)
    {
      // This also fires when loading checks the box, so the up-down, disabled in the designer,
      // follows the stored setting.
      numericSubstrUpDown.Enabled = checkEnableSubSearch.Checked;
    }

    /// <summary>
    /// Reads the project held by the main dialog each time the form loads.
    /// </summary>
    private void CopyProjectToAdvancedForm()
	  {
      #region Advanced screen

      checkBrowsing.Checked = mainDlg.openedProject.BrowseEnable;
      checkCaseSensitive.Checked = mainDlg.openedProject.CaseSensitive;
      // A length of zero means substring search is off.
      checkEnableSubSearch.Checked = mainDlg.openedProject.SubstringMatchLength > 0;
      checkSpelling.Checked = mainDlg.openedProject.SupportSpellingAlternatives;
      // The up-down keeps its default range of 0 to 100, so a stored length outside it makes this
      // assignment throw.
      numericSubstrUpDown.Value = mainDlg.openedProject.SubstringMatchLength;
      checkUTF.Checked = mainDlg.openedProject.UseUTF8Encoding;
      textManualFile.Text = mainDlg.openedProject.GlossaryManual;
      #endregion
	  }

    /// <summary>
    /// Fields are written one by one, with no checks, so each control's current state replaces the
    /// project's value.
    /// </summary>
    private void CopyAdvancedFormToProject()
    {
      mainDlg.openedProject.BrowseEnable = checkBrowsing.Checked;
      mainDlg.openedProject.CaseSensitive = checkCaseSensitive.Checked;
      mainDlg.openedProject.SupportSpellingAlternatives = checkSpelling.Checked;
      mainDlg.openedProject.SubstringMatchLength = (int)numericSubstrUpDown.Value;
      mainDlg.openedProject.UseUTF8Encoding = checkUTF.Checked;
      mainDlg.openedProject.GlossaryManual = textManualFile.Text;
      // This overrides the value written above. With substring search unchecked, NO_SUBSTR is
      // stored whatever the up-down shows.
      mainDlg.openedProject.SubstringMatchLength = checkEnableSubSearch.Checked ? (int)numericSubstrUpDown.Value : BuildProject.GlossaryProject.NO_SUBSTR;
    }

    /// <summary>
    /// Only OK copies back to the project. Cancel closes through CancelButton and leaves the
    /// project untouched.
    /// </summary>
    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      CopyAdvancedFormToProject();
      Close();
    }

    private void buttonBrowse_Click(object sender, System.EventArgs e)
    {
      // The typed text and the stored manual path are both passed, so the picker can start from
      // either one.
      string fileName = mainDlg.BrowseOpen("", "", textManualFile.Text, mainDlg.openedProject.GlossaryManual);
      // An empty result keeps the path already typed.
      if (fileName.Length > 0)
      {
        textManualFile.Text = fileName;
      }
    }
  }
}
