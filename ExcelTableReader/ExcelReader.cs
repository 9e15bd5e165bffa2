using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

using Builder3.NewGlossarySource;
using GlossaryGeneration;

namespace ExcelTableReader {
    /// <summary>
    /// Late-bound Excel connector: it opens a workbook read-only through COM, exposes the used
    /// range of one sheet as fixed fields and steps through its rows as terms. All Excel calls go
    /// through _disHelper, which only exists after OpenExcelApplication succeeds.
    /// </summary>
    public class ExcelReader : IGlossaryTermsGenerator, IFixedFieldsReader, IAdditionalConfigEditor, IReleaseConnectorResources, IExcelWorksheetReader {

        #region Fields
        public const int INVALID_INDEX = -1;

        // File types:
        public const string ExcelExtensions = "*.xls;*.xlsx";

        // All settings tags:
        const string s_strFileName = "FileName"; // what files we should use
        const string s_strWorkSheet = "WorkSheet"; // Sheet in a selected file
        const string s_strShowColumnNames = "ShowColumnNames"; // Column titles in first row or without
        #endregion


        #region Fields
        public ExceptionsHandler exceptionsHandler;
        public bool IsReadingConfiguration = false;
        #endregion

        #region Privates
        /// <summary>
        /// Codes passed to the glossary log; empty cells are reported as warnings under this code.
        /// </summary>
        private enum Warnings {
            // :ERR:, :EW: - errors and warnings codes used in this plugin
            //        Default Glossary verifier settings:
            //      Do not allow more than 0 errors
            //      Do not allow more than 0 warnings
            EW_EMPTY_CELL = 1201

        }
        /// <summary>
        /// Values for LanguageSettings.LanguageID; only the UI language is queried.
        /// </summary>
        private enum MsoAppLanguageID {
            msoLanguageIDInstall = 1, // Get the install language.
            msoLanguageIDUI = 2, // Get the user interface (UI) language.
            msoLanguageIDHelp = 3, // Get the Help language.
            msoLanguageIDExeMode = 4, // Get the language of the executable file.
            msoLanguageIDUIPrevious = 5, // Get the previous user interface language.
        }
        private ControlExcelTableSelection _controlFileSettings;
        private ControlAdditionalConfig _controlAdditionalConfig;

        /// <summary>
        /// Row indexes are 1-based within the used range; INVALID_INDEX means no sheet has been
        /// measured yet.
        /// </summary>
        private int _currRow = INVALID_INDEX;
        private int _minRow = INVALID_INDEX;
        private int _maxRow = INVALID_INDEX;

        private string _firstColumn = string.Empty;
        private string _lastColumn = string.Empty;

        private string _selectedFileDir = string.Empty;
        private string[] _allColumns;
        private FlatXMLMap _xmlMap; // flat (key-value) container for the xml tags
        private IFieldsCollectionCallback _callbackFieldsUpdate = null;

        // Excel buffers:
        private object _ExcelApp = null;
        // Open file var
        private object _openedWorkbook = null;
        /// <summary>
        /// MaxValue never matches a real write time, so UpdateFromFile reopens the file after a
        /// reset.
        /// </summary>
        private DateTime _fileModified = DateTime.MaxValue; // Reset time
        //SheetsCollection
        private object _sheetsCollection = null;

        private object _selectedWorksheet = null;
        // Worksheet used range
        private object _usedRange = null;

        private IExcelInnerReader _innerCellsReader;
        private DispatchHelper _disHelper;
        private IGlossaryLog _pOutputLog = null;
        #endregion

        #region Constructors and Destructor
        public ExcelReader() {
            exceptionsHandler = new ExceptionsHandler();
            _controlFileSettings = new ControlExcelTableSelection(this);
            _controlAdditionalConfig = new ControlAdditionalConfig(this);
            _xmlMap = new FlatXMLMap("ExcelFile");
        }
        #endregion

