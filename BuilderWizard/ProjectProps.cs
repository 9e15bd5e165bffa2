/*
 * Two wizard stages that edit the opened project held by the MainDialog passed to their
 * constructors. controlGlossaryProps fills its text boxes, language combos and icon preview from
 * the project on Load. On FinalizeStage it trims the text, optionally validates, and writes
 * everything back, ending with CalculateNonEditableGlossaryProperties. controlDataSource lists
 * "Not defined" plus the project's generator display names. Each selection stores DataSourceType,
 * hosts the resulting generator's config editor in panelDataSource and asks the main dialog to
 * re-check preview. Its FinalizeStage pushes the editor's settings into the generator and then
 * restarts its terms.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BuilderSharpServices;

namespace BuilderWizard
{
    /// <summary>
    /// Wizard stage: Glossary Props
    /// </summary>
    public class controlGlossaryProps : System.Windows.Forms.UserControl, IWizardStageControl
    {
        /// <summary>
        /// Shared owner of the edited project. It also supplies the exception handler, the file
        /// browse dialog and the common key press handler used below.
        /// </summary>
        MainDialog _mainDlg;

        // See "TryLoadImage"
        int originalButtonLocationX;

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        #endregion

        public controlGlossaryProps(MainDialog dlg)
        {
            InitializeComponent();
            // Captured right after InitializeComponent, so this is the designer X of the browse
            // button. TryLoadImage restores it when an icon fails to load, after a successful load
            // has moved the button.
            originalButtonLocationX = this.buttonBrowseIcon.Location.X;
            _mainDlg = dlg;
        }

        /// <summary>
        /// With validate false the form is copied without checks, so an empty name or a malformed
        /// email reaches the project. The method returns false only when validation fails.
        /// </summary>
        public bool FinalizeStage(bool validate)
        {
            // Trimming comes before validation, so a name of only spaces counts as empty. The
            // trimmed text is also what the project receives.
            textGlossaryName.Text = textGlossaryName.Text.Trim();
            textGlossDescription.Text = textGlossDescription.Text.Trim();
            textCopyright.Text = textCopyright.Text.Trim();
            textAuthorName.Text = textAuthorName.Text.Trim();
            textAuthorEMail.Text = textAuthorEMail.Text.Trim();

            // validate the form
            if (validate && !ValidateForm())
            {
                // Returning here skips CopyFormToProject, so the project keeps its previous values
                // while the boxes keep the trimmed text.
                return false;
            }

            // if valid, ...
            CopyFormToProject();

            return true;
        }

        public string StageTitle
        {
            get
            {
                return "Glossary Properties";
            }
        }

        /// <summary>
        /// Shows at most one message, checking the name first. The email is optional and is tested
        /// only when it is not empty.
        /// </summary>
        bool ValidateForm()
        {
            if (String.IsNullOrEmpty(textGlossaryName.Text))
            {
                MessageBox.Show("Please enter a Glossary Name for Your glossary", Application.ProductName);
                return false;
            }
            else
               if (!String.IsNullOrEmpty(textAuthorEMail.Text) && !IsEmail(textAuthorEMail.Text))
                {
                    MessageBox.Show("Please enter a valid Glossary Author email", Application.ProductName);
                    return false;
                }

            return true;
        }
        
        public static bool IsEmail(string inputEmail)
        {
            string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                  @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
                  @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            Regex re = new Regex(strRegex);
            return re.IsMatch(inputEmail);
        }

        /// <summary>
        /// Opens the advanced settings modally with the same main dialog, so this stage waits until
        /// that screen closes.
        /// </summary>
        private void buttonAdvanced_Click(object sender, System.EventArgs e)
        {
            AdvancedScreen advanced = new AdvancedScreen(_mainDlg);
            advanced.ShowDialog();
        }

        /// <summary>
        /// The combos are filled first because CopyProjectToForm selects languages with FindString
        /// over the items added here.
        /// </summary>
        private void controlGlossaryProps_Load(object sender, System.EventArgs e)
        {
            InitLanguageBoxes();
            CopyProjectToForm();
        }

        void InitLanguageBoxes()
        {
            // With zero languages both combos stay empty, and the later FindString calls return
            // -1.
            int max = CLanguageTables.GetNumberOfTargetLanguages();
            string[] values = new string[max];
            for (int i = 0; i < max; ++i)
            {
                values[i] = CLanguageTables.GetTargetLanguageNameByIndex(i);
            }

            // Sorting puts an exact name such as "English" before longer names starting with it.
            // This lets the prefix match of FindString in CopyProjectToForm land on the exact
            // language.
            Array.Sort(values);

            comboSource.Items.AddRange(values);
            comboTarget.Items.AddRange(values);
        }

        /// <summary>
        /// Values are copied untrimmed; trimming happens only in FinalizeStage.
        /// </summary>
        void CopyProjectToForm()
        {
            try
            {
                textGlossaryName.Text = _mainDlg.openedProject.GlossaryTitle;
                textGlossDescription.Text = _mainDlg.openedProject.Description;
                textCopyright.Text = _mainDlg.openedProject.CopyrightMessage;
                textAuthorName.Text = _mainDlg.openedProject.AuthorName;
                textAuthorEMail.Text = _mainDlg.openedProject.AuthorEmail;

                // FindString returns -1 for an unknown or empty name, which leaves the combo with
                // no selection.
                comboSource.SelectedIndex = comboSource.FindString(_mainDlg.openedProject.SourceLanguage);
                comboTarget.SelectedIndex = comboTarget.FindString(_mainDlg.openedProject.TargetLanguage);

                string fileToTry = _mainDlg.openedProject.IconPath;
                // Paths under four characters count as unset. For example, "x.i" has length 3 and
                // falls back to DefaultIcon.ico in the executable's folder.
                if (String.IsNullOrEmpty(fileToTry) || fileToTry.Length < 4)
                {
                    // set to DefaultIcon only if Icon is not set
                    string mypath = System.Windows.Forms.Application.ExecutablePath;
                    string dir = System.IO.Path.GetDirectoryName(mypath);
                    fileToTry = dir + System.IO.Path.DirectorySeparatorChar + "DefaultIcon.ico";
                }
                // When the default icon file exists, TryLoadImage puts its path into textICOPath.
                // The next CopyFormToProject then saves that default as the project's IconPath.
                TryLoadImage(fileToTry);
            }
            catch (Exception ex)
            {
                // A failure here stops the copy, so fields after the failing line keep their
                // designer values.
                _mainDlg.exceptionsHandler.OutException(ex);
            }
        }

        /// <summary>
        /// Writes the form back into the shared project. Only FinalizeStage calls it, after
        /// trimming and any validation.
        /// </summary>
        void CopyFormToProject()
        {
            _mainDlg.openedProject.GlossaryTitle = textGlossaryName.Text;
            _mainDlg.openedProject.Description = textGlossDescription.Text;
            _mainDlg.openedProject.CopyrightMessage = textCopyright.Text;
            _mainDlg.openedProject.AuthorName = textAuthorName.Text;
            _mainDlg.openedProject.AuthorEmail = textAuthorEMail.Text;

            // Stores the displayed language name, one of the CLanguageTables names, which
            // CopyProjectToForm finds again with FindString on the next Load.
            _mainDlg.openedProject.SourceLanguage = comboSource.GetItemText(comboSource.SelectedItem);
            _mainDlg.openedProject.TargetLanguage = comboTarget.GetItemText(comboTarget.SelectedItem);

            _mainDlg.openedProject.IconPath = textICOPath.Text;

            // Called last, so it sees the fields set above.
            _mainDlg.openedProject.CalculateNonEditableGlossaryProperties();
        }

        /// <summary>
        /// Shows the icon if the file loads and the path text if it does not. An empty or missing
        /// path clears textICOPath, and CopyFormToProject then saves an empty IconPath.
        /// </summary>
        void TryLoadImage(string openPath)
        {
            // Returning here leaves the picture, its visibility and the button position as the
            // previous call left them; only the path text is cleared.
            if (string.IsNullOrEmpty(openPath) || !File.Exists(openPath))
            {
                textICOPath.Text = string.Empty;
                return;
            }

            try
            {
                // try to load the image
                Image img = Image.FromFile(openPath);
                // The new image is assigned before the old one is disposed, so the PictureBox
                // never holds a disposed image.
                Image oldImage = this.pictureGlossIcon.Image;
                this.pictureGlossIcon.Image = img;
                if (oldImage != null)
                {
                    oldImage.Dispose(); // frees its handle and the file it was loaded from
                }

                // With the picture visible, the path box is hidden and the button moves to the
                // path box's X, taking the space the path text used.
                this.pictureGlossIcon.Visible = true;
                this.textICOPath.Visible = false;
                // With the designer layout, the button moves from X 341 to textICOPath's X of 142.
                Point newLoc = this.buttonBrowseIcon.Location;
                newLoc.X = this.textICOPath.Location.X;
                this.buttonBrowseIcon.Location = newLoc;
            }
            catch (Exception)
            {
                // With the designer layout this puts the button back at X 341. Any earlier image
                // stays assigned to the hidden picture box.
                Point newLoc = this.buttonBrowseIcon.Location;
                newLoc.X = originalButtonLocationX;
                this.buttonBrowseIcon.Location = newLoc;

                // clear
                this.pictureGlossIcon.Visible = false;
                this.textICOPath.Visible = true;
            }
            // The path is kept even when hidden, because CopyFormToProject saves IconPath from
            // this text.
            textICOPath.Text = openPath;
        }

        private void buttonBrowseIcon_Click(object sender, System.EventArgs e)
        {
            // The current path text and the project's IconPath are both passed to BrowseOpen.
            // Whatever it returns goes through TryLoadImage, so an empty or missing path clears
            // textICOPath.
            string path = _mainDlg.BrowseOpen("Icon files", ".ico", this.textICOPath.Text, this._mainDlg.openedProject.IconPath);

            TryLoadImage(path);
        }

        /// <summary>
        /// Every text box in this stage routes KeyPress here, through handlers wired in
        /// InitializeComponent, to MainDialog's shared handler.
        /// </summary>
        private void TextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            _mainDlg.TextBox_KeyPress(sender, e);
        }

        /// <summary>
        /// components owns the ToolTips created in InitializeComponent, so disposing it releases
        /// them with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboTarget = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboSource = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textAuthorEMail = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textCopyright = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureGlossIcon = new System.Windows.Forms.PictureBox();
            this.buttonAdvanced = new System.Windows.Forms.Button();
            this.buttonBrowseIcon = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.textGlossDescription = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textAuthorName = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textGlossaryName = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.toolGlossName = new System.Windows.Forms.ToolTip(this.components);
            this.toolAuthorName = new System.Windows.Forms.ToolTip(this.components);
            this.toolAuthorEmail = new System.Windows.Forms.ToolTip(this.components);
            this.toolDescription = new System.Windows.Forms.ToolTip(this.components);
            this.toolCopyright = new System.Windows.Forms.ToolTip(this.components);
            this.toolSourceLang = new System.Windows.Forms.ToolTip(this.components);
            this.toolTargetLang = new System.Windows.Forms.ToolTip(this.components);
            this.toolIcon = new System.Windows.Forms.ToolTip(this.components);
            this.textICOPath = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureGlossIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(12, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(405, 13);
            this.label5.TabIndex = 109;
            this.label5.Text = "Please follow the process of setting up the general glossary properties";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textICOPath);
            this.groupBox1.Controls.Add(this.comboTarget);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.comboSource);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textAuthorEMail);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textCopyright);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.pictureGlossIcon);
            this.groupBox1.Controls.Add(this.buttonAdvanced);
            this.groupBox1.Controls.Add(this.buttonBrowseIcon);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.textGlossDescription);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.textAuthorName);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.textGlossaryName);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Location = new System.Drawing.Point(11, 26);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(415, 330);
            this.groupBox1.TabIndex = 108;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Glossary properties";
            // 
            // comboTarget
            // 
            this.comboTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTarget.FormattingEnabled = true;
            this.comboTarget.Location = new System.Drawing.Point(142, 131);
            this.comboTarget.Name = "comboTarget";
            this.comboTarget.Size = new System.Drawing.Size(220, 21);
            this.comboTarget.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 131);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 13);
            this.label4.TabIndex = 93;
            this.label4.Text = "Target Language";
            this.toolTargetLang.SetToolTip(this.label4, "The language of the definitions/translations in the glossary.\r\nIn case of multipl" +
                    "e languages, select English");
            // 
            // comboSource
            // 
            this.comboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSource.FormattingEnabled = true;
            this.comboSource.Location = new System.Drawing.Point(142, 104);
            this.comboSource.Name = "comboSource";
            this.comboSource.Size = new System.Drawing.Size(220, 21);
            this.comboSource.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 104);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 13);
            this.label3.TabIndex = 91;
            this.label3.Text = "Source Language";
            this.toolSourceLang.SetToolTip(this.label3, "The language of the searched terms in the glossary.\r\nIn case of multiple language" +
                    "s, select English");
            // 
            // textAuthorEMail
            // 
            this.textAuthorEMail.Location = new System.Drawing.Point(142, 78);
            this.textAuthorEMail.Name = "textAuthorEMail";
            this.textAuthorEMail.Size = new System.Drawing.Size(267, 20);
            this.textAuthorEMail.TabIndex = 2;
            this.textAuthorEMail.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(108, 13);
            this.label2.TabIndex = 76;
            this.label2.Text = "Glossary Author email";
            this.toolAuthorEmail.SetToolTip(this.label2, "This email is used when users write to the glossary author");
            // 
            // textCopyright
            // 
            this.textCopyright.Location = new System.Drawing.Point(142, 210);
            this.textCopyright.Multiline = true;
            this.textCopyright.Name = "textCopyright";
            this.textCopyright.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textCopyright.Size = new System.Drawing.Size(267, 46);
            this.textCopyright.TabIndex = 6;
            this.textCopyright.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 213);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 73;
            this.label1.Text = "Copyright Message";
            this.toolCopyright.SetToolTip(this.label1, "An HTML message that will be stringed to the bottom of any result from this glossa" +
                    "ry");
            // 
            // pictureGlossIcon
            // 
            this.pictureGlossIcon.Location = new System.Drawing.Point(84, 269);
            this.pictureGlossIcon.Name = "pictureGlossIcon";
            this.pictureGlossIcon.Size = new System.Drawing.Size(16, 16);
            this.pictureGlossIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureGlossIcon.TabIndex = 64;
            this.pictureGlossIcon.TabStop = false;
            // 
            // buttonAdvanced
            // 
            this.buttonAdvanced.Location = new System.Drawing.Point(330, 299);
            this.buttonAdvanced.Name = "buttonAdvanced";
            this.buttonAdvanced.Size = new System.Drawing.Size(80, 25);
            this.buttonAdvanced.TabIndex = 8;
            this.buttonAdvanced.Text = "Advanced ...";
            this.buttonAdvanced.UseVisualStyleBackColor = true;
            this.buttonAdvanced.Click += new System.EventHandler(this.buttonAdvanced_Click);
            // 
            // buttonBrowseIcon
            // 
            this.buttonBrowseIcon.Location = new System.Drawing.Point(341, 265);
            this.buttonBrowseIcon.Name = "buttonBrowseIcon";
            this.buttonBrowseIcon.Size = new System.Drawing.Size(69, 21);
            this.buttonBrowseIcon.TabIndex = 7;
            this.buttonBrowseIcon.Text = "Change ...";
            this.buttonBrowseIcon.UseVisualStyleBackColor = true;
            this.buttonBrowseIcon.Click += new System.EventHandler(this.buttonBrowseIcon_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 269);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 13);
            this.label7.TabIndex = 55;
            this.label7.Text = "Glossary Icon";
            this.toolIcon.SetToolTip(this.label7, "The icon of the glossary.\r\nThis icon appears in the results screen and other dia" +
                    "logs");
            // 
            // textGlossDescription
            // 
            this.textGlossDescription.Location = new System.Drawing.Point(142, 158);
            this.textGlossDescription.Multiline = true;
            this.textGlossDescription.Name = "textGlossDescription";
            this.textGlossDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textGlossDescription.Size = new System.Drawing.Size(267, 46);
            this.textGlossDescription.TabIndex = 5;
            this.textGlossDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 161);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(103, 13);
            this.label9.TabIndex = 51;
            this.label9.Text = "Glossary Description";
            this.toolDescription.SetToolTip(this.label9, "An HTML value that will be shown in the glossary details screen");
            // 
            // textAuthorName
            // 
            this.textAuthorName.Location = new System.Drawing.Point(142, 52);
            this.textAuthorName.Name = "textAuthorName";
            this.textAuthorName.Size = new System.Drawing.Size(267, 20);
            this.textAuthorName.TabIndex = 1;
            this.textAuthorName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 55);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(110, 13);
            this.label10.TabIndex = 49;
            this.label10.Text = "Glossary Author name";
            this.toolAuthorName.SetToolTip(this.label10, "Your name or your company name.\r\nWill be shown in the glossary details screen");
            // 
            // textGlossaryName
            // 
            this.textGlossaryName.BackColor = System.Drawing.SystemColors.Menu;
            this.textGlossaryName.Location = new System.Drawing.Point(142, 26);
            this.textGlossaryName.Name = "textGlossaryName";
            this.textGlossaryName.Size = new System.Drawing.Size(267, 20);
            this.textGlossaryName.TabIndex = 0;
            this.textGlossaryName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 26);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(82, 13);
            this.label11.TabIndex = 47;
            this.label11.Text = "*Glossary Name";
            this.toolGlossName.SetToolTip(this.label11, "This is the glossary title shown in translation results\r\nand other dialogs in whic" +
                    "h this glossary is shown");
            // 
            // toolGlossName
            // 
            this.toolGlossName.AutomaticDelay = 0;
            this.toolGlossName.AutoPopDelay = 5000;
            this.toolGlossName.InitialDelay = 0;
            this.toolGlossName.IsBalloon = true;
            this.toolGlossName.ReshowDelay = 0;
            this.toolGlossName.ShowAlways = true;
            // 
            // toolAuthorName
            // 
            this.toolAuthorName.AutomaticDelay = 0;
            this.toolAuthorName.AutoPopDelay = 5000;
            this.toolAuthorName.InitialDelay = 0;
            this.toolAuthorName.IsBalloon = true;
            this.toolAuthorName.ReshowDelay = 0;
            this.toolAuthorName.ShowAlways = true;
            // 
            // toolAuthorEmail
            // 
            this.toolAuthorEmail.AutomaticDelay = 0;
            this.toolAuthorEmail.AutoPopDelay = 5000;
            this.toolAuthorEmail.InitialDelay = 0;
            this.toolAuthorEmail.IsBalloon = true;
            this.toolAuthorEmail.ReshowDelay = 0;
            this.toolAuthorEmail.ShowAlways = true;
            // 
            // toolDescription
            // 
            this.toolDescription.AutomaticDelay = 0;
            this.toolDescription.AutoPopDelay = 5000;
            this.toolDescription.InitialDelay = 0;
            this.toolDescription.IsBalloon = true;
            this.toolDescription.ReshowDelay = 0;
            this.toolDescription.ShowAlways = true;
            // 
            // toolCopyright
            // 
            this.toolCopyright.AutomaticDelay = 0;
            this.toolCopyright.AutoPopDelay = 5000;
            this.toolCopyright.InitialDelay = 0;
            this.toolCopyright.IsBalloon = true;
            this.toolCopyright.ReshowDelay = 0;
            this.toolCopyright.ShowAlways = true;
            // 
            // toolSourceLang
            // 
            this.toolSourceLang.AutomaticDelay = 0;
            this.toolSourceLang.AutoPopDelay = 5000;
            this.toolSourceLang.InitialDelay = 0;
            this.toolSourceLang.IsBalloon = true;
            this.toolSourceLang.ReshowDelay = 0;
            this.toolSourceLang.ShowAlways = true;
            // 
            // toolTargetLang
            // 
            this.toolTargetLang.AutomaticDelay = 0;
            this.toolTargetLang.AutoPopDelay = 5000;
            this.toolTargetLang.InitialDelay = 0;
            this.toolTargetLang.IsBalloon = true;
            this.toolTargetLang.ReshowDelay = 0;
            this.toolTargetLang.ShowAlways = true;
            // 
            // toolIcon
            // 
            this.toolIcon.AutomaticDelay = 0;
            this.toolIcon.AutoPopDelay = 5000;
            this.toolIcon.InitialDelay = 0;
            this.toolIcon.IsBalloon = true;
            this.toolIcon.ReshowDelay = 0;
            this.toolIcon.ShowAlways = true;
            // 
            // textICOPath
            // 
            this.textICOPath.BackColor = System.Drawing.SystemColors.Control;
            this.textICOPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textICOPath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textICOPath.Location = new System.Drawing.Point(142, 265);
            this.textICOPath.Multiline = true;
            this.textICOPath.Name = "textICOPath";
            this.textICOPath.ReadOnly = true;
            this.textICOPath.Size = new System.Drawing.Size(193, 34);
            this.textICOPath.TabIndex = 94;
            this.textICOPath.Text = "textICOPath";
            // 
            // controlGlossaryProps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox1);
            this.Name = "controlGlossaryProps";
            this.Size = new System.Drawing.Size(433, 356);
            this.Load += new System.EventHandler(this.controlGlossaryProps_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureGlossIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private ComboBox comboTarget;
        private Label label4;
        private ComboBox comboSource;
        private Label label3;
        private System.Windows.Forms.TextBox textAuthorEMail;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textCopyright;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// SizeMode is AutoSize, so a loaded icon larger than the designer's 16 by 16 grows the
        /// box.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureGlossIcon;
        private System.Windows.Forms.Button buttonAdvanced;
        private System.Windows.Forms.Button buttonBrowseIcon;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textGlossDescription;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textAuthorName;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textGlossaryName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ToolTip toolGlossName;
        private System.Windows.Forms.ToolTip toolAuthorName;
        private System.Windows.Forms.ToolTip toolAuthorEmail;
        private System.Windows.Forms.ToolTip toolDescription;
        private System.Windows.Forms.ToolTip toolCopyright;
        private System.Windows.Forms.ToolTip toolSourceLang;
        private System.Windows.Forms.ToolTip toolTargetLang;
        private ToolTip toolIcon;
        /// <summary>
        /// Read-only, borderless text that shows the icon path when no picture is shown. Its Text
        /// is the only source of the project's IconPath.
        /// </summary>
        private TextBox textICOPath;
        #endregion

    }

    /// <summary>
    /// Wizard stage: Data Source. It picks the terms generator and hosts that generator's settings
    /// editor in panelDataSource.
    /// </summary>
    public class controlDataSource : System.Windows.Forms.UserControl, IWizardStageControl
    {
        /// <summary>
        /// Holds toolDataSources, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelPreview = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboDataSource = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelDataSource = new System.Windows.Forms.Panel();
            this.toolDataSources = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // labelPreview
            // 
            this.labelPreview.AutoSize = true;
            this.labelPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPreview.ForeColor = System.Drawing.Color.Red;
            this.labelPreview.Location = new System.Drawing.Point(6, 330);
            this.labelPreview.Name = "labelPreview";
            this.labelPreview.Size = new System.Drawing.Size(284, 26);
            this.labelPreview.TabIndex = 156;
            this.labelPreview.Text = "Default data settings are selected by the builder,\r\npress Preview to see the resu" +
    "lt";
            this.labelPreview.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 152;
            this.label2.Text = "Data sources:";
            this.toolDataSources.SetToolTip(this.label2, "Define which data source will be used to build your glossary");
            // 
            // comboDataSource
            // 
            this.comboDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDataSource.FormattingEnabled = true;
            this.comboDataSource.Location = new System.Drawing.Point(138, 24);
            this.comboDataSource.Name = "comboDataSource";
            this.comboDataSource.Size = new System.Drawing.Size(211, 21);
            this.comboDataSource.TabIndex = 0;
            this.comboDataSource.SelectedIndexChanged += new System.EventHandler(this.comboDataSource_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(375, 13);
            this.label1.TabIndex = 149;
            this.label1.Text = "Please select the glossary data source and other data definitions";
            // 
            // panelDataSource
            // 
            this.panelDataSource.Location = new System.Drawing.Point(9, 51);
            this.panelDataSource.Name = "panelDataSource";
            this.panelDataSource.Size = new System.Drawing.Size(414, 270);
            this.panelDataSource.TabIndex = 157;
            // 
            // toolDataSources
            // 
            this.toolDataSources.AutomaticDelay = 0;
            this.toolDataSources.AutoPopDelay = 5000;
            this.toolDataSources.InitialDelay = 0;
            this.toolDataSources.IsBalloon = true;
            this.toolDataSources.ReshowDelay = 0;
            // 
            // controlDataSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDataSource);
            this.Controls.Add(this.labelPreview);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboDataSource);
            this.Controls.Add(this.label1);
            this.Name = "controlDataSource";
            this.Size = new System.Drawing.Size(433, 356);
            this.Load += new System.EventHandler(this.controlDataSource_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        private Label labelPreview;

        private Label label2;
        private ComboBox comboDataSource;
        private Label label1;
        /// <summary>
        /// Host for the current generator's config editor; ReplaceDataSourceGenerator swaps its
        /// single child.
        /// </summary>
        private Panel panelDataSource;
        private ToolTip toolDataSources;

        #endregion

        /// <summary>
        /// Owner of the opened project whose generator this stage selects and configures.
        /// </summary>
        MainDialog mainDlg;

        public controlDataSource(MainDialog dlg)
        {
            InitializeComponent();
            mainDlg = dlg;
        }

        /// <summary>
        /// InitSourcesBox must run first, so that index 0 and the display names exist when
        /// CopyProjectToForm selects an item.
        /// </summary>
        private void controlDataSource_Load(object sender, EventArgs e)
        {
            InitSourcesBox();
            CopyProjectToForm();
        }

        public bool FinalizeStage(bool validate)
        {
            // Returns true only when a generator exists and both calls succeed. Messages appear
            // only when validate is true, but with validate false it still returns false.
            if (mainDlg.openedProject.m_gtgDataGenerator != null)
            {
                try
                {
                    // Any exception from pushing the editor settings or from restarting terms
                    // lands in the catch below, and the stage reports failure.
                    CopyFormToProject();
                    // Terms restart only after the editor's settings are stored in the generator.
                    mainDlg.openedProject.m_gtgDataGenerator.RestartTerms();
                    return true;
                }
                catch (Exception ex)
                {
                    if (validate)
                    {
                        mainDlg.exceptionsHandler.OutException(ex);
                    }
                }
            }
            else
            {
                if (validate)
                {
                    MessageBox.Show("Please select any Data source for Your glossary", Application.ProductName);
                }
            }

            return false;
        }

        public string StageTitle
        {
            get
            {
                return "Data Source";
            }
        }

        /// <summary>
        /// FindString matches by prefix, so the generator's SourceDisplayName selects the first
        /// list entry that begins with it.
        /// </summary>
        void CopyProjectToForm()
        {
            GlossaryGeneration.IGlossaryTermsGenerator gen = mainDlg.openedProject.m_gtgDataGenerator;
            string type = "";
            if (gen != null)
                type = gen.SourceDisplayName;

            int idx = comboDataSource.FindString(type);
            // No generator, or a display name not in the list, falls back to item 0, "Not
            // defined".
            if (idx < 0)
                idx = 0;

            // Changing the index from -1 raises SelectedIndexChanged. This stores the type and
            // shows the editor during Load.
            comboDataSource.SelectedIndex = idx;
        }

        /// <summary>
        /// Assumes a generator exists; FinalizeStage checks for null before calling this.
        /// </summary>
        void CopyFormToProject()
        {
            mainDlg.openedProject.m_gtgDataGenerator.UpdateConfigurationFromEditor();
        }

        void InitSourcesBox()
        {
            // Must stay first: CopyProjectToForm uses index 0 as its fallback.
            comboDataSource.Items.Add("Not defined"); // first item "Not defined"
            // These names are what comboDataSource.Text later stores as DataSourceType.
            string[] vals = mainDlg.openedProject.GetGlossaryDisplayNames();
            comboDataSource.Items.AddRange(vals);
        }

        /// <summary>
        /// Selecting "Not defined" also stores that text as DataSourceType, like any other entry.
        /// </summary>
        private void comboDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type is stored before ReplaceDataSourceGenerator reads the project's generator,
            // so the editor shown belongs to the generator present after this assignment.
            mainDlg.openedProject.DataSourceType = comboDataSource.Text;
            ReplaceDataSourceGenerator();
            // Runs after every change, once the panel shows the editor of the new generator.
            mainDlg.TryEnablePreview();
        }

        /// <summary>
        /// The editor now hosted in panelDataSource, or null when the panel is empty. Equals
        /// against it detects a reselection of the same editor.
        /// </summary>
        UserControl _currentDataSourceEditor;

        /// <summary>
        /// Reads the generator only after the caller has set DataSourceType, so the panel reflects
        /// the project's current generator.
        /// </summary>
        void ReplaceDataSourceGenerator()
        {
            GlossaryGeneration.IGlossaryTermsGenerator gen = mainDlg.openedProject.m_gtgDataGenerator;

            UserControl setting = null;
            if (gen != null)
                setting = gen.ConfigEditor;

            // The same editor instance stays in place, so the panel is not rebuilt on reselection.
            if (setting != null && setting.Equals(_currentDataSourceEditor))
                return; // the same control

            // Clear detaches the old editor without disposing it. With no generator or no editor,
            // the panel is left empty.
            panelDataSource.Controls.Clear();
            _currentDataSourceEditor = setting;
            if (_currentDataSourceEditor != null)
                panelDataSource.Controls.Add(_currentDataSourceEditor);
        }
    }

}
