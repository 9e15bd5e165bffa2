using System.Windows.Forms;

namespace GlossaryGeneration
{
    // interface for additional configuration editors
    public interface IAdditionalConfigEditor
    {
        // return additional configuration control
        UserControl ControlAdditionalConfig { get; }
    }

    /// <summary>
    /// Implemented by connectors that hold resources needing explicit release once generation ends.
    /// </summary>
    public interface IReleaseConnectorResources
    {
        // release the resources
        void Release();
    }
}
