/*
 * Contract for a control that shows and edits a reader's settings.
 */
namespace TextGlossaryFileReaderLib
{
	public interface ITextFileReaderEditor
	{
		void CopySettingsToControl(TextGlossaryFileReader gfrReader);
		void CopySettingsFromControl(TextGlossaryFileReader gfrReader);
	}
}
