using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Builder3.GLSReader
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
        IGlossaryTerm NextTerm { get; }
        IGlossaryLog OutputLog { set; }
        void set_InitialParameter(int lIndex, string strValue);
        string get_GlossaryPropertyName(int lIndex);
        string get_GlossaryPropertyValue(int lIndex);
    }

    public interface ISupportSimpleRandomAccess
    {
        int GetPosition();
        int GetEstimatedSize();
    }

    /// <summary>
    /// Reads a GLS text glossary: an optional header of "### Name: Value" lines, then entries
    /// separated by empty lines. An entry's first line is the title and its alternate forms,
    /// separated by '|'; the lines after it are the definition, joined with "&lt;br&gt;".
    /// </summary>
    public class GLSReader : IGlossarySource, ISupportSimpleRandomAccess
    {
        private const string s_strHeaderPrefix = "### ";
        private const int s_iWarningNoDefinition = 1;

        private string m_strText = "";
        private int m_iPosition;
        private readonly List<KeyValuePair<string, string>> m_lProperties = new List<KeyValuePair<string, string>>();
        private IGlossaryLog m_pLog;

        public IGlossaryLog OutputLog
        {
            set { m_pLog = value; }
        }

        /// <summary>
        /// Index 0 is the source file: it is read whole, in UTF-8 unless a byte order mark says
        /// otherwise, and its header properties are taken at once.
        /// </summary>
        public void set_InitialParameter(int lIndex, string strValue)
        {
            if (lIndex != 0)
            {
                return;
            }

            using (StreamReader srFile = new StreamReader(strValue, Encoding.UTF8, true))
            {
                m_strText = srFile.ReadToEnd();
            }
            m_iPosition = 0;
            m_lProperties.Clear();

            while (true)
            {
                int iLineStart = m_iPosition;
                string strLine = ReadLine();
                if (strLine == null || !strLine.StartsWith(s_strHeaderPrefix))
                {
                    m_iPosition = iLineStart;
                    break;
                }

                int iColon = strLine.IndexOf(':');
                if (iColon > 0)
                {
                    string strName = strLine.Substring(s_strHeaderPrefix.Length, iColon - s_strHeaderPrefix.Length).Trim();
                    m_lProperties.Add(new KeyValuePair<string, string>(strName, strLine.Substring(iColon + 1).Trim()));
                }
            }
        }

        public string get_GlossaryPropertyName(int lIndex)
        {
            return (lIndex >= 0 && lIndex < m_lProperties.Count) ? m_lProperties[lIndex].Key : null;
        }

        public string get_GlossaryPropertyValue(int lIndex)
        {
            return (lIndex >= 0 && lIndex < m_lProperties.Count) ? m_lProperties[lIndex].Value : null;
        }

        /// <summary>
        /// The next entry, or null at the end. An entry without a definition line is skipped with
        /// a warning.
        /// </summary>
        public IGlossaryTerm NextTerm
        {
            get
            {
                while (true)
                {
                    string strTitleLine = ReadLine();
                    while (strTitleLine != null && strTitleLine.Trim().Length == 0)
                    {
                        strTitleLine = ReadLine();
                    }
                    if (strTitleLine == null)
                    {
                        return null;
                    }

                    List<string> lDefinition = new List<string>();
                    for (string strLine = ReadLine(); strLine != null && strLine.Trim().Length > 0; strLine = ReadLine())
                    {
                        lDefinition.Add(strLine);
                    }

                    GLSTerm term = new GLSTerm(strTitleLine, string.Join("<br>", lDefinition));
                    if (lDefinition.Count > 0)
                    {
                        return term;
                    }

                    if (m_pLog != null)
                    {
                        m_pLog.AddWarning(s_iWarningNoDefinition, "The term '" + term.title + "' has no definition and was skipped.");
                    }
                }
            }
        }

        public int GetPosition()
        {
            return m_iPosition;
        }

        public int GetEstimatedSize()
        {
            return m_strText.Length;
        }

        /// <summary>
        /// The line at the current position without its CRLF or LF, or null at the end.
        /// </summary>
        private string ReadLine()
        {
            if (m_iPosition >= m_strText.Length)
            {
                return null;
            }

            int iEnd = m_strText.IndexOf('\n', m_iPosition);
            if (iEnd < 0)
            {
                iEnd = m_strText.Length;
            }
            string strLine = m_strText.Substring(m_iPosition, iEnd - m_iPosition).TrimEnd('\r');
            m_iPosition = iEnd + 1;
            if (m_iPosition > m_strText.Length)
            {
                m_iPosition = m_strText.Length;
            }
            return strLine;
        }
    }

    /// <summary>
    /// One GLS entry. It implements the term interfaces of the reader, of new sources and of the
    /// writer, so that it is handed on as it is.
    /// </summary>
    internal class GLSTerm : IGlossaryTerm, NewGlossarySource.IGlossaryTerm, CompressedGlossaryWriter.IGlossaryTerm
    {
        private readonly string m_strTitle;
        private readonly string m_strDefinition;
        private readonly List<string> m_lAlternates = new List<string>();

        public GLSTerm(string strTitleLine, string strDefinition)
        {
            string[] astrForms = strTitleLine.Split('|');
            m_strTitle = astrForms[0].Trim();
            for (int i = 1; i < astrForms.Length; i++)
            {
                if (astrForms[i].Trim().Length > 0)
                {
                    m_lAlternates.Add(astrForms[i].Trim());
                }
            }
            m_strDefinition = strDefinition;
        }

        public string title
        {
            get { return m_strTitle; }
        }

        public string definition
        {
            get { return m_strDefinition; }
        }

        public string get_AlternateForm(int lIndex)
        {
            return (lIndex >= 0 && lIndex < m_lAlternates.Count) ? m_lAlternates[lIndex] : null;
        }

        public string get_TermPropertyName(int lIndex)
        {
            return null;
        }

        public string get_TermPropertyValue(int lIndex)
        {
            return null;
        }
    }
}
