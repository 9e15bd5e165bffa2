using GlossaryGeneration;

namespace ExcelTableReader {
    /// <summary>
    /// Reads cell values; rows and columns are 1-based and relative to the used range.
    /// </summary>
    public interface IExcelInnerReader {
        bool CanHandleRange();
        string GetValue(int rowIdx, int columnIdx, EFieldType fieldType);
    }
}
