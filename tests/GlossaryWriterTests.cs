/*
 * Checks glossary building end to end. A GLS source or a saved project file is built into a
 * compressed glossary, either by launching BuilderWizard.exe under mono or by calling
 * GlossaryProject directly, and the output is read back with BglFile and compared with
 * ExpectedTerms. The preview test opens modal windows, which TestSupport.ReadPreviewWindows reads
 * and closes. Every test works in its own new temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BuilderWizard;
using BuildProject;
using GlossaryGeneration;
using Xunit;

namespace BuilderTests
{
    public class GlossaryWriterTests
    {
        /// <summary>
        /// Each line is what BglFile.TermLines gives for the two terms of
        /// TestSupport.GlsWithHeader. Carrot's two definition lines come out joined by &lt;br&gt;,
        /// and Carrot has no alternates, hence its empty brackets.
        /// </summary>
        private static readonly string[] ExpectedTerms =
        {
            "Apple = A sweet fruit. [Malus|Pome]",
            "Carrot = A root vegetable.<br>Orange and crunchy. []"
        };

        /// <summary>
        /// Runs the program as a user does: BuilderWizard.exe with a project and a log file.
        /// </summary>
        private static int RunCommandLineBuild(string projectFile, string logFile)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BuilderWizard.exe");
            // Each path is wrapped in quotes so a space in the temporary folder cannot split it
            // into two arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + projectFile + "\" \"" + logFile + "\"");
            start.UseShellExecute = false;
            using (Process process = Process.Start(start))
            {
                // Waits at most two minutes, and the assertion fails first, so ExitCode is never
                // read from a process that is still running.
                Assert.True(process.WaitForExit(120000), "the build did not end");
                return process.ExitCode;
            }
        }

        [Fact]
        public void CommandLineBuildsAGlsFileAndItsSavedProject()
        {
            string folder = TestSupport.NewFolder();
            string gls = TestSupport.WriteFile(folder, "fruits.gls", TestSupport.GlsWithHeader);
            string log = Path.Combine(folder, "build.log");

            Assert.Equal(0, RunCommandLineBuild(gls, log));
            // The glossary is written next to the GLS source, with the extension changed to .bgl,
            // and the log reports the term count and that path.
            Assert.Contains("2 terms written to " + Path.Combine(folder, "fruits.bgl"), File.ReadAllText(log));
            BglFile built = new BglFile(Path.Combine(folder, "fruits.bgl"));
            Assert.Equal("Fruit glossary", built.Properties["Title"]);
            Assert.Equal("Jane Roe", built.Properties["AuthorName"]);
            // The header sets no charset, so this is the default charset of English, the default
            // target language.
            Assert.Equal("windows-1252", built.Properties["TargetCharset"]);
            Assert.Equal(ExpectedTerms, built.TermLines());
            Assert.Equal(2, built.EndCount);

            string projectFolder = TestSupport.NewFolder();
            string project = Path.Combine(projectFolder, "saved.gpr");
            GlossaryProject saved = new GlossaryProject(EOperationMode.Builder);
            saved.m_gtgDataGenerator = TestSupport.GlsReader(gls);
            saved.GlossaryTitle = "Project title";
            saved.IconPath = "icon.ico";
            // The icon is written beside the GLS source, not beside the project, yet it must come
            // out embedded, so the relative IconPath is found from that folder. It is written
            // after the project is saved and is only read when the build runs.
            File.WriteAllBytes(Path.Combine(folder, "icon.ico"), new byte[] { 0, 0, 1, 0 });
            saved.WriteProjectFile(project);

            Assert.Equal(0, RunCommandLineBuild(project, log));
            Assert.Contains("2 terms written to", File.ReadAllText(log));
            // Built from a project, the output takes the project's name and folder.
            built = new BglFile(Path.Combine(projectFolder, "saved.bgl"));
            Assert.Equal("Project title", built.Properties["Title"]);
            Assert.Equal(new byte[] { 0, 0, 1, 0 }, built.Files["icon.ico"]);
            Assert.Equal(ExpectedTerms, built.TermLines());
            Assert.Equal(2, built.EndCount);
        }

        [Fact]
        public void CommandLineBuildOfAMissingProjectFailsWithTheReasonLogged()
        {
            string folder = TestSupport.NewFolder();
            string log = Path.Combine(folder, "build.log");
            // Exit code 1 marks the failed build, and the log must name the file that could not be
            // opened.
            Assert.Equal(1, RunCommandLineBuild(Path.Combine(folder, "missing.gpr"), log));
            Assert.Contains("missing.gpr", File.ReadAllText(log));
            Assert.False(File.Exists(Path.Combine(folder, "missing.bgl")));
        }

        [Fact]
        public void DefinitionIsStoredInTheTargetCharsetUnlessUtf8IsChosen()
        {
            string folder = TestSupport.NewFolder();
            string gls = TestSupport.WriteFile(folder, "words.gls", "Water|H2O\r\nВода\r\n\r\n");
            GlossaryProject project = new GlossaryProject(EOperationMode.Builder);
            project.m_gtgDataGenerator = TestSupport.GlsReader(gls);
            project.TargetLanguage = "Russian";
            project.CalculateNonEditableGlossaryProperties();
            string target = Path.Combine(folder, "words.bgl");

            Assert.True(project.BuildCompressedGlossary(target, null, new LogFake()));
            byte[] definition = new BglFile(target).Terms.Single()[1];
            // Russian's default charset is windows-1251, so without UTF-8 the definition bytes are
            // in that encoding, not the UTF-8 the source file was written in.
            Assert.Equal(Encoding.GetEncoding("windows-1251").GetBytes("Вода"), definition);

            project.UseUTF8Encoding = true;
            // Builds again onto the same target, so this BglFile reads the new output.
            Assert.True(project.BuildCompressedGlossary(target, null, new LogFake()));
            Assert.Equal(Encoding.UTF8.GetBytes("Вода"), new BglFile(target).Terms.Single()[1]);
        }

        [Fact]
        public void PreviewShowsTheFirstTermOrTheOneAskedFor()
        {
            string folder = TestSupport.NewFolder();
            GlossaryProject project = new GlossaryProject(EOperationMode.Builder);
            project.m_gtgDataGenerator = TestSupport.GlsReader(TestSupport.WriteFile(folder, "fruits.gls", TestSupport.GlsWithHeader));
            project.GlossaryTitle = "Fruits";

            var first = TestSupport.ReadPreviewWindows(() => project.PreviewFirstEntry(new LogFake()));
            // The window text is the title after "Preview - ". The preview lists alternates
            // comma-separated on their own line before the definition.
            Assert.Equal("Preview - Fruits\nApple\r\nAlternate forms: Malus, Pome\r\nA sweet fruit.\r\n\r\n", first.Single());

            var chosen = TestSupport.ReadPreviewWindows(() => project.PreviewSpecificTerm("Carrot", null, new LogFake()));
            Assert.Equal("Preview - Fruits\nCarrot\r\nA root vegetable.<br>Orange and crunchy.\r\n\r\n", chosen.Single());
            // Previewing writes no glossary file.
            Assert.False(File.Exists(Path.Combine(folder, "fruits.bgl")));

            // A source named without its folder, in a project never saved.
            string current = Environment.CurrentDirectory;
            // With no folder in the source name, the file is found only through the current
            // directory. That directory is process-wide, so it is restored in finally to keep
            // later tests from resolving paths against it.
            Environment.CurrentDirectory = folder;
            try
            {
                project.m_gtgDataGenerator = TestSupport.GlsReader("fruits.gls");
                Assert.Equal(first, TestSupport.ReadPreviewWindows(() => project.PreviewFirstEntry(new LogFake())));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }
    }
}
