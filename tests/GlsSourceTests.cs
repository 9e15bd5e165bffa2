/*
 * Checks the GLS text source reader. Header lines of the form "### Name: Value" become indexed
 * glossary properties. Blocks of a title line (alternates after "|") and definition lines,
 * separated by blank lines, become terms. ReadAllTerms drives the reader as a build does: it
 * restarts, pulls terms until null, and flattens each to "title|alternates = definition". The
 * tests cover CRLF and LF files, empty and very large files, titles without definitions, the
 * advanced mode editor's sample file and a missing source.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Builder3.NewGlossarySource;
using BuilderWizard;
using GlossaryGeneration;
using TextGlossaryFileReaderLib;
using Xunit;

namespace BuilderTests
{
    public class GlsSourceTests
    {
        private static List<string> ReadAllTerms(TextGlossaryFileReader reader)
        {
            List<string> terms = new List<string>();
            // Terms are read only after a restart; a missing source fails here, as the last test
            // shows.
            reader.RestartTerms();
            for (IGlossaryTerm term = reader.NextTerm; term != null; term = reader.NextTerm)
            {
                string alternates = "";
                // Alternates are fetched by index until the first null or empty one, which marks
                // the end of the list.
                for (int i = 0; !string.IsNullOrEmpty(term.get_AlternateForm(i)); i++)
                {
                    alternates += "|" + term.get_AlternateForm(i);
                }
                terms.Add(term.title + alternates + " = " + term.definition);
            }
            // After the last term the reader must report full progress.
            Assert.Equal(100, reader.ProgressPercentage);
            return terms;
        }

        private static readonly string[] ExpectedTerms =
        {
            "Apple|Malus|Pome = A sweet fruit.",
            "Carrot = A root vegetable.<br>Orange and crunchy."
        };

        [Fact]
        public void GlsFileGivesItsHeaderPropertiesAndTerms()
        {
            string folder = TestSupport.NewFolder();
            TextGlossaryFileReader reader = TestSupport.GlsReader(TestSupport.WriteFile(folder, "fruits.gls", TestSupport.GlsWithHeader));
            reader.OutputLog = new LogFake();

            Assert.Equal("GLS (Valrolio glossary source file)", reader.SourceDisplayName);
            Assert.IsType<PRDTextFileReaderEditor>(reader.ConfigEditor);
            Assert.Equal(EGlossaryPropertiesIntegrity.SomeGlossaryProperties, reader.GlossaryPropertiesIntegrity);
            Assert.Equal("Title", reader.GetGlossaryProperty(0).Name);
            Assert.Equal("Fruit glossary", reader.GetGlossaryProperty(0).Value);
            Assert.Equal("Jane Roe", reader.GetGlossaryProperty(1).Value);
            Assert.Equal("Description", reader.GetGlossaryProperty(2).Name);
            // The three header lines give indexes 0 to 2; asking past them gives null rather than
            // an exception.
            Assert.Null(reader.GetGlossaryProperty(3));
            Assert.Equal(ExpectedTerms, ReadAllTerms(reader));
            // Once exhausted, the reader keeps returning null.
            Assert.Null(reader.NextTerm);

            // Drops the header and converts to LF-only line endings, so the same terms must come
            // out of a plain file.
            string lfOnly = TestSupport.GlsWithHeader.Substring(TestSupport.GlsWithHeader.IndexOf("Apple")).Replace("\r\n", "\n");
            TextGlossaryFileReader plain = TestSupport.GlsReader(TestSupport.WriteFile(folder, "plain.gls", lfOnly));
            plain.OutputLog = new LogFake();
            Assert.Equal(EGlossaryPropertiesIntegrity.NoGlossaryProperties, plain.GlossaryPropertiesIntegrity);
            Assert.Null(plain.GetGlossaryProperty(0));
            Assert.Equal(ExpectedTerms, ReadAllTerms(plain));

            TextGlossaryFileReader empty = TestSupport.GlsReader(TestSupport.WriteFile(folder, "empty.gls", ""));
            empty.OutputLog = new LogFake();
            Assert.Empty(ReadAllTerms(empty));
            // A definition of 22,000,000 characters must still be read as one term.
            TextGlossaryFileReader big = TestSupport.GlsReader(TestSupport.WriteFile(folder, "big.gls", "Big\r\n" + new string('x', 22000000)));
            big.OutputLog = new LogFake();
            Assert.Single(ReadAllTerms(big));
        }

        [Fact]
        public void TitleWithoutDefinitionIsSkippedWithAWarning()
        {
            string folder = TestSupport.NewFolder();
            // 'Lonely' is followed by a blank line and 'Orphan' ends the file, so neither has a
            // definition.
            string path = TestSupport.WriteFile(folder, "gap.gls", "Lonely\r\n\r\nApple|Malus|Pome\r\nA sweet fruit.\r\n\r\nOrphan");
            string logPath = Path.Combine(folder, "gap.log");
            TextGlossaryFileReader reader = TestSupport.GlsReader(path);
            // A real log file is used so the warnings can be read back.
            reader.OutputLog = new LogFileBuild(logPath);

            Assert.Equal(new[] { ExpectedTerms[0] }, ReadAllTerms(reader));
            string log = File.ReadAllText(logPath);
            Assert.Contains("'Lonely'", log);
            Assert.Contains("'Orphan'", log);
        }

        [Fact]
        public void AdvancedModeEditorsExampleIsAGlsFileOfTwoTerms()
        {
            TextGlossaryFileReader reader = new TextGlossaryFileReader();
            reader.OperationMode = EOperationMode.Advanced;
            TextFileReaderEditor editor = Assert.IsType<TextFileReaderEditor>(reader.ConfigEditor);
            // The editor's sample text is a private static field, read by reflection so the test
            // follows whatever the editor offers.
            string example = (string)typeof(TextFileReaderEditor).GetField("s_strExampleFileContent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string path = TestSupport.WriteFile(TestSupport.NewFolder(), "example.txt", example);

            reader.SourceFile = path;
            // Setting SourceFile on the reader is mirrored in the editor's text box.
            Assert.Equal(path, TestSupport.Find<TextBox>(editor, "tbSourceFile").Text);
            reader.OutputLog = new LogFake();
            List<string> terms = ReadAllTerms(reader);
            Assert.Equal(2, terms.Count);
            // Only the start of each term line is checked.
            Assert.StartsWith("John Doe|John|Doe = John Doe - A sample term", terms[0]);
            Assert.StartsWith("John Smith|John|Smith = John Smith - A sample term", terms[1]);
        }

        [Fact]
        public void MissingGlsFileThrowsWhenTermsRestart()
        {
            TextGlossaryFileReader reader = new TextGlossaryFileReader();
            reader.OperationMode = EOperationMode.Builder;
            reader.SourceFileName = Path.Combine(TestSupport.NewFolder(), "missing.gls");
            // Setting the name does not touch the file; the missing file is reported only when
            // reading starts.
            Assert.Throws<FileNotFoundException>(() => reader.RestartTerms());
        }
    }
}
