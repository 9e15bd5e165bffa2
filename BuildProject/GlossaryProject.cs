/*
 * Holds one glossary project: a sorted table of glossary properties, the selected term generator
 * and its fixed-field selection. It converts this state to and from project XML, or feeds it to a
 * glossary writer. On construction it creates the non-abstract IGlossaryTermsGenerator types found
 * in the DLLs beside the executable that construct and report themselves enabled. It indexes them
 * by identifier and display name, maps their data-file extensions and registers itself as their
 * fields callback. Saving goes through ProjectToXML, whose text is also compared with stored
 * snapshots to decide whether saving is needed. Building and every preview share CompileGlossary,
 * which writes properties, then standard terms, then fixed-field rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

using Builder3.NewGlossarySource;
using GlossaryGeneration;

using BuilderSharpServices;

using Builder3.CompressedGlossaryWriter;
using ClientResultPreview = Builder3.ClientResultPreview;
using NewGlossarySource = Builder3.NewGlossarySource;
using CompressedGlossaryWriter = Builder3.CompressedGlossaryWriter;

using System.Reflection;
using System.Windows.Forms;

using System.ComponentModel;
using System.Threading;


namespace BuildProject
{
    /// <summary>
    /// Acts as the fields callback for every generator that is a fixed-fields reader, so field-list
    /// changes in a data source reach the term field selection and then the optional external
    /// callback.
    /// </summary>
    public class GlossaryProject : IFieldsCollectionCallback
    {
        /// <summary>
        /// Accepts a name only when it is longer than four characters, its extension equals the
        /// project extension ignoring case, and the file exists; for example "a.gpr" passes if
        /// present on disk, while ".gpr" fails on length.
        /// </summary>
        public static bool IsProjectFileSelected(string fileName)
        {
            return fileName != null && fileName.Length > 4 && string.Compare(Path.GetExtension(fileName), s_strProjectExtension, true) == 0 && File.Exists(fileName);
        }

        /// <summary>
        /// The order matters: generators must be enumerated before the file initializers and field
        /// callbacks are set up, since both walk the identifier list, and NewProject comes last
        /// because it reads user settings and snapshots the default XML.
        /// </summary>
        public GlossaryProject(EOperationMode omOperationMode)
        {
            // Stored before enumeration because each generator receives this mode before it is
            // asked whether it is enabled.
            m_omOperationMode = omOperationMode;
            m_gpnXMLNames = new CGlossaryPropertyXMLNames();
            m_gtfTypeFlags = new CGlossaryTypeFlags();
            m_slFileInitializers = new SortedList<string, IUniqueFileInitialization>();

            m_usUserSettings = new CUserSettings();
            
            // Fills both generator lists; everything after this line reads them.
            EnumerateDataSources();
            InitFileInitializers();

            RegisterOwnFieldsUpdateCallback();

            // Leaves the object as a fresh, unsaved project whose XML equals the default snapshot.
            NewProject();
        }


        #region Initialization

        ///--------------
        /// Initializations
        ///--------------

        public void NewProject()
        {
            // An empty path marks the project as never saved; CompileGlossary,
            // OutputGlossaryFilePath and GetDefaultOutputFiles test or use it.
            m_strFilePath = "";

            // Looks up the empty name, which normally matches no generator and so clears the
            // current data source before the reset below.
            DataSourceType = "";
            m_tfsTermFieldSelection = new TermFieldsSelectionLogic();

            // With no current generator left, this resets the configuration of each registered
            // generator that does not compare equal to null.
            ResetNonCurrentDataSourceConfigurations();
            CreateNewGlossaryProperties();

            // Cleared before the default snapshot is taken, so a new project counts as unchanged
            // only while it matches that default.
            m_savedProjectXMLData = string.Empty;
            // Must follow CreateNewGlossaryProperties, because the snapshot includes the
            // properties just filled in from the user settings.
            InitDefaultProjectXMLData();
        }


        /// <summary>
        /// Scans every *.dll in the executable's directory with reflection, creates each enabled
        /// generator once and registers it under both its identifier and its display name.
        /// </summary>
        private void EnumerateDataSources()
        {
            m_slGeneratorByDisplayName = new SortedList<string, IGlossaryTermsGenerator>();
            m_slGeneratorByIdentifier = new SortedList<string, IGlossaryTermsGenerator>();

            string strExecPath = Application.ExecutablePath;
            string strCurDir = Path.GetDirectoryName(strExecPath);

            DirectoryInfo diCurDir = new DirectoryInfo(strCurDir);
            // Only the executable's own folder is searched, not subfolders.
            FileInfo[] afiAssemblies = diCurDir.GetFiles("*.dll");
            foreach (FileInfo fiAssemblyFile in afiAssemblies)
            {
                try
                {
                    // A file that is not a loadable assembly, or whose types cannot be listed,
                    // throws here and is skipped by the outer catch.
                    Assembly asmAssembly = Assembly.LoadFrom(fiAssemblyFile.FullName);

                    foreach (Type tType in asmAssembly.GetTypes())
                    {
                        if (tType.IsAbstract)
                        {
                            continue;
                        }

                        Type[] atInterfaceTypes = tType.GetInterfaces();
                        foreach (Type tInterfaceType in atInterfaceTypes)
                        {
                            string strInterfaceName = tInterfaceType.ToString();
                            // Interfaces are matched by full type name text rather than by type
                            // identity.
                            if (strInterfaceName == "GlossaryGeneration.IGlossaryTermsGenerator")
                            {
                                try
                                {
                                    // this class CAN implement IGlossaryTermsGenerator
                                    IGlossaryTermsGenerator gtgGenerator = Activator.CreateInstance(tType) as IGlossaryTermsGenerator;
                                    // Set before IsEnabled, since a generator may decide whether
                                    // it is enabled from the operation mode.
                                    gtgGenerator.OperationMode = m_omOperationMode;
                                    
                                    if (gtgGenerator.IsEnabled() == false)
                                    {
                                        // This continue moves on to the next interface of the same
                                        // type, not to the next type.
                                        continue; // class instance not enabled
                                    }

                                    string strDisplayName = gtgGenerator.SourceDisplayName;
                                    string strIdentifier = gtgGenerator.SourceIdentifier;

                                    // SortedList.Add throws on a key that is already present; the
                                    // inner catch swallows that too, so a generator whose display
                                    // name is already taken is not added.
                                    m_slGeneratorByDisplayName.Add(strDisplayName, gtgGenerator);
                                    m_slGeneratorByIdentifier.Add(strIdentifier, gtgGenerator);
                                }
                                catch (Exception) // exceptions that occur within constructors
                                {
                                }
                            }
                        }
                    }
                }
                catch (Exception) // cannot obtain assembly - not assembly?...
                {
                }
            }
        }


        /// <summary>
        /// Compares by reference and by Equals, so only generators that differ from the current one
        /// in both senses are reset; with no current generator, the reset reaches each generator
        /// that does not compare equal to null.
        /// </summary>
        private void ResetNonCurrentDataSourceConfigurations()
        {
            foreach (var keyvalue in m_slGeneratorByIdentifier)
            {
                IGlossaryTermsGenerator gtgGenerator = keyvalue.Value;
                if (gtgGenerator != m_gtgDataGenerator &&
                    gtgGenerator.Equals(m_gtgDataGenerator) == false)
                {
                    gtgGenerator.ResetConfiguration();
                }
            }
        }


        /// <summary>
        /// Builds the open-dialog filter and the extension-to-initializer map; the project type
        /// comes first, then one pair per data-file type of each generator that supports unique
        /// files.
        /// </summary>
        private void InitFileInitializers()
        {
            // The filter starts as "Glossary Projects (*.gpr)|*.gpr" and grows by "|description
            // (*ext)|*ext" for each data-file type.
            m_strOpenFileFilter = s_strProjectFilesDescription + " (*" + s_strProjectExtension.ToLowerInvariant() + ")|*" + s_strProjectExtension.ToLowerInvariant();

            foreach (var keyvalue in m_slGeneratorByIdentifier)
            {
                IGlossaryTermsGenerator gtgGenerator = keyvalue.Value;
                IUniqueFileInitialization ufiInitialization = gtgGenerator as IUniqueFileInitialization;
                if (ufiInitialization == null)
                {
                    continue; // doesn't support unique files
                }

                int lFilesCount = ufiInitialization.FileTypesCount;
                for (int lFile = 0; lFile < lFilesCount; lFile++)
                {
                    string strExtension = ufiInitialization.GetFilesTypeExtension(lFile);
                    // Keys are lowercased so lookups are case-insensitive, and they must carry a
                    // leading dot to match Path.GetExtension in OpenGlossaryFile.
                    strExtension = strExtension.ToLowerInvariant();

                    // Two generators declaring the same extension make Add throw here, and nothing
                    // in this method catches it, so construction fails.
                    m_slFileInitializers.Add(strExtension, ufiInitialization);

                    string strDescription = ufiInitialization.GetFilesTypeDescription(lFile);

                    m_strOpenFileFilter += "|" + strDescription + " (*" + strExtension + ")" + "|*" + strExtension;
                }
            }
        }


        /// <summary>
        /// Lets generators that own external resources release them; an exception from one is
        /// swallowed so the others are still released.
        /// </summary>
        public void DisposeDataSources()
        {
            foreach (var keyvalue in m_slGeneratorByIdentifier)
            {
                try
                {
                    IGlossaryTermsGenerator gtgGenerator = keyvalue.Value;
                    IReleaseConnectorResources cstmDispose = gtgGenerator as IReleaseConnectorResources;
                    if (cstmDispose != null)
                    {
                        cstmDispose.Release();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion


        #region Properties

        ///--------------
        /// Properties
        ///--------------

        public string[] GetGlossaryDisplayNames()
        {
            // Names come out in the sorted key order of the display-name list.
            string[] astrSources = new string[m_slGeneratorByDisplayName.Count];
            int lIndex = 0;
            foreach (var keyvalue in m_slGeneratorByDisplayName)
            {
                astrSources[lIndex] = keyvalue.Key;
                lIndex++;
            }

            return astrSources;
        }

        /// <summary>
        /// Looks the name up first as an identifier, then as a display name; a name found in
        /// neither returns null, which leaves the project without a data source.
        /// </summary>
        private IGlossaryTermsGenerator GetGeneratorBySourceName(string strSourceName)
        {
            IGlossaryTermsGenerator gtgDataSource = null;
            bool bSuccess = m_slGeneratorByIdentifier.TryGetValue(strSourceName, out gtgDataSource);
            if (bSuccess == false)
            {
                bSuccess = m_slGeneratorByDisplayName.TryGetValue(strSourceName, out gtgDataSource);
            }

            return gtgDataSource;
        }

        /// <summary>
        /// Write-only: it maps an identifier or display name to a generator through
        /// GetGeneratorBySourceName and does not reset other generators itself.
        /// </summary>
        public string DataSourceType
        {
            set
            {
                m_gtgDataGenerator = GetGeneratorBySourceName(value);
            }
        }

        /// <summary>
        /// A missing property reads as an empty string, so every string accessor below returns ""
        /// rather than null for an absent key.
        /// </summary>
        private string GetGlossaryPropertyValueByName(string strName)
        {
            string strValue;
            bool bSuccess = m_slGlossProperties.TryGetValue(strName, out strValue);
            if (bSuccess == false)
            {
                strValue = "";
            }
            return strValue;
        }

        private void SetGlossaryPropertyValue(string strName, string strValue)
        {
            // The indexer adds a missing key or overwrites an existing one.
            m_slGlossProperties[strName] = strValue;
        }

        public string GlossaryTitle
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sTitle);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sTitle, value);
            }
        }

        public string Description
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sDescription);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sDescription, value);
            }
        }

        public string AuthorName
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sAuthorName);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sAuthorName, value);
            }
        }

        public string AuthorEmail
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sAuthorEmail);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sAuthorEmail, value);
            }
        }

        public string CopyrightMessage
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sCopyright);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sCopyright, value);
            }
        }

        public string SourceLanguage
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sSourceLanguage);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sSourceLanguage, value);
            }
        }

        public string TargetLanguage
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sTargetLanguage);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sTargetLanguage, value);
            }
        }

        public string IconPath
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sIcon);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sIcon, value);
            }
        }

        /// <summary>
        /// The two charset properties are private because CalculateNonEditableGlossaryProperties
        /// derives them from the languages.
        /// </summary>
        private string SourceCharset
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sSourceCharset);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sSourceCharset, value);
            }
        }

        private string TargetCharset
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sTargetCharset);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sTargetCharset, value);
            }
        }

        /// <summary>
        /// Holds the glossary type bit flags as text; the two boolean flags below read and rewrite
        /// this one string through CGlossaryTypeFlags.
        /// </summary>
        private string GlossaryTypeFlags
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sGlossaryType);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sGlossaryType, value);
            }
        }

        public bool UseUTF8Encoding
        {
            get
            {
                return CGlossaryTypeFlags.IsFlagSet(GlossaryTypeFlags, m_gtfTypeFlags.m_ul_UTF8);
            }

            set
            {
                // Changes only the UTF-8 bit and stores the rebuilt flag text.
                GlossaryTypeFlags = CGlossaryTypeFlags.SetFlag(GlossaryTypeFlags, m_gtfTypeFlags.m_ul_UTF8, value);
            }
        }

        public bool SupportSpellingAlternatives
        {
            get
            {
                // The flag is stored in inverted form: spelling alternatives are supported while
                // the no-corrections bit is clear, so setting true clears that bit.
                return ! CGlossaryTypeFlags.IsFlagSet(GlossaryTypeFlags, m_gtfTypeFlags.m_ul_NoCorrections);
            }
            set
            {
                GlossaryTypeFlags = CGlossaryTypeFlags.SetFlag(GlossaryTypeFlags, m_gtfTypeFlags.m_ul_NoCorrections, ! value);
            }
        }


        /// <summary>
        /// Accepts "yes" or "true" in any letter case, or exactly "1"; anything else, including an
        /// empty or missing value, is false.
        /// </summary>
        private bool BooleanFromString(string strLogic)
        {
            StringComparison ignoreCase = StringComparison.InvariantCultureIgnoreCase;
            return strLogic.Equals("Yes", ignoreCase) || strLogic.Equals("True", ignoreCase) || (strLogic == "1");
        }


        public bool BrowseEnable
        {
            get
            {
                string strValue = GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sBrowseEnabled);
                return BooleanFromString(strValue);
            }

            set
            {
                // Written as "Yes" or "No", which BooleanFromString reads back.
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sBrowseEnabled, value ? "Yes" : "No");
            }
        }

        public bool CaseSensitive
        {
            get
            {
                string strValue = GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sCaseSensitive);
                return BooleanFromString(strValue);
            }

            set
            {
                // Written as "1" or "0", unlike BrowseEnable, but the same parser reads both
                // forms.
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sCaseSensitive, value ? "1" : "0");
            }
        }

        public int SubstringMatchLength
        {
            get
            {
                string strValue = GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sSubstringMatchLength);
                // An empty value means no substring matching and yields NO_SUBSTR, which is 0.
                if (strValue == "")
                {
                    return NO_SUBSTR;
                }

                // Non-numeric text loaded from a project file makes int.Parse throw here.
                return int.Parse(strValue);
            }

            set
            {
                // Only positive lengths are stored; zero or a negative value is written as empty,
                // so setting 3 reads back 3, while setting -2 reads back 0.
                string strLength = (value > 0) ? value.ToString() : "";
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sSubstringMatchLength, strLength);
            }
        }

        public string GlossaryManual
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sGlossaryManual);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sGlossaryManual, value);
            }
        }

        public string MinimalClientVersion
        {
            get
            {
                return GetGlossaryPropertyValueByName(m_gpnXMLNames.m_sMinClientVersion);
            }

            set
            {
                SetGlossaryPropertyValue(m_gpnXMLNames.m_sMinClientVersion, value);
            }
        }


        /// <summary>
        /// Replaces the property table with the reader's names and values, read by index from 0
        /// until the name is null or empty; a repeated name makes Add throw.
        /// </summary>
        private void ImportPropertiesFromReader(IGlossarySource pReader)
        {
            m_slGlossProperties = new SortedList<string, string>();
            int lIndex = 0;

            while (true)
            {
                string strName = pReader.get_GlossaryPropertyName(lIndex);
                if (strName == null)
                {
                    break;
                }

                if (strName.Length == 0)
                {
                    // An empty name ends the import the same way a null name does.
                    return;
                }

                string strValue = pReader.get_GlossaryPropertyValue(lIndex);

                m_slGlossProperties.Add(strName, strValue);
                lIndex++;
            }
        }

        public bool CreateNewGlossaryProperties()
        {
            NewGlossaryClass pReader = new NewGlossaryClass();
            if (pReader == null)
            {
                return false;
            }

            ImportPropertiesFromReader(pReader);

            GlossaryTitle = DefaultGlossaryTitle;

            AuthorName = m_usUserSettings.AuthorName;
            AuthorEmail = m_usUserSettings.AuthorEmail;
            CopyrightMessage = m_usUserSettings.CopyrightMessage;
            return true;
        }

        #endregion


        #region Save/Load Data

        ///--------------
        /// Save/Load Data
        ///--------------

        private void WriteSortedListXML(XmlWriter xwWriter, string strName, SortedList<string, string> slList)
        {
            xwWriter.WriteStartElement(s_strBabNamespace, strName, s_strBabNamespace);

            foreach (var keyvalue in slList)
            {
                string strXMLName = keyvalue.Key;
                string strValue = keyvalue.Value;

                if (strXMLName.StartsWith("bab:", StringComparison.InvariantCultureIgnoreCase))
                {
                    strXMLName = strXMLName.Remove(0, 4); // remove "bab:"
                }

                xwWriter.WriteStartElement(s_strBabNamespace, strXMLName, s_strBabNamespace);
                xwWriter.WriteString(strValue);
                xwWriter.WriteEndElement();
            }

            xwWriter.WriteEndElement();
        }


        /// <summary>
        /// Builds the whole project as XML: a root GlossaryProject element holding the
        /// GlossaryProperties element, and, only when a generator is selected, a
        /// GlossaryTermsGeneration element containing a TermsGenerationMethod element.
        /// </summary>
        private void ProjectToXML(out XmlDocument doc)
        {
            doc = new XmlDocument();

            XmlDeclaration xmlDeclaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmlDeclaration);

            XmlElement projectNode = doc.CreateElement(s_strBabNamespace, s_strProjectXMLName, s_strNamespaceURI);
            doc.AppendChild(projectNode);

            // Properties are written before the element is attached; they reach the document
            // through the node's owner.
            XmlElement propertiesNode = doc.CreateElement(s_strBabNamespace, s_strGlossaryPropertiesName, s_strNamespaceURI);
            WriteGlossaryProperties(propertiesNode);
            projectNode.AppendChild(propertiesNode);

            if (m_gtgDataGenerator != null)
            {
                XmlElement generationNode = doc.CreateElement(s_strBabNamespace, s_strGlossaryTermsGenerationName, s_strNamespaceURI);

                XmlElement methodNode = doc.CreateElement(s_strBabNamespace, s_strTermsGenerationMethodName, s_strNamespaceURI);
                generationNode.AppendChild(methodNode);

                XmlElement dataSourceNode = doc.CreateElement(s_strBabNamespace, s_strDataSourceName, s_strNamespaceURI);
                XmlAttribute dataSourceAttr = doc.CreateAttribute(s_strBabNamespace, s_strTypeName, s_strNamespaceURI);
                // The generator is saved by identifier, the first key GetGeneratorBySourceName
                // tries when the file is read back.
                dataSourceAttr.Value = m_gtgDataGenerator.SourceIdentifier;
                dataSourceNode.Attributes.Append(dataSourceAttr);
                // The generator writes its own configuration inside the DataSource element, and
                // ReadConfigurationFromXML reads it back from that same element.
                m_gtgDataGenerator.WriteConfigurationToXML(dataSourceNode);
                methodNode.AppendChild(dataSourceNode);

                // Field selection is saved only for generators that read fixed fields, matching
                // where ReadTermsGenerationSection looks for it.
                if (DataSourceSupportsFixedFields())
                {
                    XmlElement termFieldsSelectionNode = doc.CreateElement(s_strBabNamespace, s_strFixedFieldSelectionName, s_strNamespaceURI);

                    m_tfsTermFieldSelection.WriteToXML(doc, termFieldsSelectionNode);
                    methodNode.AppendChild(termFieldsSelectionNode);
                }

                projectNode.AppendChild(generationNode);
            }
        }


        /// <summary>
        /// Serializes the project and saves it to the given path; on success the written text
        /// becomes the saved snapshot that IsNeedToSave compares against.
        /// </summary>
        public bool WriteProjectFile(string strFilePath)
        {
            XmlDocument doc = null;
            ProjectToXML(out doc);
            // Cleared before saving, so if Save throws, no snapshot remains and the project still
            // reports unsaved changes.
            m_savedProjectXMLData = string.Empty;

            if(doc == null)
                return false;

            // Write XML to document
            doc.Save(strFilePath);
            m_savedProjectXMLData = doc.OuterXml;

            return true;
        }

        /// <summary>
        /// Compares the freshly built XML with the default snapshot and with the last saved or
        /// loaded snapshot. If building throws, it answers true, so the changes are offered for
        /// saving.
        /// </summary>
        public bool IsNeedToSave()
        {
            try
            {
                XmlDocument doc = null;
                ProjectToXML(out doc);
                // Both checks compare full XML text, so any change in properties, generator
                // configuration or field selection counts as a change.
                if (m_defaultProjectXMLData == doc.OuterXml)
                {
                    // New project is not created but nothing is changed
                    return false;
                }

                if (m_savedProjectXMLData == doc.OuterXml)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                // do nothing
            }
            return true;
        }

        /// <summary>
        /// Records the XML of a project just reset by NewProject; IsNeedToSave treats a project
        /// equal to it as not needing a save.
        /// </summary>
        private void InitDefaultProjectXMLData()
        {
            XmlDocument doc = null;
            ProjectToXML(out doc);
            m_defaultProjectXMLData = doc.OuterXml;
        }

        /// <summary>
        /// Keys are the local XML names without the prefix, such as "Title", as the accessors use
        /// them. Properties the names table marks as XML keep their inner markup, others keep plain
        /// text. A repeated element name makes Add throw.
        /// </summary>
        private void ReadGlossaryProperties(XmlNode node, SortedList<string, string> slGlossProperties)
        {
            XmlNodeList children = node.ChildNodes;
            foreach (XmlNode child in children)
            {
                string strName = child.LocalName;

                string strValue;
                // Properties flagged as XML keep their markup, and WriteGlossaryProperties writes
                // them back through InnerXml, so the markup survives a save and reload.
                bool bRawXML = m_gpnXMLNames.IsXMLGlossaryProperty(strName);
                if (bRawXML)
                {
                    strValue = child.InnerXml;
                }
                else
                {
                    strValue = child.InnerText;
                }

                slGlossProperties.Add(strName, strValue);
            }
        }


        /// <summary>
        /// Writes one child element per property with a non-empty value, stripping a leading "bab:"
        /// from the key so the element gets the prefix only once.
        /// </summary>
        private void WriteGlossaryProperties(XmlNode node)
        {
            XmlDocument xmlOwner = node.OwnerDocument;

            foreach (var keyvalue in m_slGlossProperties)
            {
                string strName = keyvalue.Key;
                string strValue = keyvalue.Value;

                // Skipped properties are absent after a reload, but their accessors still read ""
                // because a missing key yields an empty string.
                if (string.IsNullOrEmpty(strValue) == false)
                {
                    // only allow writing if property is not empty
                    bool bRawXML = m_gpnXMLNames.IsXMLGlossaryProperty(strName);

                    if (strName.StartsWith("bab:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        strName = strName.Remove(0, 4); // remove "bab:"
                    }

                    XmlElement xmlElement = xmlOwner.CreateElement(s_strBabNamespace, strName, s_strNamespaceURI);
                    if (bRawXML)
                    {
                        xmlElement.InnerXml = strValue;
                    }
                    else
                    {
                        xmlElement.InnerText = strValue;
                    }
                    node.AppendChild(xmlElement);
                }
            }
        }


        /// <summary>
        /// Reads the first DataSource found: it selects that generator, lets it load its
        /// configuration and fills the field selection; the ref flag also tells the caller that a
        /// source was present.
        /// </summary>
        private void ReadTermsGenerationSection(XmlNode xnTermsGenNode,
                                                ref bool bFoundDataSource, ref TermFieldsSelectionLogic tfslLogic)
        {
            foreach (XmlNode child in xnTermsGenNode)
            {
                // Checked only between method elements, so once a DataSource is found, later
                // method elements and later sections are ignored, but a FixedFieldsSelection in
                // the same method element is still read.
                if (bFoundDataSource)
                {
                    return;
                }

                // Elements are matched by qualified name, so they must carry the "bab" prefix;
                // another prefix bound to the same namespace would not be recognized.
                if (child.Name == s_strTermsGenerationMethodFullName)
                {
                    foreach (XmlNode nodeMethod in child)
                    {
                        // Generators
                        if (nodeMethod.Name == s_strDataSourceFullName)
                        {
                            XmlAttributeCollection xacAttributes = nodeMethod.Attributes;
                            // A DataSource without a type attribute leaves the type empty, which
                            // normally selects no generator.
                            string strSourceType = "";
                            foreach (XmlAttribute xaAttribute in xacAttributes)
                            {
                                if (xaAttribute.Name == s_strTypeFullName)
                                {
                                    strSourceType = xaAttribute.Value;
                                }
                            }

                            // Set even when the type names no registered generator, so the caller
                            // does not clear the source again, and the configuration is then not
                            // read.
                            bFoundDataSource = true;
                            DataSourceType = strSourceType;

                            if (m_gtgDataGenerator != null)
                            {
                                m_gtgDataGenerator.ReadConfigurationFromXML(nodeMethod);
                            }
                        }

                        // Always same handler
                        if (nodeMethod.Name == s_strFixedFieldSelectionFullName)
                        {
                            tfslLogic.ReadFromXML(nodeMethod);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Chooses by lowercased extension: a registered data-file extension starts a project from
        /// that file, and any other extension, the project extension included, is parsed as project
        /// XML.
        /// </summary>
        public bool OpenGlossaryFile(string strFilePath)
        {
            string strExtension = Path.GetExtension(strFilePath).ToLowerInvariant();

            IUniqueFileInitialization ufiInitialization = null;
            bool bCustomSource = m_slFileInitializers.TryGetValue(strExtension, out ufiInitialization);

            // Cleared for both paths; ReadProjectFile sets a new snapshot on success, while a
            // project started from a data file keeps none and so offers to save.
            m_savedProjectXMLData = string.Empty;
            
            if (bCustomSource)
            {
                return InitByDataSourceFile(ufiInitialization, strFilePath);
            }
            else
            {
                return ReadProjectFile(strFilePath);
            }
        }

        private bool InitByDataSourceFile(IUniqueFileInitialization ufiInitialization, string strFilePath)
        {
            // The project path takes the data file's name with the project extension, for example
            // "D:\work\words.txt" becomes "D:\work\words.gpr".
            string strProjectFilePath = Path.ChangeExtension(strFilePath, s_strProjectExtension);

            if (File.Exists(strProjectFilePath))
            {
                // Thrown before anything changes, so the current project stays intact.
                throw new Exception("File " + strProjectFilePath + " already exists. Open it instead.");
            }

            // The source file is handed over before its properties are queried, since the
            // integrity value and the indexed properties come from it.
            ufiInitialization.SourceFile = strFilePath;

            EGlossaryPropertiesIntegrity egpProps = ufiInitialization.GlossaryPropertiesIntegrity;
            // The defaults are loaded first, so nothing of an earlier project stays; with partial
            // or complete properties, the source's values are laid on top of them.
            if ((egpProps == EGlossaryPropertiesIntegrity.NoGlossaryProperties) ||
                (egpProps == EGlossaryPropertiesIntegrity.SomeGlossaryProperties) ||
                (egpProps == EGlossaryPropertiesIntegrity.CompleteGlossaryProperties))
            {
                bool bResult = CreateNewGlossaryProperties();
                if (bResult == false)
                {
                    return false;
                }
            }

            // Properties are read by index from 0 until null; entries with an empty name or value
            // are skipped so they do not blank the defaults.
            if ((egpProps == EGlossaryPropertiesIntegrity.SomeGlossaryProperties) ||
                (egpProps == EGlossaryPropertiesIntegrity.CompleteGlossaryProperties))
            {
                int lIndex = 0;
                while (true)
                {
                    CGlossaryProperty glpProperty = ufiInitialization.GetGlossaryProperty(lIndex);

                    if (glpProperty == null)
                    {
                        break;
                    }

                    if(string.IsNullOrEmpty(glpProperty.Name) == false && string.IsNullOrEmpty(glpProperty.Value) == false)
                        m_slGlossProperties[glpProperty.Name] = glpProperty.Value;

                    lIndex++;
                }
            }

            // The initializer came from the map built out of registered generators, so it is also
            // a generator, and its identifier selects it as the data source.
            IGlossaryTermsGenerator gtDataSource = ufiInitialization as IGlossaryTermsGenerator;
            DataSourceType = gtDataSource.SourceIdentifier;

            // Records the project path derived above although nothing has been written yet, which
            // gives save and build a location next to the data file.
            m_strFilePath = strProjectFilePath;

            // A fresh field selection, because the previous project's fields do not belong to this
            // source.
            m_tfsTermFieldSelection = new TermFieldsSelectionLogic();

            ResetNonCurrentDataSourceConfigurations();
            return true;
        }


        /// <summary>
        /// Parses the file and checks the root element; properties and field selection are gathered
        /// into locals and only replace the current ones after the whole document has been walked.
        /// </summary>
        private bool ReadProjectFile(string strFilePath)
        {
            XmlReader reader = XmlReader.Create(strFilePath);
            XmlDocument doc = new XmlDocument();

            try
            {
                // Malformed XML throws from Load, after which the finally block still closes the
                // reader.
                doc.Load(reader);
            }
            finally
            {
                reader.Close(); // also when the file is no well-formed XML, so it is not kept open
            }

            XmlElement docEl = doc.DocumentElement;
            // A wrong root returns false before any project state is touched.
            if (docEl.Name != s_strProjectXMLFullName)
            {
                return false;
            }

            XmlNodeList childNodes = docEl.ChildNodes;
            SortedList<string, string> slGlossProperties = new SortedList<string, string>();
            TermFieldsSelectionLogic tfslLogic = new TermFieldsSelectionLogic();

            bool bFoundDataSource = false;

            foreach (XmlNode child in childNodes)
            {
                if (child.Name == s_strGlossaryPropertiesFullName)
                {
                    ReadGlossaryProperties(child, slGlossProperties);
                }

                if (child.Name == s_strGlossaryTermsGenerationFullName)
                {
                    ReadTermsGenerationSection(child, ref bFoundDataSource, ref tfslLogic);
                }
            }

            // A file without a DataSource element leaves the project with no generator selected.
            if (bFoundDataSource == false)
            {
                DataSourceType = "";
            }



            m_slGlossProperties = slGlossProperties;
            m_tfsTermFieldSelection = tfslLogic;
            m_strFilePath = strFilePath;

            ResetNonCurrentDataSourceConfigurations();

            // The snapshot is the loaded document's text, so IsNeedToSave reports no change only
            // while the rebuilt XML is identical to it.
            m_savedProjectXMLData = doc.OuterXml;

            return true;
        }


        /// <summary>
        /// Copies only identification properties from the current data source into the property
        /// table and reports whether any was found; unlike InitByDataSourceFile, it also copies
        /// empty values.
        /// </summary>
        public bool ImportGlossaryIdentificationFromDataSourceIfFound()
        {
            if (m_gtgDataGenerator == null)
            {
                return false;
            }

            IUniqueFileInitialization ufiInit = m_gtgDataGenerator as IUniqueFileInitialization;
            if (ufiInit == null)
            {
                return false;
            }

            EGlossaryPropertiesIntegrity egpProperties = ufiInit.GlossaryPropertiesIntegrity;
            if (egpProperties == EGlossaryPropertiesIntegrity.NoGlossaryProperties)
            {
                return false;
            }

            bool bFound = false;
            int lIndex = 0;
            while (true)
            {
                CGlossaryProperty cgpKeyValue = ufiInit.GetGlossaryProperty(lIndex);
                if (cgpKeyValue == null)
                {
                    break;
                }

                if (m_gpnXMLNames.IsGlossaryIdentificationPropertyName(cgpKeyValue.Name))
                {
                    m_slGlossProperties[cgpKeyValue.Name] = cgpKeyValue.Value;
                    bFound = true;
                }

                lIndex++;
            }

            return bFound;
        }


        /// <summary>
        /// Writes the real glossary file: no delay, no term limit and no term filter; the writer's
        /// parameter 0 is set to the target path.
        /// </summary>
        public bool BuildCompressedGlossary(string strTargetFilePath, BackgroundWorker bw, CompressedGlossaryWriter.IGlossaryLog pLog)
        {
            IGlossaryWriter pWriter = new BGL_WriterClass();
            pWriter.set_InitialParameter(0, strTargetFilePath);

            return CompileGlossary(pWriter, bw, pLog, 0, -1, "");
        }


        public bool PreviewGlossary(BackgroundWorker bw, CompressedGlossaryWriter.IGlossaryLog pLog)
        {
            // A preview of all terms, with a pause of 1000 ms after each written term.
            IGlossaryWriter pWriter = new ClientResultPreview.ClientResultPreviewClass();

            return CompileGlossary(pWriter, bw, pLog, 1000, -1, "");
        }

        public bool PreviewFirstEntry(CompressedGlossaryWriter.IGlossaryLog pLog)
        {
            // No background worker and a limit of one term, so it runs synchronously and stops
            // after the first compiled entry.
            IGlossaryWriter pWriter = new ClientResultPreview.ClientResultPreviewClass();

            return CompileGlossary(pWriter, null, pLog, 0, 1, "");
        }

        public bool PreviewSpecificTerm(string strTerm, BackgroundWorker bw, CompressedGlossaryWriter.IGlossaryLog pLog)
        {
            IGlossaryWriter pWriter = new ClientResultPreview.ClientResultPreviewClass();

            // No limit and no delay, but only terms whose title equals the given text exactly,
            // case included, are written.
            return CompileGlossary(pWriter, bw, pLog, 0, -1, strTerm);
        }


        /// <summary>
        /// Wraps a source term so it can be handed to a glossary writer; each member forwards to
        /// the wrapped term.
        /// </summary>
        private class GlossaryWriterTerm : CompressedGlossaryWriter.IGlossaryTerm
        {
            private NewGlossarySource.IGlossaryTerm m_pngtTerm;

            public GlossaryWriterTerm(NewGlossarySource.IGlossaryTerm pngtTerm)
            {
                m_pngtTerm = pngtTerm;
            }

            public string definition
            {
                get
                {
                    return m_pngtTerm.definition;
                }
                
            }

            public string get_AlternateForm(int lIndex)
            {
                return m_pngtTerm.get_AlternateForm(lIndex);
            }

            public string get_TermPropertyName(int lIndex)
            {
                return m_pngtTerm.get_TermPropertyName(lIndex);
            }

            public string get_TermPropertyValue(int lIndex)
            {
                return m_pngtTerm.get_TermPropertyValue(lIndex);
            }

            public string title
            {
                get
                {
                    return m_pngtTerm.title;
                }
            }

        }


        /// <summary>
        /// Pulls terms from the generator until it returns null, the limit is reached or
        /// cancellation is requested; it returns false only on cancellation.
        /// </summary>
        private bool CompileStandardTerms(IGlossaryTermsGenerator gtgGenerator, IGlossaryWriter pWriter,
                                            BackgroundWorker bw, // for cancellation and progress change (NULL for no work guys)
                                            int iSleepTimeMS, // for smooth results
                                            int iMaxNumTerms, string strSpecificTerm,
                                            ref int iNumTermsCompiled)
        {
            int iOldPercentage = -1;

            // the count is not cleared here: it comes cleared from upper code, or holds the count of fixed field compilation
            
            while (true)
            {
                // The limit is checked before fetching, so a count already at the limit ends the
                // loop without consuming a term; a negative limit means none.
                if (iMaxNumTerms >= 0)
                {
                    if (iNumTermsCompiled >= iMaxNumTerms)
                    {
                        break;
                    }
                }

                if (bw != null)
                {
                    if (bw.CancellationPending == true)
                    {
                        return false;
                    }
                }

                NewGlossarySource.IGlossaryTerm ngtTerm = gtgGenerator.NextTerm;
                if (ngtTerm == null)
                {
                    break;
                }

                if (bw != null)
                {
                    // Progress is reported only when the percentage changes, keeping the number of
                    // ReportProgress calls small.
                    int iPercent = gtgGenerator.ProgressPercentage;
                    if (iPercent != iOldPercentage)
                    {
                        bw.ReportProgress(iPercent);
                        iOldPercentage = iPercent;
                    }
                }


                // Terms filtered out here are not counted, so a term limit applies to matching
                // terms only.
                if (strSpecificTerm.Length > 0)
                {
                    if (ngtTerm.title != strSpecificTerm)
                    {
                        continue;
                    }
                }


                // A source term that already implements the writer's interface is passed on
                // directly; otherwise it is wrapped.
                CompressedGlossaryWriter.IGlossaryTerm pAdapterTerm = ngtTerm as CompressedGlossaryWriter.IGlossaryTerm;
                if (pAdapterTerm == null)
                {
                    // if not implemented as the writer's term interface (preferred when possible) perform simple adaption on the fly
                    pAdapterTerm = new GlossaryWriterTerm(ngtTerm);
                }

                pWriter.WriteTerm(pAdapterTerm);
                iNumTermsCompiled++; // terms compiled (if any?)

                if (iSleepTimeMS > 0)
                {
                    Thread.Sleep(iSleepTimeMS);
                }
            }

            return true;
        }


        /// <summary>
        /// Turns each row of a fixed-fields reader into a term using the project's field selection;
        /// a generator that does not read fixed fields contributes nothing and counts as success.
        /// </summary>
        private bool CompileFixedFieldRows(IGlossaryTermsGenerator gtgGenerator, IGlossaryWriter pWriter,
                                            BackgroundWorker bw, // for cancellation and progress change (NULL for no work guys)
                                            int iSleepTimeMS, // for smooth results
                                            int iMaxNumTerms, string strSpecificTerm,
                                            ref int iNumTermsCompiled)
        {
            IFixedFieldsReader ffrReader = gtgGenerator as IFixedFieldsReader;
            if (ffrReader == null)
            {
                return true;
            }

            TermFieldsSelectionLogic tfsSelection = m_tfsTermFieldSelection;
            // The selection must be prepared from the reader before CreateTerm is called on any
            // row.
            tfsSelection.PrepareForTermsExtraction(ffrReader);

            // the count is not cleared here: it comes cleared from upper code

            int iOldPercentage = -1;

            while (ffrReader.NextRow())
            {
                // NextRow has already advanced when the limit is hit, and because the count
                // carries over from the standard terms, a limit of 1 filled there ends this loop
                // on its first row.
                if (iMaxNumTerms >= 0)
                {
                    if (iNumTermsCompiled >= iMaxNumTerms)
                    {
                        break;
                    }
                }

                if (bw != null)
                {
                    if (bw.CancellationPending == true)
                    {
                        return false;
                    }

                    int iPercent = gtgGenerator.ProgressPercentage;
                    if (iPercent != iOldPercentage)
                    {
                        bw.ReportProgress(iPercent);
                        iOldPercentage = iPercent;
                    }
                }

                CompressedGlossaryWriter.IGlossaryTerm ngtTerm = tfsSelection.CreateTerm(ffrReader);

                if (strSpecificTerm.Length > 0)
                {
                    if (ngtTerm.title != strSpecificTerm)
                    {
                        continue;
                    }
                }

                pWriter.WriteTerm(ngtTerm);
                iNumTermsCompiled++; // terms compiled (if any?)

                if (iSleepTimeMS > 0)
                {
                    Thread.Sleep(iSleepTimeMS);
                }
            }

            return true;
        }


        /// <summary>
        /// Runs standard terms first and fixed-field rows second with one shared counter, so a
        /// limit spans both; cancellation in the first phase skips the second.
        /// </summary>
        private bool CompileAllTerms(IGlossaryTermsGenerator gtgGenerator, IGlossaryWriter pWriter,
                                     BackgroundWorker bw, // for cancellation and progress change (NULL for no work guys)
                                     CompressedGlossaryWriter.IGlossaryLog pLog,
                                     int iSleepTimeMS, // for smooth results
                                     int iMaxNumTerms, string strSpecificTerm)
        {
            int iNumTermsCompiled = 0;
            bool bResult;

            try
            {
                bResult = CompileStandardTerms(m_gtgDataGenerator, pWriter, bw, iSleepTimeMS, iMaxNumTerms, strSpecificTerm, ref iNumTermsCompiled);
                if(bResult == false)
                {
                    return false;
                }

                bResult = CompileFixedFieldRows(m_gtgDataGenerator, pWriter, bw, iSleepTimeMS, iMaxNumTerms, strSpecificTerm, ref iNumTermsCompiled);
            }
            catch (Exception exKnownException)
            {
                // On any failure the number of terms written so far is logged before the exception
                // is passed on.
                pLog.AddInformation("Compiled " + iNumTermsCompiled.ToString() + " terms.");

                throw exKnownException;
            }

            return bResult;
        }


        /// <summary>
        /// Passes every property to the writer, empty values included, unlike the project file,
        /// which skips them.
        /// </summary>
        private void SetGlossaryProperties(IGlossaryWriter pWriter)
        {
            foreach (var keyvalue in m_slGlossProperties)
            {
                string strKey = keyvalue.Key;
                string strValue = keyvalue.Value;

                pWriter.set_GlossaryProperty(strKey, strValue);
            }
            // Must come after the loop, once all real properties have been passed.
            pWriter.set_GlossaryProperty("", ""); // sign end of glossary properties
        }


        /// <summary>
        /// Requires a selected generator, whose members are used from the first line. It sets the
        /// root directory and the logs, writes the properties, restarts the terms and compiles
        /// them, declaring the end of terms only when compilation was not cancelled.
        /// </summary>
        private bool CompileGlossary(IGlossaryWriter pWriter,
            BackgroundWorker bw, // for cancellation and progress change (NULL for no work guys)
            CompressedGlossaryWriter.IGlossaryLog pLog,
            int iSleepTimeMS, // for smooth results
            int iMaxNumTerms, string strSpecificTerm)
        {
            string strRootDirectory = m_gtgDataGenerator.RootDirectory;
            // The generator's own root wins; otherwise the project file's folder is used.
            if (strRootDirectory == "" && m_strFilePath != "") // not determined
            {
                // A project that has never been saved has no path, and then the root stays empty.
                strRootDirectory = Path.GetDirectoryName(m_strFilePath);
            }

            if (strRootDirectory.Length > 0)
            {
                // A trailing separator is added so relative paths can be appended, for example
                // "C:\proj" becomes "C:\proj\".
                if (strRootDirectory.Last() != Path.DirectorySeparatorChar)
                {
                    strRootDirectory += Path.DirectorySeparatorChar;
                }
            }

            pWriter.OutputLog = pLog;
            // The cast gives null when the log does not also implement the source-side log
            // interface, leaving the generator without a log.
            m_gtgDataGenerator.OutputLog = pLog as NewGlossarySource.IGlossaryLog;

            try
            {
                pWriter.SetRootDirectory(strRootDirectory); // XML data will contain relative paths
                SetGlossaryProperties(pWriter);
                // Restarting before compilation makes each build or preview begin at the first
                // term.
                m_gtgDataGenerator.RestartTerms();

                if (bw != null)
                {
                    bw.ReportProgress(0);
                }

                bool bCompilationSuccess = CompileAllTerms(m_gtgDataGenerator, pWriter, bw, pLog, iSleepTimeMS, iMaxNumTerms, strSpecificTerm);
                if (bCompilationSuccess)
                {
                    pWriter.DeclareEndOfTerms();
                }
            }
            finally
            {
                // The logs are detached even when compilation throws, so neither side keeps a
                // reference to this log.
                pWriter.OutputLog = null;
                m_gtgDataGenerator.OutputLog = null;
            }

            return true;
        }


        #endregion


        #region Other Helper Functions

        ///---------------------
        /// Other Helper Functions
        ///---------------------

        public void CalculateNonEditableGlossaryProperties()
        {
            // Each charset is derived from its language through the language tables, which is why
            // the charset setters are not public.
            SourceCharset = CLanguageTables.GetDefaultCharsetNameByLanguage(SourceLanguage);
            TargetCharset = CLanguageTables.GetDefaultCharsetNameByLanguage(TargetLanguage);
        }

        public bool DataSourceSupportsFixedFields()
        {
            if (m_gtgDataGenerator == null)
            {
                return false;
            }
            
            IFixedFieldsReader ffrReader = m_gtgDataGenerator as IFixedFieldsReader;

            return ffrReader != null;
        }


        /// <summary>
        /// Refreshes the field names from the current fixed-fields source, then either clears the
        /// chosen fields or drops those no longer valid, and finally fills default values; it does
        /// nothing without such a source.
        /// </summary>
        public void ReflectDataGeneratorOnSelectionFields(bool reset)
        { 

            IFixedFieldsReader ffrReader = m_gtgDataGenerator as IFixedFieldsReader;
            if (ffrReader == null)
            {
                return;
            }

            // reflect changes
            m_tfsTermFieldSelection.ReadFieldNames(ffrReader);

            if (reset)
            {
                m_tfsTermFieldSelection.ClearSelectedFields();
            }
            else
            {
                m_tfsTermFieldSelection.ValidateSelectedFields();
            }

            m_tfsTermFieldSelection.SetDefaultValues();
        }

        /// <summary>
        /// Uses the project file's name with the glossary extension, placed in the configured
        /// output folder or else beside the project; for example "C:\p\dict.gpr" gives
        /// "C:\p\dict.bgl".
        /// </summary>
        public string OutputGlossaryFilePath
        {
            get
            {
                string strProjectName = Path.GetFileNameWithoutExtension(m_strFilePath);
                string strOutputGlossariesFolder = m_usUserSettings.OutputGlossariesFolder;
                if (string.IsNullOrEmpty(strOutputGlossariesFolder))
                {
                    strOutputGlossariesFolder = Path.GetDirectoryName(m_strFilePath);
                }
                return Path.Combine(strOutputGlossariesFolder, strProjectName) + s_strGlossaryExtension;
            }
        }

        /// <summary>
        /// This is the callback generators invoke when their fields change; it keeps the current
        /// field choices where still valid.
        /// </summary>
        public void UpdateFields()
        {
            UpdateFields(false);
        }

        public void ResetFields()
        {
            UpdateFields(true);
        }

        /// <summary>
        /// The project's own selection is refreshed before the external callback is told, so the
        /// callback sees the updated fields.
        /// </summary>
        private void UpdateFields(bool reset)
        {
            ReflectDataGeneratorOnSelectionFields(reset);

            if (m_fccExternalFieldsCollectionCallback != null)
            {
                m_fccExternalFieldsCollectionCallback.UpdateFields();
            }
        }

        /// <summary>
        /// Registered for all fixed-fields generators, not just the current one, so any of them can
        /// notify the project.
        /// </summary>
        private void RegisterOwnFieldsUpdateCallback()
        {
            foreach (var keyvalue in m_slGeneratorByIdentifier)
            {
                IGlossaryTermsGenerator gtgGenerator = keyvalue.Value;
                IFixedFieldsReader ffrReader = gtgGenerator as IFixedFieldsReader;
                if (ffrReader != null)
                {
                    ffrReader.FieldsUpdateCallback = this;
                }
            }
        }

        /// <summary>
        /// Returns paired glossary and project paths: the default folder and glossary title for an
        /// unsaved project, otherwise the project's own folder and name. It also sets the title to
        /// the default when it is empty.
        /// </summary>
        public void GetDefaultOutputFiles(out string projectFile, out string outputFile, out bool isDefaultsGenerated)
        {
            string strQualifiedDir = string.Empty;
            string strQualifiedFileName = string.Empty;

            // if no glossary title perform assumption
            if (GlossaryTitle == string.Empty)
            {
                GlossaryTitle = DefaultGlossaryTitle;
            }

            // An empty or null project path counts as unsaved, for example giving "My
            // glossary.gpr" and "My glossary.bgl" in the default folder.
            isDefaultsGenerated = string.IsNullOrEmpty(m_strFilePath);
            if (isDefaultsGenerated)
            {
                strQualifiedDir = DefaultProjectFolder;
                strQualifiedFileName = GlossaryTitle;
            }
            else
            {
                strQualifiedDir = Path.GetDirectoryName(m_strFilePath);
                strQualifiedFileName = Path.GetFileNameWithoutExtension(m_strFilePath);
            }

            outputFile = Path.Combine(strQualifiedDir, strQualifiedFileName + s_strGlossaryExtension);
            projectFile = Path.Combine(strQualifiedDir, strQualifiedFileName + s_strProjectExtension);
        }

        /// <summary>
        /// Reading this property creates the folder under the user's documents folder when it is
        /// absent.
        /// </summary>
        public static string DefaultProjectFolder
        {
            get
            {
                string strQualified = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + s_strDefaultFolderName;
                if (!Directory.Exists(strQualified))
                {
                    Directory.CreateDirectory(strQualified);
                }
                return strQualified;
            }
        }

        #endregion


        #region Member Variables

        ///----------------------
        /// Members
        ///----------------------

        private const string s_strBabNamespace = @"bab";
        /// <summary>
        /// Namespace URI given to every project element and attribute; the "bab" prefix is bound to
        /// it.
        /// </summary>
        private const string s_strNamespaceURI = @"http://www.valrolio.com";

        /// <summary>
        /// Keyed by property XML name; replaced as a whole on load, import and reset, so no other
        /// object should hold a reference to it.
        /// </summary>
        private SortedList<string, string> m_slGlossProperties;
        private CGlossaryPropertyXMLNames m_gpnXMLNames;
        private CGlossaryTypeFlags m_gtfTypeFlags;

        public CUserSettings m_usUserSettings;

        public const string DefaultGlossaryTitle = @"My glossary";
        public const string s_strDefaultFolderName = @"Valrolio glossaries";
        private const string s_strGlossaryPropertiesName = @"GlossaryProperties";
        /// <summary>
        /// The full names are compared against XmlNode.Name when reading, so they include the
        /// prefix.
        /// </summary>
        private const string s_strGlossaryPropertiesFullName = s_strBabNamespace + ":" + s_strGlossaryPropertiesName;
        private const string s_strFixedFieldSelectionName = @"FixedFieldsSelection";
        private const string s_strFixedFieldSelectionFullName = s_strBabNamespace + ":" + s_strFixedFieldSelectionName;
        private const string s_strProjectXMLName = @"GlossaryProject";
        private const string s_strProjectXMLFullName = s_strBabNamespace + ":" + s_strProjectXMLName;
        private const string s_strGlossaryTermsGenerationName = @"GlossaryTermsGeneration";
        private const string s_strGlossaryTermsGenerationFullName = s_strBabNamespace + ":" + s_strGlossaryTermsGenerationName;
        private const string s_strTermsGenerationMethodName = @"TermsGenerationMethod";
        private const string s_strTermsGenerationMethodFullName = s_strBabNamespace + ":" + s_strTermsGenerationMethodName;
        private const string s_strDataSourceName = @"DataSource";
        private const string s_strDataSourceFullName = s_strBabNamespace + ":" + s_strDataSourceName;
        private const string s_strTypeName = @"Type";
        private const string s_strTypeFullName = s_strBabNamespace + ":" + s_strTypeName;

        public const string s_strProjectExtension = @".gpr"; // Glossary project
        public const string s_strGlossaryExtension = @".bgl"; // Valrolio glossary

        public const string s_strProjectFilesDescription = @"Glossary Projects";
        public const string s_strGlossaryFilesDescription = @"Valrolio Glossaries";

        /// <summary>
        /// Value returned when no substring match length is stored.
        /// </summary>
        public const int NO_SUBSTR = 0; // Default substring match length

        private SortedList<string, IGlossaryTermsGenerator> m_slGeneratorByIdentifier;
        private SortedList<string, IGlossaryTermsGenerator> m_slGeneratorByDisplayName;
        /// <summary>
        /// Keys are lowercased extensions as produced by InitFileInitializers; each value is the
        /// generator that declared the extension.
        /// </summary>
        private SortedList<string, IUniqueFileInitialization> m_slFileInitializers;

        public IFieldsCollectionCallback m_fccExternalFieldsCollectionCallback;
        /// <summary>
        /// Null while no data source is selected; ProjectToXML and DataSourceSupportsFixedFields
        /// check for that, but CompileGlossary requires it to be set.
        /// </summary>
        public IGlossaryTermsGenerator m_gtgDataGenerator;
        public TermFieldsSelectionLogic m_tfsTermFieldSelection;
        public string m_strOpenFileFilter;

        private EOperationMode m_omOperationMode;

        /// <summary>
        /// Empty for a project that has never been saved or opened.
        /// </summary>
        public string m_strFilePath;

        /// <summary>
        /// New project should have empty values. As if a new project is created and then closed.
        /// Glossary property XML text is set to default Valrolio xml values.
        /// If project will not be changed from default, an attempt to disable the save project button will fail in case when default XML values are stored for a new project
        /// If project contains valid default value a change in data source parameter will be stored
        /// </summary>
        private string m_defaultProjectXMLData = string.Empty;


        /// <summary>
        /// XML text of the last save or load; empty when there is none, so the project counts as
        /// changed unless it matches the default snapshot.
        /// </summary>
        private string m_savedProjectXMLData = string.Empty;

        #endregion
    }

}
