/*
 * Supplies the starting property list for a new glossary through index-based getters, so a caller
 * reads names and values from index 0 until the name is null. The two arrays are filled once in
 * the constructor and never change afterwards. Both languages start as English, both charsets as
 * the default charset for English, the glossary type as "0", BrowseEnabled as "Yes" and
 * CaseSensitive as "0"; all other values are empty.
 */
using BuilderSharpServices;

namespace Builder3.NewGlossarySource
{
    public interface IGlossaryLog
    {
        void AddInformation(string bsInformation);
        void AddWarning(int lCode, string bsWarning);
    }

    public interface IGlossaryTerm
    {
        string title { get; }
        string definition { get; }
        string get_AlternateForm(int lIndex);
        string get_TermPropertyName(int lIndex);
        string get_TermPropertyValue(int lIndex);
    }

    public interface IGlossarySource
    {
        string get_GlossaryPropertyName(int lIndex);
        string get_GlossaryPropertyValue(int lIndex);
    }

    /// <summary>
    /// The property list of a new glossary: every property name with its default value. Past the
    /// last entry the name is null.
    /// </summary>
    public class NewGlossaryClass : IGlossarySource
    {
        private readonly string[] m_astrNames;
        private readonly string[] m_astrValues;

        public NewGlossaryClass()
        {
            CGlossaryPropertyXMLNames names = new CGlossaryPropertyXMLNames();
            string strCharset = CLanguageTables.GetDefaultCharsetNameByLanguage("English");
            // Names and values are matched by position, so both arrays must keep the same length
            // and order; for example, index 5 pairs the source language with "English".
            m_astrNames = new string[] { names.m_sTitle, names.m_sDescription, names.m_sAuthorName,
                names.m_sAuthorEmail, names.m_sCopyright, names.m_sSourceLanguage, names.m_sTargetLanguage,
                names.m_sIcon, names.m_sSourceCharset, names.m_sTargetCharset, names.m_sGlossaryType,
                names.m_sVersionID, names.m_sBrowseEnabled, names.m_sCaseSensitive,
                names.m_sSubstringMatchLength, names.m_sGlossaryManual, names.m_sMinClientVersion };
            m_astrValues = new string[] { "", "", "", "", "", "English", "English", "", strCharset, strCharset,
                "0", "", "Yes", "0", "", "", "" };
        }

        public string get_GlossaryPropertyName(int lIndex)
        {
            return (lIndex >= 0 && lIndex < m_astrNames.Length) ? m_astrNames[lIndex] : null;
        }

        public string get_GlossaryPropertyValue(int lIndex)
        {
            // Past the end both getters return null, so a caller that stops at a null name never
            // reads a null value.
            return (lIndex >= 0 && lIndex < m_astrValues.Length) ? m_astrValues[lIndex] : null;
        }
    }
}
