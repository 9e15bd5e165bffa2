// A STAND-IN FOR EXCEL, not part of the program. Excel is a host program that these machines
// lack, and Mono cannot start a COM class by its ProgId, so ExcelReader never starts Excel here.
// This library answers the members of Excel's late-bound object model that ExcelReader,
// ExcelCellReader and ExcelCachedReader reach through DispatchHelper, and hands the reading of
// .xls and .xlsx files to the ExcelDataReader package. The package gives neither the active sheet
// nor hyperlinks, so these are read from an .xlsx file's zip package; an .xls file, which is no
// zip package, keeps the first sheet active and has no hyperlinks. Only tests and tries put an
// Application where ExcelReader keeps Excel (its private fields _ExcelApp and _disHelper).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ExcelDataReader;

namespace ExcelApplication
{
    public class Application
    {
        public LanguageSettings LanguageSettings { get; } = new LanguageSettings();
        public Workbooks Workbooks { get; } = new Workbooks();
        public bool Visible { get; set; }

        public void Quit()
        {
        }
    }

    public class LanguageSettings
    {
        /// <summary>
        /// Every language asked for is US English.
        /// </summary>
        [IndexerName("LanguageID")]
        public int this[object languageId] => 1033;
    }

    public class Workbooks
    {
        /// <summary>
        /// Takes Workbooks.Open's 15 arguments; only the file name is used.
        /// </summary>
        public Workbook Open(object fileName, object updateLinks = null, object readOnly = null, object format = null,
            object password = null, object writeResPassword = null, object ignoreReadOnlyRecommended = null,
            object origin = null, object delimiter = null, object editable = null, object notify = null,
            object converter = null, object addToMru = null, object local = null, object corruptLoad = null)
        {
            return new Workbook((string)fileName);
        }
    }

    public class Workbook
    {
        private static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace Relationship = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace PackageRelationships = "http://schemas.openxmlformats.org/package/2006/relationships";

        public Worksheets Worksheets { get; }
        public Worksheet ActiveSheet { get; private set; }

        /// <summary>
        /// The file was read whole when the workbook was opened, so closing holds nothing to free.
        /// </summary>
        public void Close(object saveChanges = null)
        {
        }

