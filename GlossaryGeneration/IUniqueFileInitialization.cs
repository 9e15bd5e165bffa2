using System.Windows.Forms;

namespace GlossaryGeneration
{
    // property integrity
    public enum EGlossaryPropertiesIntegrity
    {
        /// <summary>
        /// Tells whether none, all or only some of the glossary property types were found in the
        /// source file.
        /// </summary>
        EGPC_NoProperties,      // no properties types
        EGPC_CompleteProperties,// all properties types exists
        EGPC_PartialProperties, // few properties types exists
        NoGlossaryProperties = EGPC_NoProperties,
        epiMismatch = EGPC_NoProperties,
        SomeGlossaryProperties = EGPC_PartialProperties,
        epiUpdate = EGPC_PartialProperties,
        CompleteGlossaryProperties = EGPC_CompleteProperties
    }

    /// <summary>
    /// property names as defined in the xml
    /// </summary>
    public class CGlossaryProperty
    {
        // property name
        public string Name;
        // property value
        public  string Value;
    };

    // interface for unique data file initialization
    public interface IUniqueFileInitialization
    {
        // return the number of file types that registered 
        int FileTypesCount { get;}

        // return extension for file type
        string GetFilesTypeExtension(int iIndex);

        // return description for file type
        string GetFilesTypeDescription(int iIndex);

        // set the source file
        string SourceFile { set;}

        // return the properties integrity level
        EGlossaryPropertiesIntegrity GlossaryPropertiesIntegrity { get;}

        // returns a property by index
        CGlossaryProperty GetGlossaryProperty(int iIndex);
    }
}
