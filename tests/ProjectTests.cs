/*
 * Checks project and settings persistence and some shared tables. A GlossaryProject written with
 * WriteProjectFile and read with OpenGlossaryFile keeps its settings and its change state. A new
 * project takes default properties plus the author fields stored in CUserSettings.
 * ExceptionsHandler writes nested exceptions to its log and a dump file. Glossary type flags are
 * kept as a decimal string, and each target language maps to a default charset.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BuilderSharpServices;
using BuilderWizard;
using BuildProject;
using GlossaryGeneration;
using Xunit;

namespace BuilderTests
{
    public class ProjectTests
    {
        [Fact]
        public void SavedProjectReopensWithEverySetting()
        {
            string path = Path.Combine(TestSupport.NewFolder(), "saved.gpr");
            GlossaryProject project = new GlossaryProject(EOperationMode.Builder);
            // The ampersand checks that text survives escaping in the XML project file.
            project.GlossaryTitle = "Law & order";
            project.Description = "Terms of the court";
            project.AuthorName = "Jane Roe";
            project.AuthorEmail = "jane@example.org";
            project.SourceLanguage = "German";
            project.TargetLanguage = "Russian";
            project.UseUTF8Encoding = true;
            project.SupportSpellingAlternatives = false;
            // A value other than the NO_SUBSTR default, so the round trip shows.
            project.SubstringMatchLength = 5;
            Assert.True(project.WriteProjectFile(path));

            GlossaryProject reopened = new GlossaryProject(EOperationMode.Builder);
            Assert.True(reopened.OpenGlossaryFile(path));

            Assert.Equal("Law & order", reopened.GlossaryTitle);
            Assert.Equal("Terms of the court", reopened.Description);
            Assert.Equal("Jane Roe", reopened.AuthorName);
            Assert.Equal("jane@example.org", reopened.AuthorEmail);
            Assert.Equal("German", reopened.SourceLanguage);
            Assert.Equal("Russian", reopened.TargetLanguage);
            Assert.True(reopened.UseUTF8Encoding);
            Assert.False(reopened.SupportSpellingAlternatives);
            Assert.Equal(5, reopened.SubstringMatchLength);
            // A freshly opened project counts as saved; any later change must mark it as needing a
            // save.
            Assert.False(reopened.IsNeedToSave());

            reopened.Description = "Changed";
            Assert.True(reopened.IsNeedToSave());
        }

        [Fact]
        public void NewProjectTakesTheDefaultPropertiesAndTheUserSettings()
        {
            GlossaryProject project = new GlossaryProject(EOperationMode.Builder);
            // Built after the project, it reads the same stored settings the project took its
            // author fields from.
            CUserSettings settings = new CUserSettings();

            Assert.Equal("My glossary", project.GlossaryTitle);
            Assert.Equal("English", project.SourceLanguage);
            Assert.Equal("English", project.TargetLanguage);
            Assert.False(project.UseUTF8Encoding);
            Assert.True(project.SupportSpellingAlternatives);
            Assert.True(project.BrowseEnable);
            Assert.False(project.CaseSensitive);
            Assert.Equal(GlossaryProject.NO_SUBSTR, project.SubstringMatchLength);
            Assert.Equal(settings.AuthorName, project.AuthorName);
            Assert.Equal(settings.AuthorEmail, project.AuthorEmail);
            Assert.Equal(settings.CopyrightMessage, project.CopyrightMessage);
            Assert.False(project.IsNeedToSave());
        }

        [Fact]
        public void UserSettingsAreReadBackByANewInstance()
        {
            CUserSettings settings = new CUserSettings();
            // Settings persist between runs, so a unique stamp ensures the values read back come
            // from this save and not from an earlier run.
            string stamp = Guid.NewGuid().ToString("N");
            settings.AuthorName = "Author " + stamp;
            settings.AuthorEmail = stamp + "@example.org";
            settings.CopyrightMessage = "(c) " + stamp;
            settings.OutputGlossariesFolder = "";
            settings.Save();

            CUserSettings reread = new CUserSettings();
            Assert.Equal("Author " + stamp, reread.AuthorName);
            Assert.Equal(stamp + "@example.org", reread.AuthorEmail);
            Assert.Equal("(c) " + stamp, reread.CopyrightMessage);
            // A new project picks up the author name just saved.
            Assert.Equal("Author " + stamp, new GlossaryProject(EOperationMode.Builder).AuthorName);
        }

        [Fact]
        public void ExceptionIsDumpedAndLoggedWithItsDataSource()
        {
            string logPath = Path.Combine(TestSupport.NewFolder(), "errors.log");
            // The dump file sits one folder above Application.UserAppDataPath.
            string dumpPath = Path.Combine(Path.GetDirectoryName(Application.UserAppDataPath), "ExceptionDump.txt");
            string stamp = Guid.NewGuid().ToString("N");

            ExceptionsHandler handler = new ExceptionsHandler(new LogFileBuild(logPath));
            handler.ProjDataSource = "Excel file terms.xlsx";
            // The $$DATASOURCE$$ placeholder in the message is replaced with ProjDataSource when
            // logged.
            handler.OutException(new ApplicationException("Cannot read " + stamp + " from $$DATASOURCE$$",
                new InvalidOperationException("Inner reason " + stamp)));

            string logged = File.ReadAllText(logPath);
            int inner = logged.IndexOf("Inner reason " + stamp);
            int outer = logged.IndexOf("Cannot read " + stamp + " from Excel file terms.xlsx");
            // The inner exception must be logged before the outer one; the whole log text is the
            // failure message.
            Assert.True(inner >= 0 && outer > inner, logged);
            Assert.Contains("Cannot read " + stamp + " from Excel file terms.xlsx", File.ReadAllText(dumpPath));
        }

        [Fact]
        public void GlossaryTypeFlagsAreSetAndClearedInTheDecimalString()
        {
            CGlossaryTypeFlags flags = new CGlossaryTypeFlags();
            Assert.False(CGlossaryTypeFlags.IsFlagSet("", flags.m_ul_UTF8));
            // Flags live in a decimal string. An empty string has none set, and setting two flags
            // in turn gives one string holding both.
            string both = CGlossaryTypeFlags.SetFlag(CGlossaryTypeFlags.SetFlag("", flags.m_ul_UTF8, true), flags.m_ul_NoCorrections, true);
            Assert.Equal("98304", both);
            Assert.True(CGlossaryTypeFlags.IsFlagSet(both, flags.m_ul_NoCorrections));
            string cleared = CGlossaryTypeFlags.SetFlag(both, flags.m_ul_UTF8, false);
            Assert.Equal("65536", cleared);
            Assert.False(CGlossaryTypeFlags.IsFlagSet(cleared, flags.m_ul_UTF8));
            // Clearing a flag that is already clear leaves the string unchanged.
            Assert.Equal("65536", CGlossaryTypeFlags.SetFlag(cleared, flags.m_ul_UTF8, false));
        }

        [Fact]
        public void EachLanguageHasADefaultCharsetThatEncodingTakes()
        {
            int count = CLanguageTables.GetNumberOfTargetLanguages();
            var names = Enumerable.Range(0, count).Select(CLanguageTables.GetTargetLanguageNameByIndex).ToList();
            // Language names must be unique, since charsets are looked up by name.
            Assert.Equal(count, names.Distinct().Count());
            Assert.Contains("English", names);

            Assert.Equal("windows-1252", CLanguageTables.GetDefaultCharsetNameByLanguage("English"));
            Assert.Equal("windows-1251", CLanguageTables.GetDefaultCharsetNameByLanguage("Russian"));
            Assert.Equal("windows-1250", CLanguageTables.GetDefaultCharsetNameByLanguage("Polish"));
            Assert.Equal("shift_jis", CLanguageTables.GetDefaultCharsetNameByLanguage("Japanese"));
            // An empty or unknown language falls back to windows-1252, the English default.
            Assert.Equal("windows-1252", CLanguageTables.GetDefaultCharsetNameByLanguage(""));
            Assert.Equal("windows-1252", CLanguageTables.GetDefaultCharsetNameByLanguage("Klingon"));
        }
    }
}
