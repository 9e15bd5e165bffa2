/*
 * Keeps the user's glossary author details and output folder in two FlatXMLMap sections and
 * persists them as an XML file in the per-user application data folder. The constructor seeds
 * AuthorName from the logged-on user name and then loads any saved file over it. The public
 * properties read and write the maps in memory only. Nothing reaches disk until Save is called,
 * and it rewrites the whole file from both maps.
 */
#region using directives

using System;
using GlossaryGeneration;
using System.Xml;
using System.IO;
using System.Windows.Forms;

#endregion

namespace BuildProject
{
    public class CUserSettings
    {
        #region Settings

        private GlossaryGeneration.FlatXMLMap m_fxmGlossaryPropertiesMap;
        private GlossaryGeneration.FlatXMLMap m_fxmFoldersMap;

        /// <summary>
        /// The file name is joined to Application.UserAppDataPath, so each Windows user has a
        /// separate settings file.
        /// </summary>
        private const string s_strSettingsFileName = "Settings.xml";
        private const string s_strDocumentNodeName = "UserSettings";
        private const string s_strBabNamespace = "bab";
        private const string s_strNamespaceURI = "http://www.valrolio.com";
        /// <summary>
        /// This must equal the prefix and local name passed to CreateElement in WriteToFile,
        /// because ReadFromFile compares the qualified Name rather than the namespace.
        /// </summary>
        private const string s_strDocumentNodeFullName = "bab:UserSettings";
        private const string s_strGlossaryPropertiesNodeName = "GlossaryProperties";
        private const string s_strFoldersNodeName = "Folders";

        /// <summary>
        /// Keys inside the GlossaryProperties section; the folder key below belongs to the Folders
        /// section instead.
        /// </summary>
        private const string s_strAuthorNamePropName = "AuthorName";
        private const string s_strAuthorEmailPropName = "AuthorEmail";
        private const string s_strCopyrightMessagePropName = "CopyrightMessage";
        private const string s_strOutputGlossariesFolderPropName = "GlossariesOutput";
        private String GetPersistentFileName()
        {
            // Gets "Settings.xml" to the writeable user local settings folder.
            // Creating it if necessary.

            string strAppFolder = Application.UserAppDataPath;
            return Path.Combine(strAppFolder, s_strSettingsFileName);
        }

        /// <summary>
        /// Returns false when the file is missing, is not well-formed XML, has the wrong root
        /// element, or a map read throws. Every exception is swallowed here.
        /// </summary>
        private Boolean ReadFromFile()
        {
            string strFile = GetPersistentFileName();

            try
            {
                XmlReader reader = XmlReader.Create(strFile);

                // Load the XML file
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(reader);
                }
                finally
                {
                    // Close the reader, also when the file is no well-formed XML
                    reader.Close();
                }

                // Search the document
                XmlElement docElement = doc.DocumentElement;

                // A root written with a different prefix fails this check even when its namespace
                // URI matches.
                if (docElement.Name != s_strDocumentNodeFullName)
                {
                    // Root document element is wrong
                    return false;
                }

                // Get sub elements
                m_fxmGlossaryPropertiesMap.ReadFromXML(docElement);
                m_fxmFoldersMap.ReadFromXML(docElement);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a new document holding only the two map sections and overwrites any existing
        /// file. Returns false on any exception, such as an unwritable path.
        /// </summary>
        private Boolean WriteToFile()
        {
            // The file is to be written to the user profile folder.
            // It will be created if it did not exist.

            string strFile = GetPersistentFileName();

            try
            {
                // Create XML document
                XmlDocument doc = new XmlDocument();

                // Add XML declaration
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(xmldecl);

                // With prefix "bab" and local name "UserSettings", the element's Name becomes
                // "bab:UserSettings", which is the value ReadFromFile expects.
                XmlElement docElement = doc.CreateElement(s_strBabNamespace, s_strDocumentNodeName, s_strNamespaceURI);

                // Create sub-elements
                m_fxmGlossaryPropertiesMap.WriteToXML(docElement);
                // The maps write into the root before it is attached to the document, so the
                // document gains exactly one root element.
                m_fxmFoldersMap.WriteToXML(docElement);

                // Append root element now that it contains all children.
                doc.AppendChild(docElement);

                // Save the document
                doc.Save(strFile);
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Getters and setters go straight to the in-memory maps and never touch the file.
        /// </summary>
        private String GetGlossaryPropertyValueByName(string strName)
        {
            return m_fxmGlossaryPropertiesMap.GetValue(strName);
        }

        private void SetGlossaryPropertyValue(String strName, String strValue)
        {
            m_fxmGlossaryPropertiesMap.SetValue(strName, strValue);
        }
        private String GetFolderPathByName(String strName)
        {
            return m_fxmFoldersMap.GetValue(strName);
        }

        private void SetFolderPath(String strName, String strValue)
        {
            m_fxmFoldersMap.SetValue(strName, strValue);
        }


        /// <summary>
        /// Returns false when the file could not be written.
        /// </summary>
        public bool Save()
        {
            return WriteToFile();
        }

        #endregion Settings

        #region Construction

        /// <summary>
        /// Both maps must exist before AuthorName is assigned, because the setter writes into the
        /// glossary properties map.
        /// </summary>
        public CUserSettings()
        {
            m_fxmGlossaryPropertiesMap = new FlatXMLMap(s_strGlossaryPropertiesNodeName);
            m_fxmFoldersMap = new FlatXMLMap(s_strFoldersNodeName);

            // This default is set before the file is read, so a stored author name can replace it.
            AuthorName = System.Environment.UserName;
            // The result is ignored, so a missing or broken file leaves the defaults in place
            // without an error.
            ReadFromFile();
        }

        #endregion Construction

        #region Properties

        public String AuthorName
        {
            get 
            {
                return GetGlossaryPropertyValueByName(s_strAuthorNamePropName);
            }

            set
            {
                SetGlossaryPropertyValue(s_strAuthorNamePropName, value);
            }
        }

        public String AuthorEmail
        {
            get
            {
                return GetGlossaryPropertyValueByName(s_strAuthorEmailPropName);
            }

            set
            {
                SetGlossaryPropertyValue(s_strAuthorEmailPropName, value);
            }
        }

        public String CopyrightMessage
        {
            get
            {
                return GetGlossaryPropertyValueByName(s_strCopyrightMessagePropName);
            }

            set
            {
                SetGlossaryPropertyValue(s_strCopyrightMessagePropName, value);
            }
        }

        /// <summary>
        /// Stored under the Folders section, not with the glossary properties, but saved in the
        /// same file.
        /// </summary>
        public String OutputGlossariesFolder
        {
            get
            {
                return GetFolderPathByName(s_strOutputGlossariesFolderPropName);
            }

            set
            {
                SetFolderPath(s_strOutputGlossariesFolderPropName, value);
            }
        }

        #endregion Properties

    } // class CUserSettings
} // namespace BuildProject
