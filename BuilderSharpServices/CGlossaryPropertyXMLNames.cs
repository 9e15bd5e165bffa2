/*
 * Holds the glossary property names as public, writable instance fields and classifies a given
 * name against them using exact, case-sensitive comparisons. Because the fields can be reassigned,
 * each check uses the current field values of that instance.
 */
namespace BuilderSharpServices
{
    public class CGlossaryPropertyXMLNames
    {
        public string m_sTitle = "Title";
        public string m_sDescription = "Description";
        public string m_sAuthorName = "AuthorName";
        public string m_sAuthorEmail = "AuthorEmail";
        public string m_sCopyright = "Copyright";
        public string m_sSourceLanguage = "SourceLanguage";
        public string m_sTargetLanguage = "TargetLanguage";
        public string m_sIcon = "Icon";
        public string m_sSourceCharset = "SourceCharset";
        public string m_sTargetCharset = "TargetCharset";
        public string m_sGlossaryType = "GlossaryType";
        public string m_sVersionID = "VersionID";
        public string m_sBrowseEnabled = "BrowseEnabld";
        public string m_sCaseSensitive = "CaseSensitive";
        public string m_sSubstringMatchLength = "SubstringMatchLen";
        public string m_sGlossaryManual = "GlossaryManual";
        public string m_sMinClientVersion = "MinClientVersion";

        /// <summary>
        /// True for the names that identify the glossary and its author.
        /// </summary>
        public bool IsGlossaryIdentificationPropertyName(string strName)
        {
            // Six of the seventeen names count as identification. Ordinal equality means that
            // "title" or a null name does not match while the fields hold their defaults.
            return strName == m_sTitle || strName == m_sDescription || strName == m_sAuthorName ||
                   strName == m_sAuthorEmail || strName == m_sCopyright || strName == m_sVersionID;
        }

        /// <summary>
        /// None of these properties holds XML markup, so each value is kept as plain text.
        /// </summary>
        public bool IsXMLGlossaryProperty(string strName)
        {
            // The name is not examined, so every input, including null, gives false.
            return false;
        }
    }
}
