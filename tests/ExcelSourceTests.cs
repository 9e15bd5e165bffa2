/*
 * Builds glossaries from the worksheets of a sample workbook, terms.xlsx, and checks the terms and
 * build log that result. OpenWorkbook wires a GlossaryProject to an ExcelReader. It puts an
 * ExcelApplication.Application and a DispatchHelper into the reader's private fields, then drives
 * the reader's editor controls on a shown form the same way a user would. Build writes a
 * compressed glossary and its log to a new folder and reopens the glossary as a BglFile for
 * comparison. One test reads column names from the header row; the other names fields by column
 * letter. Each test disposes its host form in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BuilderWizard;
using BuildProject;
using ExcelTableReader;
using GlossaryGeneration;
using Xunit;

namespace BuilderTests
{
    public class ExcelSourceTests
    {
        /// <summary>
        /// The workbook must be copied to a Data folder under the test output directory.
        /// </summary>
        private static readonly string Workbook = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "terms.xlsx");

        /// <summary>
        /// A project on an Excel worksheet, as the Data Source page sets it up: the stand-in for
        /// Excel sits where the reader keeps Excel, and the file name goes through the editor, which
        /// preselects the workbook's active sheet, "Terms", the second.
        /// </summary>
        private static GlossaryProject OpenWorkbook(bool firstRowHoldsNames, out ExcelReader reader, out Form host)
        {
            GlossaryProject project = new GlossaryProject(EOperationMode.Builder);
            reader = new ExcelReader();
            // The reader reports field changes back to the project, and the project pulls its
            // terms from the reader; both links are needed.
            reader.FieldsUpdateCallback = project;
            project.m_gtgDataGenerator = reader;
            // Private fields are found by name, so renaming either field in ExcelReader breaks
            // this setup at run time.
            typeof(ExcelReader).GetField("_ExcelApp", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reader, new ExcelApplication.Application());
            typeof(ExcelReader).GetField("_disHelper", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reader, new DispatchHelper(CultureInfo.CreateSpecificCulture("en-US")));

            host = new Form();
            host.Controls.Add(reader.ConfigEditor);
            host.Controls.Add(reader.ControlAdditionalConfig);
            host.Show();
            // Setting the file name fills the worksheet list, and the assertion on the next line
            // depends on that having happened.
            TestSupport.Find<TextBox>(reader.ConfigEditor, "textFilename").Text = Workbook;
            Assert.Equal("Terms", TestSupport.Find<ComboBox>(reader.ConfigEditor, "comboWorksheet").Text);
            // The editor's settings are copied into the reader before the header-row option is set
            // on the additional configuration control.
            project.m_gtgDataGenerator.UpdateConfigurationFromEditor();
            TestSupport.Find<CheckBox>(reader.ControlAdditionalConfig, "checkColumnNames").Checked = firstRowHoldsNames;
            return project;
        }

        private static BglFile Build(GlossaryProject project, out string log)
        {
            string folder = TestSupport.NewFolder();
            string logPath = Path.Combine(folder, "build.log");
            Assert.True(project.BuildCompressedGlossary(Path.Combine(folder, "terms.bgl"), null, new LogFileBuild(logPath)));
            log = File.ReadAllText(logPath);
            return new BglFile(Path.Combine(folder, "terms.bgl"));
        }

        [Fact]
        public void WorksheetWithColumnNamesBuildsOneTermPerDataRow()
        {
            ExcelReader reader;
            Form host;
            GlossaryProject project = OpenWorkbook(true, out reader, out host);
            try
            {
                Assert.Equal(4, reader.FieldCount);
                Assert.Equal(new[] { "Term", "Synonyms", "Meaning", "Note" }, new[] { reader.GetFieldName(0), reader.GetFieldName(1), reader.GetFieldName(2), reader.GetFieldName(3) });

                TermFieldsSelectionLogic selection = project.m_tfsTermFieldSelection;
                // The term field defaults to the first column's name.
                Assert.Equal("Term", selection.m_strTermField);
                // Splitting on a space turns "Red fruit" into the alternates "Red fruit", "Red"
                // and "fruit", as seen in the brackets of the expected lines.
                selection.m_salAlternateFields.Add(new TermFieldsSelectionLogic.CAlternateFieldProps { Name = "Synonyms", SplitToWords = true });
                selection.m_strSplitDelimiters = " ";
                selection.m_salDefinitionFields.Clear();
                selection.m_salDefinitionFields.Add(new TermFieldsSelectionLogic.CDefinitionFieldProps { Name = "Meaning" });
                // With escaping off, the Note cell's hyperlink comes out as an HTML anchor; only
                // the & inside the address and the text appears as &amp;.
                selection.m_salDefinitionFields.Add(new TermFieldsSelectionLogic.CDefinitionFieldProps { Name = "Note", EscapeFieldValue = false });
                selection.m_bDisplayValuesInSeparateLines = false;
                // The definition template must be rebuilt after the definition fields change, or
                // it keeps the old fields.
                selection.m_strDefinitionTemplate = selection.CreateSimpleDefinitionTemplate();

                string log;
                BglFile built = Build(project, out log);
                // Carrot's Note cell, D3, is empty, so its note is blank and the log carries a
                // warning naming that cell.
                Assert.Equal(new[]
                {
                    "Apple = Meaning: A sweet fruit.. Note: <a href='https://example.org/fruit?name=apple&amp;kind=red'>Trees &amp; hedges</a>.  [Red fruit|Red|fruit]",
                    "Carrot = Meaning: A root vegetable.. Note: .  [Orange root|Orange|root]"
                }, built.TermLines());
                Assert.Equal(2, built.EndCount);
                Assert.Contains("Warning #1201:Warning: empty or bad cell value 'D3'.", log);

                // The table on "Other" starts in column B.
                TestSupport.Find<ComboBox>(reader.ConfigEditor, "comboWorksheet").SelectedItem = "Other";
                // The Other sheet's field names still start from its first filled column, so its
                // table starting in column B gives "Term" and "Meaning".
                Assert.Equal(new[] { "Term", "Meaning" }, new[] { reader.GetFieldName(0), reader.GetFieldName(1) });
            }
            finally
            {
                // Disposing the form also disposes the editor controls it hosts.
                host.Dispose();
            }
        }

        [Fact]
        public void WorksheetWithoutColumnNamesNamesFieldsByLetterAndKeepsTheFirstRow()
        {
            ExcelReader reader;
            Form host;
            GlossaryProject project = OpenWorkbook(false, out reader, out host);
            try
            {
                // Without a header row, fields take the worksheet's column letters, and the header
                // row becomes data.
                Assert.Equal(new[] { "A", "B", "C", "D" }, new[] { reader.GetFieldName(0), reader.GetFieldName(1), reader.GetFieldName(2), reader.GetFieldName(3) });
                TermFieldsSelectionLogic selection = project.m_tfsTermFieldSelection;
                // Only column C remains as a definition field.
                selection.m_salDefinitionFields.RemoveAll(field => field.Name != "C");
                // With column names off, each definition is just the value followed by a line
                // break.
                selection.m_bDisplayColumnNamesInDefinition = false;
                selection.m_strDefinitionTemplate = selection.CreateSimpleDefinitionTemplate();

                string log;
                BglFile built = Build(project, out log);
                // The former header row now builds its own term, "Term", and no alternates are
                // set, so each bracket is empty.
                Assert.Equal(new[] { "Term = Meaning<br>\r\n []", "Apple = A sweet fruit.<br>\r\n []", "Carrot = A root vegetable.<br>\r\n []" }, built.TermLines());
            }
            finally
            {
                host.Dispose();
            }
        }
    }
}