        #region Excel Application Handling
        /// <summary>
        /// Starts Excel once and reuses the instance. The dispatch helper is built with Excel's UI
        /// culture, because late-bound calls that pass locale-dependent text must use the language
        /// Excel runs in.
        /// </summary>
        bool OpenExcelApplication() {
            if (_ExcelApp != null) {
                return true;
            }

            // Obtain a reference to the late-bound Projects Application object
            try {
                System.Type typeExcel = System.Type.GetTypeFromProgID("Excel.Application");
                _ExcelApp = System.Activator.CreateInstance(typeExcel);
                CultureInfo cultureInfo;
                GetExcelUICulture(out cultureInfo);
                _disHelper = new DispatchHelper(cultureInfo);
            } catch (Exception e) {
                exceptionsHandler.OutExceptionAndMessage(e, "Cannot launch the Excel application\nThe " + Application.ProductName + " needs Excel 2000 or later to be installed");
                return false;
            }

            return true;
        }

        // Get the language used in the Excel UI (e.g. menu or dialog boxes) 
        void GetExcelUICulture(out CultureInfo cultureInfo) {
            CultureInfo invCulture = CultureInfo.CreateSpecificCulture("en-US");

            DispatchHelper disHelper = new DispatchHelper(invCulture);

            object objLanguageSetting = disHelper.DispatchGetProperty(_ExcelApp, "LanguageSettings");
            int LCID = (int)disHelper.DispatchGetProperty(objLanguageSetting,
                "LanguageID", MsoAppLanguageID.msoLanguageIDUI);

            // Create a new CultureInfo object based on LCID of the current user interface language.
            cultureInfo = new CultureInfo(LCID);
        }

        /// <summary>
        /// Excel is quit only while it is hidden, so an instance the user made visible is left
        /// running; the reference is dropped either way.
        /// </summary>
        void IReleaseConnectorResources.Release() {
            try {
                if (_ExcelApp != null) {
                    // Test if dialog box are shown, if it is not -> close the application
                    bool isVisible = (bool)_disHelper.DispatchGetProperty(_ExcelApp, "Visible");
                    // if application is visible- not closed
                    if (!isVisible) {
                        _disHelper.DispatchInvoke(_ExcelApp, "Quit");
                    }

                    _ExcelApp = null; // release this reference
                    // The workbook went with Excel, so the next run opens the file again.
                    _openedWorkbook = null;
                    _fileModified = DateTime.MaxValue;

                }

            } catch (Exception e) {
                exceptionsHandler.OutException(e);
            }
        }
        #endregion

        #region IFieldsGenerator Members
        public bool IsEnabled() {
            return true;
        }
        #endregion

        #region GlossaryTermsGenerator Members
        // Connector Properties:
        public UserControl ConfigEditor {
            get {
                return _controlFileSettings;
            }
        }
        public EOperationMode OperationMode {
            set {
                return; // operates only in online mode
            }
        }
        public string SourceIdentifier {
            get {
                return "Excel Worksheet";
            }
        }
        public string SourceDisplayName {
            get {
                return SourceIdentifier;
            }
        }
        public string RootDirectory {
            get {
                return _selectedFileDir;
            }
        }

        // Configuration management:
        public void ReadConfigurationFromXML(XmlNode xnNode) {
            // The flag is raised while values are pushed into the controls, so control code can
            // tell loading from user edits.
            IsReadingConfiguration = true;
            _xmlMap.ReadFromXML(xnNode);
            _controlFileSettings.CopySettingsToControl();
            _controlAdditionalConfig.CopySettingsToControl();
            IsReadingConfiguration = false;
        }

        // Write config data to XML node at root level, to be run before any term generation happens
        public void WriteConfigurationToXML(XmlNode xnNode) {
            // Controls are copied into the map before writing, so the XML holds what the editor
            // shows now.
            _controlAdditionalConfig.CopySettingsFromControl();
            _controlFileSettings.CopySettingsFromControl();
            _xmlMap.WriteToXML(xnNode);
        }

        public void ResetConfiguration() {
            _xmlMap.Reset();
            _controlFileSettings.CopySettingsToControl(); // ReadXMLData() in settingUI.cs does not support null
            _controlAdditionalConfig.CopySettingsToControl();
        }

