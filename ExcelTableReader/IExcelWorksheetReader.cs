namespace ExcelTableReader {
    /// <summary>
    /// What a cells reader needs of the worksheet that it reads: the measured range and the
    /// late-bound objects with their dispatch helper.
    /// </summary>
    public interface IExcelWorksheetReader {
        int CacheSize { get; }
        int MaxRow { get; }
        string FirstColumn { get; }
        string LastColumn { get; }
        object Worksheet { get; }
        object UsedRange { get; }
        DispatchHelper DisHelper { get; }
    }
}
