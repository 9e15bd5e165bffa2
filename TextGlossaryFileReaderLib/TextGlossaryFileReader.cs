/*
 * Reads a text glossary file into terms and file-level glossary properties by wrapping a
 * GLSReader. Its settings live in a flat XML attribute map that a mode-specific editor control
 * mirrors. Setting OperationMode creates that editor, so the mode must be set before any
 * configuration method runs. RestartTerms checks the file for a property header, opens a fresh
 * reader and caches the properties, and NextTerm and ProgressPercentage then walk that reader.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using GlossaryGeneration;
using Builder3.GLSReader;

namespace TextGlossaryFileReaderLib
{
    /// <summary>
    /// This class is responsible on the reading of the text glossary file contents into glossary terms
    ///  and their glossary properties.
    /// </summary>
    public class TextGlossaryFileReader : IGlossaryTermsGenerator, IUniqueFileInitialization
    {
        /// <summary>
        /// Key under which the source file path is stored in the attribute map.
        /// </summary>
        private const string s_strTextFileName = "TextSourceFileName";
        /// <summary>
        /// Created by RestartTerms and cleared by ReleaseReader; null means reading starts over on
        /// the next term request.
        /// </summary>
        private Builder3.GLSReader.GLSReader m_glrReader ;
        private ITextFileReaderEditor		m_tfreEditor;
		private FlatXMLMap				    m_fxmAttributes;
        private int                         m_iEstimatedSize;
        /// <summary>
        /// Set from the file header on each restart, and decides GlossaryPropertiesIntegrity.
        /// </summary>
        private bool                        m_bHasGlossaryProperties;
        private List<CGlossaryProperty>     m_vgpGlossProps;
        private EOperationMode              m_omOperationMode;
        /// <summary>
        /// Created once and handed to every reader, so a later OutputLog assignment also reaches
        /// readers already open.
        /// </summary>
        private TextGlossaryLog             m_pLog;

        public void ReleaseReader()
        {
            // Only drops the reader; the next NextTerm call reopens the file and starts again from
            // the first term.
            m_glrReader = null;
        }

        public bool IsEnabled()
        {
            return true;
        }

		public UserControl ConfigEditor
		{
			get
			{
				// Null when no mode has been set or the current editor is not a UserControl.
				return m_tfreEditor as UserControl;
			}
		}

        public EOperationMode OperationMode
        {
            set
            {
                m_omOperationMode = value;
                // Each assignment builds a new editor, which starts without the settings shown in
                // the previous one.
                CreateEditor();
            }
        }

		public string SourceDisplayName
		{
			get
			{
                if(m_omOperationMode == EOperationMode.appGenerate)
                    return "GLS (Valrolio glossary source file)";
                return SourceIdentifier;
			}
		}

		public string SourceIdentifier
		{
			get
			{
                return "Text File";
			}
		}

        public string RootDirectory
        {
            get
            {
                return Path.GetDirectoryName(SourceFileName);
            }
        }

		public void ResetConfiguration()
		{
            m_fxmAttributes.Reset();
            m_vgpGlossProps.Clear();
			m_tfreEditor.CopySettingsToControl(this);
		}

		public void ReadConfigurationFromXML(XmlNode xnNode)
		{
			m_fxmAttributes.ReadFromXML(xnNode);
			m_tfreEditor.CopySettingsToControl(this);
		}

		public void WriteConfigurationToXML(XmlNode xnNode)
		{
			// The control is read first so the XML holds what was last entered in it, not older
			// map values.
			m_tfreEditor.CopySettingsFromControl(this);
			m_fxmAttributes.WriteToXML(xnNode);
		}

        public Builder3.NewGlossarySource.IGlossaryTerm NextTerm
        {
            get
            {
                // Opens the file lazily, so terms can be read without an explicit RestartTerms
                // call.
                if(m_glrReader == null)
                    RestartTerms();
                Builder3.GLSReader.IGlossaryTerm gtTerm = m_glrReader.NextTerm;
                if (gtTerm == null)
                    return null;
                return gtTerm as Builder3.NewGlossarySource.IGlossaryTerm;
            }
        }

        public int ProgressPercentage
        {
            get
            {
                if (m_glrReader == null)
                    return 0;
                // Progress is the reader position as a share of the size estimated at restart,
                // e.g. 250 of 1000 gives 25; an empty file counts as read whole. The product is taken in
                // 64 bits, so it does not overflow for a file of more than 21 million characters.
                if (m_iEstimatedSize == 0)
                    return 100;
                return (int)((long)m_glrReader.GetPosition() * 100 / m_iEstimatedSize);
            }
        }


        public void RestartTerms()
        {
            string strFileName = SourceFileName;
            // check whether there are glossary properties at the beginning of the file
            m_bHasGlossaryProperties = FileHasPropertiesHeader(strFileName);
            // A fresh reader each time, so a restart always begins at the start of the file.
            m_glrReader = new Builder3.GLSReader.GLSReader();
            m_glrReader.OutputLog = m_pLog;
            m_glrReader.set_InitialParameter(0, strFileName);
            m_iEstimatedSize = m_glrReader.GetEstimatedSize();

            //Now set the glossary properties
            m_vgpGlossProps.Clear();
            if (m_bHasGlossaryProperties)
            {
                // Properties are fetched by index until the reader returns a null or empty name.
                for(int iWhich = 0 ; ; iWhich++)
                {
                    string strName = m_glrReader.get_GlossaryPropertyName(iWhich);
                    if (strName == null)
                        break;
                    if (strName == "")
                        break; // After this any left over structure is of no purpose
                    string strValue = m_glrReader.get_GlossaryPropertyValue(iWhich);
                    CGlossaryProperty gpProp = new CGlossaryProperty();
                    gpProp.Name = strName;
                    gpProp.Value = strValue;
                    m_vgpGlossProps.Add(gpProp);
                }
            }
        }

		public Builder3.NewGlossarySource.IGlossaryLog OutputLog
		{
			set
			{
				// Only the target of the shared adapter changes; until it is set, any message from
				// the reader throws.
				m_pLog.m_pLog = value;
			}
		}

		public void UpdateConfigurationFromEditor()
		{
			// We assume that changes to our configuration may have been made outside our editor.
			// We update the configuration from our editor.
			m_tfreEditor.CopySettingsFromControl(this);
		}

        /// <summary>
        /// The editor is not created here; it appears only when OperationMode is set.
        /// </summary>
        public TextGlossaryFileReader()
        {
            m_vgpGlossProps = new List<CGlossaryProperty>();
            m_pLog = new TextGlossaryLog();

			m_fxmAttributes = new FlatXMLMap("TextFileSource");
        }

		private void CreateEditor()
		{
			// Modes other than these two leave the previous editor, or null, in place.
			switch(m_omOperationMode)
			{
				case EOperationMode.appGenerate:
					m_tfreEditor = new PRDTextFileReaderEditor();
					break;
				case EOperationMode.appSearch:
					m_tfreEditor = new TextFileReaderEditor(this);
					break;
			}
		}

		private string GetAttributeValueByName(string strName)
		{
			return m_fxmAttributes.GetValue(strName);
		}

		private void SetAttributeValue(string strName, string strValue)
		{
			m_fxmAttributes.SetValue(strName, strValue);
		}


        public string SourceFileName
        {
            get
            {
                return GetAttributeValueByName(s_strTextFileName) ;
            }
            set
            {
                SetAttributeValue(s_strTextFileName, value) ;
            }
        }

        private static bool FileHasPropertiesHeader(string strTextFileName)
        {
            // A missing or unreadable file counts as having no header instead of failing here.
            try
            {
                // The true flag lets the reader detect a byte order mark, so the four characters
                // compared are text and not encoding bytes.
                using (StreamReader srFile = new StreamReader(strTextFileName, true))
                {
                    char[] acStart = new char[4];
                    // A file shorter than four characters leaves the rest of the buffer as zero
                    // characters, so the comparison fails.
                    srFile.Read(acStart, 0, 4);
                    string strStart = new string(acStart);
                    return strStart == "### ";
                }
            }
            catch (Exception)
            {
                // The error will come out along with the generation later.			
                return false;
            }
        }

		public int FileTypesCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Only index 0 names a type, matching FileTypesCount of 1; any other index yields an empty
		/// string.
		/// </summary>
		public string GetFilesTypeExtension(int iIndex)
		{
			if (iIndex == 0)
				return ".GLS";
			return "";
		}

		public string GetFilesTypeDescription(int iIndex)
		{
			if (iIndex == 0)
				return "Text Glossary Files";
			return "";
		}

		public string SourceFile
		{
			set 
			{
				// Stores the path, shows it in the editor and opens the file at once, which also
				// refreshes the cached properties.
				SourceFileName = value;
				m_tfreEditor.CopySettingsToControl(this);
				RestartTerms();
			}
		}

		public EGlossaryPropertiesIntegrity GlossaryPropertiesIntegrity
		{
			get
			{
                // Reflects the last RestartTerms; before any restart it reports a mismatch.
                if (! m_bHasGlossaryProperties)
					return EGlossaryPropertiesIntegrity.epiMismatch;
				return EGlossaryPropertiesIntegrity.epiUpdate;
			}
		}

        public CGlossaryProperty GetGlossaryProperty(int iIndex)
        {
			// Out-of-range indexes, negative ones included, return null instead of throwing, which
			// marks the end of the list.
			if(iIndex >= 0 && iIndex < m_vgpGlossProps.Count)
				return m_vgpGlossProps[iIndex];
			return null;
        }

        private class TextGlossaryLog : Builder3.GLSReader.IGlossaryLog
        {
            public Builder3.NewGlossarySource.IGlossaryLog m_pLog;

            /// <summary>
            /// Forwards to the outer log; with none set, the exception goes back to the reader that
            /// reported the message.
            /// </summary>
            public void AddInformation(string bsInformation)
            {
                if (m_pLog != null)
                    m_pLog.AddInformation(bsInformation);
                else
                    throw new Exception("No log is given for messages.");
            }

            public void AddWarning(int lCode, string bsWarning)
            {
                if (m_pLog != null)
                    m_pLog.AddWarning(lCode, bsWarning);
                else
                    throw new Exception("No log is given for warnings.");
            }
        }
	}
}
