using System.Windows.Forms;
using Builder3.NewGlossarySource;
using System.Xml;

namespace GlossaryGeneration
{
    // operation mode
    public enum EOperationMode
    {
        /// <summary>
        /// PRD is one of the two modes a generator can be switched into.
        /// </summary>
        PRD,
        Advanced,
        Builder = PRD,
        appGenerate = PRD,
        appSearch = Advanced
    }

    // interface for term generator 
    public interface IGlossaryTermsGenerator
    {
        // configuration editor
        UserControl ConfigEditor { get; }

        // the operation mode
        EOperationMode OperationMode { set; }

        // returns the identifier for the connection token
        string SourceIdentifier { get; }

        // returns the display name for the connection source
        string SourceDisplayName { get; }

        // returns true if the generator is enabled for operate
        bool IsEnabled();

        // return the "root" directory for the data files kept
        string RootDirectory { get; }

        // read and write configuration
        void ReadConfigurationFromXML(XmlNode xnNode);
        /// <summary>
        /// Writes this generator's settings beneath the given node, using the same layout that
        /// ReadConfigurationFromXML reads.
        /// </summary>
        void WriteConfigurationToXML(XmlNode xnNode);

        // reset glossary terms generator configuration
        void ResetConfiguration();

        // update the configuration from editor
        void UpdateConfigurationFromEditor();

        // returns the current progress percentage
        int ProgressPercentage { get; }

        // returns the next term in the generator
        IGlossaryTerm NextTerm { get;}

        // output glossary messages
        IGlossaryLog OutputLog { set; }

        // reset the terms
        void RestartTerms();
    }
}
