using System;
using GlossaryGeneration;

namespace ExcelTableReader {
    /// <summary>
    /// Reads the whole used range in one late-bound call on first use and answers from it. It
    /// reads nothing at construction, because it is built before rows and columns are measured.
    /// </summary>
    public class ExcelCachedReader : IExcelInnerReader {
        #region Fields
        IExcelWorksheetReader _worksheetInfo;
        object[,] _values;
        ExcelCellReader _cellReader;
        #endregion

        #region Constructors and Destructor
        public ExcelCachedReader(IExcelWorksheetReader worksheetInfo) {
            _worksheetInfo = worksheetInfo;
        }
        #endregion

        #region IExcelInnerReader Members
        /// <summary>
        /// A used range of more rows than the cache size is left to the per-cell reader.
        /// </summary>
        public bool CanHandleRange() {
            object rows = _worksheetInfo.DisHelper.DispatchGetProperty(_worksheetInfo.UsedRange, "Rows");
            int rowsCount = (Int32)_worksheetInfo.DisHelper.DispatchGetProperty(rows, "Count");
            return rowsCount <= _worksheetInfo.CacheSize;
        }

        /// <summary>
        /// HTML may want the cell's hyperlink, which the values lack, so it is read per cell. A
        /// null value or a cell outside the range gives an empty string.
        /// </summary>
        public string GetValue(int rowIdx, int columnIdx, EFieldType fieldType) {
            if (fieldType == EFieldType.HTML) {
                if (_cellReader == null) {
                    _cellReader = new ExcelCellReader(_worksheetInfo);
                }
                return _cellReader.GetValue(rowIdx, columnIdx, fieldType);
            }

            if (_values == null) {
                _values = (object[,])_worksheetInfo.DisHelper.DispatchGetProperty(_worksheetInfo.UsedRange, "Value2");
            }
            if (rowIdx < _values.GetLowerBound(0) || rowIdx > _values.GetUpperBound(0) ||
                columnIdx < _values.GetLowerBound(1) || columnIdx > _values.GetUpperBound(1)) {
                return "";
            }
            object value = _values[rowIdx, columnIdx];
            return (value == null) ? "" : Convert.ToString(value);
        }
        #endregion
    }
}
