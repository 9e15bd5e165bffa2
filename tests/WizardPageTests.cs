/*
 * Drives the wizard's pages in live Windows Forms windows. A MainDialog is shown, and either its
 * own welcome page is used or a page is built on the dialog and placed in a plain host form.
 * Fields are then set and FinalizeStage is called, which moves them into the dialog's
 * openedProject or into the TermFieldsSelectionLogic passed in. Modal windows the pages open are
 * answered through TestSupport.AnswerModalWindows. The last test works on TermFieldsSelectionLogic
 * alone, feeding it fixed rows through RowsReader to build definitions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BuilderWizard;
using BuildProject;
using GlossaryGeneration;
using Xunit;

namespace BuilderTests
{
    public class WizardPageTests
    {
        private static MainDialog ShowWizard(string initProjectFile)
        {
            // InitProjectFile is set before Show, and the welcome page shows it once the dialog
            // has appeared; DoEvents lets the pending window messages run before the test looks at
            // the controls.
            MainDialog dialog = new MainDialog();
            dialog.InitProjectFile = initProjectFile;
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        private static Form Host(Control page)
        {
            // A page is a control; putting it on a shown form creates its handles and runs its
            // loading, so its fields are filled before the test reads them.
            Form host = new Form();
            host.Controls.Add(page);
            host.Show();
            Application.DoEvents();
            return host;
        }

        [Fact]
        public void WelcomePageOpensTheProjectGivenAtStartAndCreatesNewOnes()
        {
            string path = Path.Combine(TestSupport.NewFolder(), "saved.gpr");
            GlossaryProject saved = new GlossaryProject(EOperationMode.Builder);
            saved.GlossaryTitle = "Saved glossary";
            // Saved with a non-default title so that loading it is visible.
            saved.WriteProjectFile(path);

            MainDialog dialog = ShowWizard(path);
            try
            {
                controlWelcome welcome = TestSupport.Find<controlWelcome>(dialog, "controlWelcome");
                Assert.Equal("Welcome", welcome.StageTitle);
                // A project given at start selects the open option, fills the path box and enables
                // quick build.
                Assert.True(TestSupport.Find<RadioButton>(welcome, "radioOpenProject").Checked);
                Assert.Equal(path, TestSupport.Find<TextBox>(welcome, "textProjectFile").Text);
                Assert.True(TestSupport.Find<Button>(welcome, "buttonQuickBuild").Enabled);

                // Finalizing with the open option loads the file into openedProject and records
                // its path.
                Assert.True(welcome.FinalizeStage(true));
                Assert.Equal("Saved glossary", dialog.openedProject.GlossaryTitle);
                Assert.Equal(path, dialog.openedProject.m_strFilePath);

                TestSupport.Find<RadioButton>(welcome, "radioNewProject").Checked = true;
                // Switching to the new option replaces it with a default, unsaved project: default
                // title and empty path.
                Assert.True(welcome.FinalizeStage(true));
                Assert.Equal("My glossary", dialog.openedProject.GlossaryTitle);
                Assert.Equal("", dialog.openedProject.m_strFilePath);
            }
            finally
            {
                TestSupport.CloseQuietly(dialog);
            }
        }

        [Fact]
        public void WelcomePageRefusesAFileThatIsNotAProject()
        {
            string path = TestSupport.WriteFile(TestSupport.NewFolder(), "other.gpr", "<?xml version=\"1.0\"?><other/>");
            MainDialog dialog = ShowWizard(path);
            try
            {
                controlWelcome welcome = TestSupport.Find<controlWelcome>(dialog, "controlWelcome");
                // Marks the project so the test can tell that a rejected file left it alone.
                dialog.openedProject.GlossaryTitle = "Unchanged";
                // The file is XML but not a project, so finalizing fails and the project is not
                // replaced.
                Assert.False(welcome.FinalizeStage(false));
                Assert.Equal("Unchanged", dialog.openedProject.GlossaryTitle);

                TestSupport.Find<TextBox>(welcome, "textProjectFile").Text = "";
                // An empty path is refused as well.
                Assert.False(welcome.FinalizeStage(false));
            }
            finally
            {
                TestSupport.CloseQuietly(dialog);
            }
        }

        [Fact]
        public void PreviewStaysAvailableWhileADialogOverTheWizardIsOpen()
        {
            MainDialog dialog = ShowWizard("");
            try
            {
                dialog.openedProject.m_gtgDataGenerator = TestSupport.GlsReader(TestSupport.WriteFile(TestSupport.NewFolder(), "a.gls", TestSupport.GlsWithHeader));
                bool available = false;
                using (Form styling = new Form())
                {
                    // TryEnablePreview is called while the styling form is modal over the wizard
                    // and must still report the preview as available. The form closes itself so
                    // ShowDialog returns.
                    styling.Shown += (sender, e) => { available = dialog.TryEnablePreview(); styling.Close(); };
                    styling.ShowDialog(dialog);
                }
                Assert.True(available);
            }
            finally
            {
                TestSupport.CloseQuietly(dialog);
            }
        }

        [Fact]
        public void GlossaryPropertiesPagePutsItsFieldsIntoTheProject()
        {
            MainDialog dialog = ShowWizard("");
            controlGlossaryProps page = new controlGlossaryProps(dialog);
            Form host = Host(page);
            try
            {
                // The spaces around the title are trimmed when it is finalized.
                TestSupport.Find<TextBox>(page, "textGlossaryName").Text = "  Court terms  ";
                TestSupport.Find<TextBox>(page, "textGlossDescription").Text = "Terms of the court";
                TestSupport.Find<TextBox>(page, "textAuthorName").Text = "Jane Roe";
                TestSupport.Find<TextBox>(page, "textAuthorEMail").Text = "jane@example.org";
                TestSupport.Find<TextBox>(page, "textCopyright").Text = "(c) Jane";
                ComboBox source = TestSupport.Find<ComboBox>(page, "comboSource");
                ComboBox target = TestSupport.Find<ComboBox>(page, "comboTarget");
                // The source list is filled when the page is shown, with 62 languages.
                Assert.Equal(62, source.Items.Count);
                source.SelectedItem = "Greek";
                target.SelectedItem = "Russian";

                // Copies every field into the dialog's project.
                Assert.True(page.FinalizeStage(true));

                GlossaryProject project = dialog.openedProject;
                Assert.Equal("Court terms", project.GlossaryTitle);
                Assert.Equal("Terms of the court", project.Description);
                Assert.Equal("Jane Roe", project.AuthorName);
                Assert.Equal("jane@example.org", project.AuthorEmail);
                Assert.Equal("(c) Jane", project.CopyrightMessage);
                Assert.Equal("Greek", project.SourceLanguage);
                Assert.Equal("Russian", project.TargetLanguage);

                string path = Path.Combine(TestSupport.NewFolder(), "props.gpr");
                project.WriteProjectFile(path);
                XmlDocument saved = new XmlDocument();
                saved.Load(path);
                // The charsets are not set on the page, yet the saved ones follow the chosen
                // languages: windows-1253 for Greek, windows-1251 for Russian.
                Assert.Equal("windows-1253", saved.GetElementsByTagName("bab:SourceCharset")[0].InnerText);
                Assert.Equal("windows-1251", saved.GetElementsByTagName("bab:TargetCharset")[0].InnerText);
            }
            finally
            {
                host.Dispose();
                TestSupport.CloseQuietly(dialog);
            }
        }

        /// <summary>
        /// A worksheet's four columns, with Term as the term, Synonyms as its alternate, and Note
        /// and Meaning as its definition.
        /// </summary>
        private static TermFieldsSelectionLogic FourColumnSelection()
        {
            // Definitions are added Note first, then Meaning, which differs from their order among
            // the fields.
            TermFieldsSelectionLogic selection = new TermFieldsSelectionLogic();
            foreach (string name in new[] { "Term", "Synonyms", "Meaning", "Note" })
            {
                selection.m_salFieldsCollection.Add(new TermFieldsSelectionLogic.CFieldPropBase { Name = name });
            }
            selection.m_strTermField = "Term";
            selection.m_salAlternateFields.Add(new TermFieldsSelectionLogic.CAlternateFieldProps { Name = "Synonyms" });
            selection.m_salDefinitionFields.Add(new TermFieldsSelectionLogic.CDefinitionFieldProps { Name = "Note" });
            selection.m_salDefinitionFields.Add(new TermFieldsSelectionLogic.CDefinitionFieldProps { Name = "Meaning" });
            // The words of a term are also added as alternates, split at spaces and semicolons.
            selection.m_bAddTermWordsAsAlternates = true;
            selection.m_strSplitDelimiters = " ;";
            return selection;
        }

        [Fact]
        public void DataTablePageGivesBackTheSelectedFieldsAndDelimiters()
        {
            TermFieldsSelectionLogic selection = FourColumnSelection();
            // An extra field named "Term list" is put first, and the term combo must still show
            // "Term".
            selection.m_salFieldsCollection.Insert(0, new TermFieldsSelectionLogic.CFieldPropBase { Name = "Term list" });
            MainDialog dialog = ShowWizard("");
            ControlTableTermFields page = new ControlTableTermFields(selection, null, dialog);
            Form host = Host(page);
            try
            {
                Assert.Equal("Term", TestSupport.Find<ComboBox>(page, "comboTerm").Text);
                // The delimiter string " ;" checks the semicolon box and leaves the comma box
                // clear.
                Assert.True(TestSupport.Find<CheckBox>(page, "checkSemicolon").Checked);
                Assert.False(TestSupport.Find<CheckBox>(page, "checkComma").Checked);
                TestSupport.Find<CheckBox>(page, "checkComma").Checked = true;

                Assert.True(page.FinalizeStage(true));

                Assert.Equal("Term", selection.m_strTermField);
                Assert.Equal(new[] { "Synonyms" }, selection.m_salAlternateFields.Select(f => f.Name));
                // The definition fields keep the selection's order, Note before Meaning.
                Assert.Equal(new[] { "Note", "Meaning" }, selection.m_salDefinitionFields.Select(f => f.Name));
                Assert.True(selection.m_bAddTermWordsAsAlternates);
                // The delimiters are rebuilt from the boxes as space, comma, semicolon, so the
                // added comma lands in the middle of the original " ;".
                Assert.Equal(" ,;", selection.m_strSplitDelimiters);
                // Finalizing replaces the template with the simple one for the chosen fields.
                Assert.Equal(selection.CreateSimpleDefinitionTemplate(), selection.m_strDefinitionTemplate);
            }
            finally
            {
                host.Dispose();
                TestSupport.CloseQuietly(dialog);
            }
        }

        [Fact]
        public void AdvancedStylingKeepsTheDefinitionColumnsChosenOnThePage()
        {
            TermFieldsSelectionLogic selection = FourColumnSelection();
            MainDialog dialog = ShowWizard("");
            ControlTableTermFields page = new ControlTableTermFields(selection, null, dialog);
            Form host = Host(page);
            try
            {
                // Narrows the definition list to Meaning before the advanced dialog opens.
                page.UpdateControl(DialogSelectTableFields.FormMode.Definition, new[] { "Meaning" });
                string template = null;
                // The click opens a modal dialog; the timer reads its template and presses OK so
                // that PerformClick returns.
                TestSupport.AnswerModalWindows(() => TestSupport.Find<Button>(page, "buttonAdvanced").PerformClick(), form =>
                {
                    template = TestSupport.Find<TextBox>(form, "textTemplate").Text;
                    TestSupport.Find<Button>(form, "buttonOK").PerformClick();
                });

                // The dialog's template is built from the narrowed list, so Note is gone.
                Assert.DoesNotContain("Note", template);
                Assert.Equal(new[] { "Meaning" }, TestSupport.Find<ListBox>(page, "listDefinitions").Items.Cast<string>());
                // Pressing OK leaves both the list box and the selection with Meaning only.
                Assert.Equal(new[] { "Meaning" }, selection.m_salDefinitionFields.Select(f => f.Name));
            }
            finally
            {
                host.Dispose();
                TestSupport.CloseQuietly(dialog);
            }
        }

        [Fact]
        public void BuildPageWritesTheGlossaryAndLogsEachWarningOnce()
        {
            string folder = TestSupport.NewFolder();
            MainDialog dialog = ShowWizard("");
            // 'Lonely' has no definition, so two terms are built and one warning is expected.
            dialog.openedProject.m_gtgDataGenerator = TestSupport.GlsReader(TestSupport.WriteFile(folder, "gap.gls",
                "Apple\r\nA sweet fruit.\r\n\r\nLonely\r\n\r\nCarrot\r\nA root vegetable.\r\n"));
            controlBuild page = new controlBuild(dialog);
            Form host = Host(page);
            try
            {
                // Both the project path and the output path are set, and the build saves the
                // project at the given path too.
                TestSupport.Find<TextBox>(page, "textProjectFile").Text = Path.Combine(folder, "gap.gpr");
                TestSupport.Find<TextBox>(page, "textOutputFile").Text = Path.Combine(folder, "gap.bgl");
                TextBox log = TestSupport.Find<TextBox>(page, "textLog");
                // Any modal window opened during the build is closed, so the build can run to its
                // end.
                TestSupport.AnswerModalWindows(() =>
                {
                    // Finalizing starts the build and returns false, keeping the wizard on this
                    // page. The loop then pumps messages for up to 60 seconds (6000 waits of 10
                    // ms) until the log ends with a full stop, as "Build completed." does.
                    Assert.False(page.FinalizeStage(true));
                    for (int wait = 0; wait < 6000 && !log.Text.EndsWith("."); wait++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                }, form => form.Close());

                Assert.StartsWith("Start building...", log.Text);
                Assert.EndsWith("Build completed.", log.Text);
                // The reader's warning must reach the page's log once, not repeated.
                Assert.Single(log.Text.Split('\n'), line => line.Contains("'Lonely'"));
                // An end count of 2 means only Apple and Carrot were written.
                Assert.Equal(2, new BglFile(Path.Combine(folder, "gap.bgl")).EndCount);
                Assert.True(File.Exists(Path.Combine(folder, "gap.gpr")));
            }
            finally
            {
                host.Dispose();
                TestSupport.CloseQuietly(dialog);
            }
        }

        /// <summary>
        /// Serves fixed rows to the selection logic, as a data source does.
        /// </summary>
        private class RowsReader : IFixedFieldsReader
        {
            private readonly string[] _names;
            private readonly string[] _row;

            public RowsReader(string[] names, string[] row)
            {
                _names = names;
                _row = row;
            }

            public int FieldCount => _names.Length;
            public string GetFieldName(int iIndex) => _names[iIndex];
            public string GetFieldValue(int iIndex, EFieldType ftFieldType) => _row[iIndex];
            /// <summary>
            /// Every call succeeds and the same row is served each time, so each term is built from
            /// _row.
            /// </summary>
            public bool NextRow() => true;
            public IFieldsCollectionCallback FieldsUpdateCallback { get; set; }
        }

        [Fact]
        public void DefinitionTemplateEscapesTextFieldsAndKeepsHtmlFields()
        {
            TermFieldsSelectionLogic selection = new TermFieldsSelectionLogic();
            // Term is the title field but not a definition field.
            selection.m_strTermField = "Term";
            selection.m_salDefinitionFields.Add(new TermFieldsSelectionLogic.CDefinitionFieldProps { Name = "A<B" });
            selection.m_salDefinitionFields.Add(new TermFieldsSelectionLogic.CDefinitionFieldProps { Name = "Link", EscapeFieldValue = false });
            // With values on one line, each field is rendered in turn as "Name: value. ".
            selection.m_bDisplayValuesInSeparateLines = false;
            selection.m_strDefinitionTemplate = selection.CreateSimpleDefinitionTemplate();
            // The field name A<B is escaped both in the label and in the attribute, and Link,
            // whose EscapeFieldValue is false, is marked HTML.
            Assert.Equal("A&lt;B: <bab:FieldValue Name=\"A&lt;B\" Format=\"Text\"/>. Link: <bab:FieldValue Name=\"Link\" Format=\"HTML\"/>. ",
                selection.m_strDefinitionTemplate);

            RowsReader reader = new RowsReader(new[] { "Term", "A<B", "Link" }, new[] { "Salt & pepper", "1 < 2", "<a href='x'>x</a>" });
            selection.m_bAddTermWordsAsAlternates = true;
            selection.m_strSplitDelimiters = " ";
            // Extraction must be prepared against the reader before CreateTerm, and again after
            // the template changes.
            selection.PrepareForTermsExtraction(reader);
            var term = selection.CreateTerm(reader);

            Assert.Equal("Salt & pepper", term.title);
            // The Text field's value is escaped and the HTML field's value is copied as is, while
            // the title itself stays unescaped.
            Assert.Equal("A&lt;B: 1 &lt; 2. Link: <a href='x'>x</a>. ", term.definition);
            // Alternates are the whole title followed by each word split at the space, "&"
            // included; index 4 is empty, which ends the list.
            Assert.Equal(new[] { "Salt & pepper", "Salt", "&", "pepper", "" }, Enumerable.Range(0, 5).Select(term.get_AlternateForm));

            // A template with ">" inside a quoted attribute and with a field placed in an unquoted
            // attribute value.
            selection.m_strDefinitionTemplate = "<i title=\"1>0\">x</i><a name=<bab:FieldValue Name=\"Term\" Format=\"Text\"/>>y</a>";
            selection.PrepareForTermsExtraction(reader);
            // The static markup is kept as written; the Term value placed in the unquoted
            // attribute has its spaces written as &#32; and its & as &amp;.
            Assert.Equal("<i title=\"1>0\">x</i><a name=Salt&#32;&amp;&#32;pepper>y</a>", selection.CreateTerm(reader).definition);

            selection.m_salDefinitionFields.Add(new TermFieldsSelectionLogic.CDefinitionFieldProps { Name = "Missing" });
            selection.m_strDefinitionTemplate = selection.CreateSimpleDefinitionTemplate();
            // A definition field the reader lacks makes preparation throw, with the field named in
            // the message.
            Assert.Contains("Missing", Assert.ThrowsAny<System.Exception>(() => selection.PrepareForTermsExtraction(reader)).Message);
        }
    }
}