        public void UpdateConfigurationFromEditor() {
            _controlFileSettings.CopySettingsFromControl();
        }

        // Connector Status: can be called during the export process
        // When the status of the config is set to initialized
        public int ProgressPercentage {
            // Returns 0 before the first row or for a range of one row or less. Example: rows
            // 1..200 with current row 50 gives 100*50/200 = 25.
            get {
                if ((_maxRow <= _minRow) || (_currRow < _minRow)) {
                    return 0;
                }

                // ignore all additional rows in the excel range
                int workingRowsCnt = _maxRow - _minRow + 1;
                // process the current row
                int currentRow = _currRow - _minRow + 1;

                return (100 * currentRow) / workingRowsCnt;
            }
        }

        // Fill Log and GenerateTerm functions:
        public IGlossaryTerm NextTerm {
            get {
                // Not supported
                return null;
            }
        }

        // Fill Log. OutputLog must be accessible after GenerateTerm
        public IGlossaryLog OutputLog {
            set {
                _pOutputLog = value; // _log is guaranteed to have a non-null value
            }
        }

        /// <summary>
        /// Reopens and reselects the sheet only when the file's write time differs from the one
        /// recorded at the last open, so unchanged files are not reloaded for every run.
        /// </summary>
        public void UpdateFromFile() {
            if (!string.IsNullOrEmpty(FileName) && !string.IsNullOrEmpty(WorkSheet)) {
                // Test file modified state
                DateTime modified = File.GetLastWriteTime(FileName);
                // New file update
                if (modified != _fileModified) {
                    // Open
                    if (OpenFile(FileName)) {
                        // Get Ws
                        string[] names = null; int defActiveSheetIdx = INVALID_INDEX;
                        if (GetWorksheets(out names, out defActiveSheetIdx)) {
                            // Select Ws
                            SelectWorksheet(WorkSheet, true, false);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Any failure is shown to the user and rethrown as a bare ApplicationException to stop the
        /// generation run.
        /// </summary>
        public void RestartTerms() {
            try {
                // Update configuration
                UpdateFromFile();

                ValidateCurrSettings();

                // Validate
                // start from the title line + the first significant line
                _currRow = _minRow - 1;
                // Run after the current row is set because UpdateRows resets it, skipping the
                // header row when column names are shown.
                UpdateFieldsExcel(false);
            } catch (Exception exception) {
                exceptionsHandler.OutExceptionAndMessage(exception, "Cannot read from the selected Excel file.\n\nPlease close the Excel application\nand restart the " + Application.ProductName + ".");
                throw new ApplicationException("");
            }
        }

        void ValidateCurrSettings() {
            if (_ExcelApp == null) {
                throw new ApplicationException("Error: Cannot open Excel application");
            }
            if (!IsExcelFileSelected(FileName)) {
                throw new ApplicationException("The file "+ (String.IsNullOrEmpty(FileName)?"": FileName) + " is missing or invalid.\nPlease select any Excel file");
            }
            if (_openedWorkbook == null) {
                throw new ApplicationException("Please enter Excel file name to open");
            }
            if (_selectedWorksheet == null) {
                throw new ApplicationException("Please select any Worksheet");
            }
        }

        #endregion

        #region IFixedFieldsReader Members
        public int FieldCount {
            get {
                if (_allColumns != null) {
                    return _allColumns.Length;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Field indexes are 0-based here but may come from the 1-based column check, so names are
        /// null for unknown columns.
        /// </summary>
        public string GetFieldName(int columnIdx) {
            // invalid columns must be empty, just in case
            if (!IsValidColumn(columnIdx)) {
                return null;
            }

            return _allColumns[columnIdx];
        }

        /// <summary>
        /// Field indexes are 0-based and Excel cells 1-based, hence the +1. Empty results are
        /// logged as a warning with an A1-style address, e.g. field 2 on row 7 gives "C7".
        /// </summary>
        public string GetFieldValue(int columnIdx, EFieldType ftFieldType) {
            // we do not need an additional column - adjust indexes to the excel indexing
            columnIdx = columnIdx + 1;
            string s = GetFieldValue(_currRow, columnIdx, ftFieldType);
            if (string.IsNullOrEmpty(s) && _pOutputLog != null) {
                _pOutputLog.AddWarning((Int32)Warnings.EW_EMPTY_CELL, "Warning: empty or bad cell value '" + ColumnIdToString(columnIdx) + _currRow + "'.");
            }
            return s;
        }
        #endregion

        #region Reading Left+Up Area
        /// <summary>
        /// Every failure, including an unmeasured range, is swallowed and reported as an empty
        /// string, which the caller turns into an empty-cell warning.
        /// </summary>
        string GetFieldValue(int rowIdx, int columnIdx, EFieldType ftFieldType) {
            try {
                ValidateActiveRange();

                // can we find the content?
                if (IsValidColumn(columnIdx) && IsValidRow(rowIdx)) {
                    return _innerCellsReader.GetValue(rowIdx, columnIdx, ftFieldType);
                }
            } catch (Exception) {
            }
            // valid columns must be empty, just in case
            return "";
        }
        void ValidateActiveRange() {
            if ((_minRow == INVALID_INDEX) || (_maxRow == INVALID_INDEX) ||
                (_firstColumn == string.Empty) || (_lastColumn == string.Empty)) {
                throw new ApplicationException("The current worksheet is empty.\n Please select another worksheet");
            }
        }

        /// <summary>
        /// Accepts 0 through Length inclusive so it can check both 0-based field indexes and
        /// 1-based cell columns.
        /// </summary>
        bool IsValidColumn(int columnIdx) {
            return ((_allColumns != null) &&
                    (columnIdx <= _allColumns.Length) &&
                    (columnIdx > INVALID_INDEX));
        }

        bool IsValidRow(int rowIdx) {
            return ((rowIdx > INVALID_INDEX) &&
                    (rowIdx >= _minRow) &&
                    (rowIdx <= _maxRow));
        }
        #endregion

        #region Generator
        /// <summary>
        /// Advances by one and reports whether the new row is inside the range; once at _maxRow it
        /// returns false without moving.
        /// </summary>
        public bool NextRow() {
            // Move past a last row
            if (_currRow < _maxRow) {
                _currRow = _currRow + 1;
                // Set ValidCol false if any column is out of the range
                return IsValidRow(_currRow); // You can generate a new term
            } else {
                return false; // End of Table
            }
        }
        #endregion

        #region XMLs map
        // The value is synced with _xmlMap
        private string GetAttributeValueByName(string strName) {
            return _xmlMap.GetValue(strName);
        }

        private void SetAttributeValue(string strName, string strValue) {
            _xmlMap.SetValue(strName, strValue);
        }
        #endregion

        #region ExcelReader Data Set, Get Properties
        public string FileName {
            set {
                SetAttributeValue(s_strFileName, value);
            }
            get {
                return GetAttributeValueByName(s_strFileName);
            }
        }

        public string WorkSheet {
            set {
                SetAttributeValue(s_strWorkSheet, value);
            }
            get {
                return GetAttributeValueByName(s_strWorkSheet);
            }
        }


        public string ShowColumnNames {
            set {
                SetAttributeValue(s_strShowColumnNames, value);
            }
            get {
                return GetAttributeValueByName(s_strShowColumnNames);
            }
        }

        public UserControl ControlAdditionalConfig {
            get {
                return _controlAdditionalConfig;
            }
        }

        public IFieldsCollectionCallback FieldsUpdateCallback {
            get {
                return _callbackFieldsUpdate;
            }
            set {
                _callbackFieldsUpdate = value;
            }
        }

        /// <summary>
        /// Also caps the probe row used in IsEmptyColumn.
        /// </summary>
        public int CacheSize {
            get {
                return 1000;
            }
        }

        public int MaxRow {
            get {
                return _maxRow;
            }
        }

        public string FirstColumn {
            get {
                return _firstColumn;
            }
        }

        public string LastColumn {
            get {
                return _lastColumn;
            }
        }

        public object Worksheet {
            get {
                return _selectedWorksheet;
            }
        }

        public object UsedRange {
            get {
                return _usedRange;
            }
        }

        public DispatchHelper DisHelper {
            get {
                return _disHelper;
            }
        }
        #endregion
        #region ExcelReader Sub_Methods
        /// <summary>
        /// Closes the workbook opened before, then opens this one read-only (third Open argument
        /// true). The finally block clears the sheet, range and reader on success and failure
        /// alike, so a new sheet must be selected after each open.
        /// </summary>
        public bool OpenFile(string fileName) {
            if (!OpenExcelApplication()) {
                return false;
            }
            try {
                _fileModified = DateTime.MaxValue; // Reset time
                _selectedFileDir = string.Empty; // Dir for resetting
                if (_openedWorkbook != null) {
                    _disHelper.DispatchInvoke(_openedWorkbook, "Close", false); // SaveChanges: false
                }
                object workBooks = _disHelper.DispatchGetProperty(_ExcelApp, "Workbooks");
                // Workbooks.Open: FileName, UpdateLinks, ReadOnly, then optional arguments
                object[] parameters = new object[] { 
                                  fileName, 
                                  Type.Missing, 
                                  true, 
                                  Type.Missing, 
                                  Type.Missing, 
                                  Type.Missing, 
                                  Type.Missing, 
                                  Type.Missing, 
                                  Type.Missing, 
                                  Type.Missing, 
                                  Type.Missing,
                                  Type.Missing, 
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing};
                _openedWorkbook = _disHelper.DispatchInvoke(workBooks, "Open", parameters);
                _fileModified = File.GetLastWriteTime(fileName);
                _selectedFileDir = Path.GetDirectoryName(fileName);
            } catch (Exception exception) {
                _openedWorkbook = null;
                exceptionsHandler.OutException(exception);
            } finally {
                _sheetsCollection = null;
                _selectedWorksheet = null;
                _usedRange = null;
                _innerCellsReader = null;
            }
            return (_openedWorkbook != null);
        }
        /// <summary>
        /// Returns all sheet names in order and the 0-based index of the workbook's active sheet,
        /// or INVALID_INDEX if it was not matched.
        /// </summary>
        public bool GetWorksheets(out string[] names, out int activeSheet) {
            activeSheet = INVALID_INDEX;
            names = null;

            try {
                _sheetsCollection = _disHelper.DispatchGetProperty(_openedWorkbook, "Worksheets");
                int wsCnt = (Int32)_disHelper.DispatchGetProperty(_sheetsCollection, "Count");
                if (wsCnt > 0) {
                    names = new string[wsCnt];
                    object ws = null;
                    object defSheetObj = _disHelper.DispatchGetProperty(_openedWorkbook, "ActiveSheet");
                    if (names != null) {
                        for (int i = 0; i < wsCnt; ++i) {
                            // Worksheets index are 1 based
                            ws = _disHelper.DispatchGetProperty(_sheetsCollection, "Item", i + 1);
                            names[i] = (String)_disHelper.DispatchGetProperty(ws, "Name");
                            if (object.Equals(ws, defSheetObj)) {
                                // assuming 0 <= idx <= wsCnt-1
                                activeSheet = i;
                            }
                        }
                        return true;
                    }
                }
            } catch (Exception e) {
                _sheetsCollection = null;
                exceptionsHandler.OutExceptionAndMessage(e, "The file " + (String.IsNullOrEmpty(FileName) ? "" : FileName) + " is missing or invalid.\nPlease select any Excel file");
            }
            return false;
        }
        /// <summary>
        /// The sheet is looked up by name. Fields are rebuilt only when a different sheet object is
        /// returned, so selecting the same sheet again keeps the current reader and columns. On
        /// failure the selection is cleared and false returned.
        /// </summary>
        public bool SelectWorksheet(string activeSheet, bool showWorksheetError, bool isReset) {
            try {
                int wsCnt = (Int32)_disHelper.DispatchGetProperty(_sheetsCollection, "Count");
                if (0 < wsCnt) {
                    object prevSelected = _selectedWorksheet;
                    _selectedWorksheet = _disHelper.DispatchGetProperty(_sheetsCollection, "Item", activeSheet);
                    if (!object.Equals(prevSelected, _selectedWorksheet)) {
                        _usedRange = null;
                        _innerCellsReader = null;
                        // new Ws selected
                        UpdateReader();
                        UpdateFieldsExcel(isReset);
                    }
                }
            } catch (Exception exception) {
                if (showWorksheetError) {
                    exceptionsHandler.OutExceptionAndMessage(exception, "Cannot extract any data\nfrom the selected worksheet" + (String.IsNullOrEmpty(activeSheet) ? "." : ": " + activeSheet + ".") + "\n\nPlease select another worksheet or Excel file.");
                }

                UnselectWorksheet();

                return false;
            }
            return true;
        }
        public void UnselectWorksheet() {
            _selectedWorksheet = null;
            _usedRange = null;
            _innerCellsReader = null;
        }
        /// <summary>
        /// Rows are measured first because column titles are read from _minRow. The fields callback
        /// must be set whenever the column array changes.
        /// </summary>
        public bool UpdateFieldsExcel(bool isReset) {
            bool isFieldsChanged = false;
            bool mayHeaders = UpdateRows();
            bool mayFields = UpdateColumns(out isFieldsChanged);

            if (isFieldsChanged) {
                if (isReset) {
                    _callbackFieldsUpdate.ResetFields();
                } else {
                    _callbackFieldsUpdate.UpdateFields();
                }
            }

            return mayHeaders && mayFields;
        }
        /// <summary>
        /// Requires a name longer than four characters with an extension found in ExcelExtensions
        /// and an existing file. The match is a substring test against "*.xls;*.xlsx".
        /// </summary>
        public static bool IsExcelFileSelected(string fileName) {
            if ((fileName != null) && (fileName.Length > 4) && 
                 Path.GetExtension(fileName).Length > 2 && 
                ExcelExtensions.IndexOf(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase) >= 0) {
                return File.Exists(fileName);
            }
            return false;
        }
        /// <summary>
        /// Prefers the cached reader and falls back to per-cell reads when it cannot handle the
        /// range; with no used range no reader is set.
        /// </summary>
        private void UpdateReader() {
            _usedRange = _disHelper.DispatchGetProperty(_selectedWorksheet, "UsedRange");
            if (_usedRange != null) {
                _innerCellsReader = new ExcelCachedReader(this);
                if ((_innerCellsReader != null) && (_innerCellsReader.CanHandleRange())) {
                    return;
                } else {
                    _innerCellsReader = new ExcelCellReader(this);
                }
            }
        }
        /// <summary>
        /// Converts a 1-based column number to letters, e.g. 28 gives (27/26)=1 -&gt; "A" plus
        /// 27%26+1=2 -&gt; "B", so "AB". Above 701 it returns an empty string, which UpdateColumns
        /// treats as a failure.
        /// </summary>
        String ColumnIdToString(Int32 columnID) {
            String sTemp = "";
            Int32 iAlpha = 0;
            const int MAX_ALPHA = 26;
            if (columnID <= 701) { // up to two letters
                if (columnID <= MAX_ALPHA) {
                    sTemp += (Char)(64 + columnID);
                } else {
                    iAlpha = (columnID - 1) / MAX_ALPHA;
                    sTemp += (Char)(64 + iAlpha);
                    sTemp += ColumnIdToString((columnID - 1) % MAX_ALPHA + 1);
                }
            }
            return sTemp;
        }
        bool UpdateColumns(out bool isChanged) {
            // compare
            string[] oldColumns = _allColumns;
            bool mayContinue = UpdateColumns();

            // A reference comparison: a rebuilt array always differs from the old one, so any
            // rebuild counts as a change.
            isChanged = !object.Equals(oldColumns, _allColumns);
            return mayContinue;
        }
        /// <summary>
        /// Builds one field name per used-range column, either the header text or the column
        /// letter. Columns stop at the first one judged empty, and the array is shrunk to that
        /// count.
        /// </summary>
        bool UpdateColumns() {
            _allColumns = null;
            if ((_selectedWorksheet != null) && (_usedRange != null)) {
                object cols = _disHelper.DispatchGetProperty(_usedRange, "Columns");
                if (cols != null) {
                    int firstColumn = 1;
                    int cnt = (Int32)_disHelper.DispatchGetProperty(cols, "Count");
                    if (cnt > 0) {
                        // 1-based, may be enough
                        _allColumns = new string[cnt];
                        // prepare names
                        for (int idx = 0; idx < cnt; ++idx) {
                            object col = _disHelper.DispatchGetProperty(cols, "Item", idx + 1); // The range for cells
                            int columnID = (Int32)_disHelper.DispatchGetProperty(col, "Column");
                            if (idx == 0) {
                                firstColumn = columnID;
                                _firstColumn = ColumnIdToString(firstColumn);
                                // Example: used range starting at column 3 with 4 columns gives
                                // "C" and "F".
                                _lastColumn = ColumnIdToString(firstColumn + cnt - 1);
                                if (string.IsNullOrEmpty(_firstColumn)|| string.IsNullOrEmpty(_lastColumn)) {
                                    _allColumns = null;
                                    return false;
                                }
                            }
                            // Cells are read by their place in the used range, 1-based.
                            string strColTitle = GetFieldValue(_minRow, idx + 1, EFieldType.eString);
                            if (IsEmptyColumn(strColTitle, idx + 1, idx)) {
                                // no cells, we assume that all the next user cells are empty
                                Array.Resize(ref _allColumns, idx);

                                _lastColumn = ColumnIdToString(firstColumn + idx - 1);
                                break;
                            }
                            _allColumns[idx] = (_controlAdditionalConfig.ShowColumnNames) ? (strColTitle) : (ColumnIdToString(columnID));
                        }
                    }
                }
            }
            return ((_allColumns != null) && (_allColumns.Length > 0));
        }

        /// <summary>
        /// With header names a missing title ends the table. Without them the first 20 columns are
        /// always kept, and later ones are probed at a single row (at most _minRow+1 and under the
        /// cache size) to decide.
        /// </summary>
        private bool IsEmptyColumn(string colTitle, int columnID, int columnIdx) {
            if (!string.IsNullOrEmpty(colTitle)) {
                return false;
            }
            // !IsCached - risky operation
            if (_controlAdditionalConfig.ShowColumnNames) {
                return true;
            }

            if (columnIdx < 20) {
                return false;// quick evaluation for the most typical case 
            }
            int iMinI = (int)Math.Min(Math.Ceiling((decimal)(_maxRow / 2)), (decimal)(_minRow + 1));

            // non caching, when the cells cache is smaller than 20
            if (CacheSize > 20) {
                // Check that one of this:
                // 1) we are starting from a dead end right part of the table
                // 2) we stop at attempts to check the first term
                // 3) we start from an empty line (up to 5); the first table line can be empty only if UpdateColumns is performed after setAttr("WorkSheet");

                // using the cache size, because we do not want to overload Excel
                iMinI = Math.Min(iMinI, (CacheSize - 1));
            }

            // EFT_UNICODE_STRING just in case, fast operation
            string s = GetFieldValue(iMinI, columnID, EFieldType.eString);
            if (string.IsNullOrEmpty(s)) {
                return true; // OK, we have just stopped at an incomplete line
            }
            return false;
        }

        /// <summary>
        /// Takes all used-range rows from 1; returns false when there is no data row after the
        /// optional header.
        /// </summary>
        bool UpdateRows() {
            _minRow = INVALID_INDEX;
            _maxRow = INVALID_INDEX;

            object rows = _disHelper.DispatchGetProperty(_usedRange, "Rows");
            // count of only user rows might be hard to evaluate
            int cnt = (Int32)_disHelper.DispatchGetProperty(rows, "Count");

            _minRow = 1;
            _maxRow = cnt;
            _currRow = _minRow - 1;
            if (_controlAdditionalConfig.ShowColumnNames) {
                _currRow = _currRow + 1;
            }

            return (_currRow < _maxRow);
        }
        #endregion
    }
}
