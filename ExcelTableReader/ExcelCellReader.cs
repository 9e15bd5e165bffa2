/*
 * Reads one cell at a time through late-bound dispatch calls on the worksheet's used range and
 * returns its displayed text. For URL fields it first checks the cell's first hyperlink. If the
 * hyperlink has an address and the cell has text, it returns an HTML anchor with both parts
 * HTML-encoded. Missing or non-string text comes back as an empty string, never null.
 */
using System;
using System.Net;
using GlossaryGeneration;

namespace ExcelTableReader {
    public class ExcelCellReader : IExcelInnerReader {
        #region Fields
        IExcelWorksheetReader _worksheetInfo;
        #endregion

        #region Constructors and Destructor
        public ExcelCellReader(IExcelWorksheetReader worksheetInfo) {
            _worksheetInfo = worksheetInfo;
        }
        #endregion

        #region IExcelInnerReader Members
        public bool CanHandleRange() {
            return true;
        }
        public string GetValue(int rowIdx, int columnIdx, EFieldType fieldType) {
            // Indexes are 1-based and relative to the used range, so (1,1) is its top-left cell,
            // which is not necessarily A1.
            object cell = _worksheetInfo.DisHelper.DispatchGetProperty(_worksheetInfo.UsedRange, "Cells", rowIdx, columnIdx);

            if (fieldType == EFieldType.eURL) {
                string strHyperLink = GetHyperlink(cell);
                if (!string.IsNullOrEmpty(strHyperLink)) {
                    return strHyperLink;
                }
            }
            return GetCellText(cell);
        }
        private string GetHyperlink(object cell) {
            object hyperLinks = _worksheetInfo.DisHelper.DispatchGetProperty(cell, "Hyperlinks");
            if (hyperLinks != null) {
               // Only the first hyperlink is used (Item 1, because the collection is 1-based). A
               // cell without one yields an empty string, so GetValue falls back to plain text.
               int hLinksCount = (int)_worksheetInfo.DisHelper.DispatchGetProperty(hyperLinks, "Count");
               if (hLinksCount > 0) {
                  object hLink = _worksheetInfo.DisHelper.DispatchGetProperty(hyperLinks, "Item", 1);
                  if (hLink != null) {
                     String hLinkAddress = _worksheetInfo.DisHelper.DispatchGetProperty(hLink, "Address") as string;
                     string strText = GetCellText(cell);
                     if (!string.IsNullOrEmpty(hLinkAddress) && !string.IsNullOrEmpty(strText)) {
                        return "<a href='"+ WebUtility.HtmlEncode(hLinkAddress) +"'>"+ WebUtility.HtmlEncode(strText) +"</a>";
                     } else {
                        // If the address or the text is missing, the plain text is returned, which
                        // may be empty.
                        return strText;
                     }
                  }
               }
            }
            return "";
        }

        private String GetCellText(object cell) {
            object textObj = _worksheetInfo.DisHelper.DispatchGetProperty(cell, "Text");
            // A non-string Text value becomes null here and so maps to an empty string.
            string strText = textObj as String;
            if (!string.IsNullOrEmpty(strText)) {
                return strText;
            }
            return "";
        }
        #endregion
    }
}