        internal Workbook(string fileName)
        {
            List<Worksheet> sheets = new List<Worksheet>();
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int column = 0; column < row.Length; column++)
                        {
                            row[column] = reader.GetValue(column);
                        }
                        rows.Add(row);
                    }
                    sheets.Add(new Worksheet(reader.Name, rows));
                } while (reader.NextResult());
            }
            Worksheets = new Worksheets(sheets);
            ActiveSheet = sheets[0];
            using (FileStream stream = File.OpenRead(fileName))
            {
                if (stream.ReadByte() == 'P' && stream.ReadByte() == 'K')
                {
                    stream.Position = 0;
                    using (ZipArchive package = new ZipArchive(stream))
                    {
                        ReadPackage(package, sheets);
                    }
                }
            }
        }

        /// <summary>
        /// The workbook part lists the sheets, each with the relationship to its part, and its
        /// view holds the 0-based active tab. A sheet's hyperlinks point through the sheet's own
        /// relationships to their external targets.
        /// </summary>
        private void ReadPackage(ZipArchive package, List<Worksheet> sheets)
        {
            XDocument workbook = ReadPart(package, "xl/workbook.xml");
            Dictionary<string, string> parts = ReadRelationships(package, "xl/_rels/workbook.xml.rels");
            List<XElement> sheetElements = workbook.Descendants(Main + "sheet").ToList();
            XElement view = workbook.Descendants(Main + "workbookView").FirstOrDefault();
            int activeTab = (int?)view?.Attribute("activeTab") ?? 0;

            for (int index = 0; index < sheetElements.Count; index++)
            {
                Worksheet sheet = sheets.Find(s => s.Name == (string)sheetElements[index].Attribute("name"));
                if (sheet == null)
                {
                    continue;
                }
                if (index == activeTab)
                {
                    ActiveSheet = sheet;
                }

                string target = parts[(string)sheetElements[index].Attribute(Relationship + "id")];
                string partName = target.StartsWith("/") ? target.Substring(1) : "xl/" + target;
                int slash = partName.LastIndexOf('/');
                Dictionary<string, string> links = ReadRelationships(package, partName.Substring(0, slash) + "/_rels/" + partName.Substring(slash + 1) + ".rels");
                foreach (XElement hyperlink in ReadPart(package, partName).Descendants(Main + "hyperlink"))
                {
                    string id = (string)hyperlink.Attribute(Relationship + "id");
                    if (id != null)
                    {
                        sheet.AddHyperlink((string)hyperlink.Attribute("ref"), links[id]);
                    }
                }
            }
        }

        private static XDocument ReadPart(ZipArchive package, string name)
        {
            using (Stream part = package.GetEntry(name).Open())
            {
                return XDocument.Load(part);
            }
        }

        /// <summary>
        /// Each relationship's target by its id; a part without relationships has none.
        /// </summary>
        private static Dictionary<string, string> ReadRelationships(ZipArchive package, string name)
        {
            if (package.GetEntry(name) == null)
            {
                return new Dictionary<string, string>();
            }
            return ReadPart(package, name).Descendants(PackageRelationships + "Relationship")
                .ToDictionary(r => (string)r.Attribute("Id"), r => (string)r.Attribute("Target"));
        }
    }

    public class Worksheets
    {
        private readonly List<Worksheet> _sheets;

        internal Worksheets(List<Worksheet> sheets)
        {
            _sheets = sheets;
        }

        public int Count => _sheets.Count;

        /// <summary>
        /// A 1-based index or a sheet name; an unknown name throws.
        /// </summary>
        public Worksheet this[object index]
        {
            get
            {
                string name = index as string;
                if (name == null)
                {
                    return _sheets[Convert.ToInt32(index) - 1];
                }
                Worksheet sheet = _sheets.Find(s => s.Name == name);
                if (sheet == null)
                {
                    throw new ArgumentException("No worksheet named " + name);
                }
                return sheet;
            }
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<Tuple<int, int>, string> _hyperlinks = new Dictionary<Tuple<int, int>, string>();

        public string Name { get; }
        public Range UsedRange { get; }

        internal Worksheet(string name, List<object[]> rows)
        {
            Name = name;
            UsedRange = new Range(rows, _hyperlinks);
        }

        /// <summary>
        /// Links each cell of a reference such as "D2" or "B2:C4" to the address.
        /// </summary>
        internal void AddHyperlink(string reference, string address)
        {
            string[] corners = reference.Split(':');
            Tuple<int, int> first = ParseCell(corners[0]);
            Tuple<int, int> last = ParseCell(corners[corners.Length - 1]);
            for (int row = first.Item1; row <= last.Item1; row++)
            {
                for (int column = first.Item2; column <= last.Item2; column++)
                {
                    _hyperlinks[Tuple.Create(row, column)] = address;
                }
            }
        }

        /// <summary>
        /// "D2" is row 2, column 4.
        /// </summary>
        private static Tuple<int, int> ParseCell(string cell)
        {
            int letters = cell.TakeWhile(char.IsLetter).Count();
            int column = cell.Take(letters).Aggregate(0, (number, letter) => number * 26 + char.ToUpperInvariant(letter) - 'A' + 1);
            return Tuple.Create(int.Parse(cell.Substring(letters)), column);
        }
    }

    /// <summary>
    /// The cells from the first to the last row and column that hold a value, as in Excel: Cells
    /// and Value2 count from the range's first cell, and each column knows its place in the sheet.
    /// </summary>
    public class Range
    {
        private readonly object[,] _values;
        private readonly Dictionary<Tuple<int, int>, string> _hyperlinks;
        private readonly int _firstRow, _firstColumn;

        internal Range(List<object[]> rows, Dictionary<Tuple<int, int>, string> hyperlinks)
        {
            _hyperlinks = hyperlinks;
            int firstRow = int.MaxValue, firstColumn = int.MaxValue, lastRow = 1, lastColumn = 1;
            for (int row = 0; row < rows.Count; row++)
            {
                for (int column = 0; column < rows[row].Length; column++)
                {
                    if (!IsEmpty(rows[row][column]))
                    {
                        firstRow = Math.Min(firstRow, row + 1);
                        firstColumn = Math.Min(firstColumn, column + 1);
                        lastRow = Math.Max(lastRow, row + 1);
                        lastColumn = Math.Max(lastColumn, column + 1);
                    }
                }
            }
            _firstRow = Math.Min(firstRow, lastRow);
            _firstColumn = Math.Min(firstColumn, lastColumn);
            int rowCount = lastRow - _firstRow + 1, columnCount = lastColumn - _firstColumn + 1;

            _values = (object[,])Array.CreateInstance(typeof(object), new[] { rowCount, columnCount }, new[] { 1, 1 });
            for (int row = 0; row < rowCount && _firstRow + row - 1 < rows.Count; row++)
            {
                object[] cells = rows[_firstRow + row - 1];
                for (int column = 0; column < columnCount && _firstColumn + column - 1 < cells.Length; column++)
                {
                    object value = cells[_firstColumn + column - 1];
                    _values[row + 1, column + 1] = IsEmpty(value) ? null : value;
                }
            }
            Rows = new RangeRows(rowCount);
            Columns = new RangeColumns(columnCount, _firstColumn);
        }

        public RangeRows Rows { get; }
        public RangeColumns Columns { get; }

        /// <summary>
        /// Every value of the range, based at 1.
        /// </summary>
        public object[,] Value2 => (object[,])_values.Clone();

        [IndexerName("Cells")]
        public Cell this[int row, int column]
        {
            get
            {
                string address;
                _hyperlinks.TryGetValue(Tuple.Create(_firstRow + row - 1, _firstColumn + column - 1), out address);
                return new Cell(_values[row, column], address);
            }
        }

        private static bool IsEmpty(object value)
        {
            return value == null || value is DBNull || (value is string text && text.Length == 0);
        }
    }

    public class RangeRows
    {
        internal RangeRows(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }

    public class RangeColumns
    {
        private readonly int _firstColumn;

        internal RangeColumns(int count, int firstColumn)
        {
            Count = count;
            _firstColumn = firstColumn;
        }

        public int Count { get; }

        /// <summary>
        /// The index counts from the range's first column; the column's number is its place in the sheet.
        /// </summary>
        public RangeColumn this[int index] => new RangeColumn(_firstColumn + index - 1);
    }

    public class RangeColumn
    {
        internal RangeColumn(int column)
        {
            Column = column;
        }

        public int Column { get; }
    }

    public class Cell
    {
        internal Cell(object value, string address)
        {
            Text = Convert.ToString(value);
            Hyperlinks = new Hyperlinks(address);
        }

        public string Text { get; }
        public Hyperlinks Hyperlinks { get; }
    }

    /// <summary>
    /// A cell's hyperlinks: one when it has an address, none otherwise.
    /// </summary>
    public class Hyperlinks
    {
        private readonly string _address;

        internal Hyperlinks(string address)
        {
            _address = address;
        }

        public int Count => _address == null ? 0 : 1;

        /// <summary>
        /// 1-based, as in Excel.
        /// </summary>
        public Hyperlink this[int index] => index == 1 && _address != null ? new Hyperlink(_address) : throw new ArgumentOutOfRangeException(nameof(index));
    }

    public class Hyperlink
    {
        internal Hyperlink(string address)
        {
            Address = address;
        }

        public string Address { get; }
    }
}
