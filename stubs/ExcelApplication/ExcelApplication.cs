// A STAND-IN FOR EXCEL, not part of the program. Excel is a host program that these machines
// lack, and Mono cannot start a COM class by its ProgId, so ExcelReader never starts Excel here.
// This library answers the members of Excel's late-bound object model that ExcelReader,
// ExcelCellReader and ExcelCachedReader reach through DispatchHelper, and hands the reading of
// .xls and .xlsx files to the ExcelDataReader package. Only tests and tries put an Application
// where ExcelReader keeps Excel (its private fields _ExcelApp and _disHelper).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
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
        public Worksheets Worksheets { get; }
        public Worksheet ActiveSheet => Worksheets[1];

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
        public string Name { get; }
        public Range UsedRange { get; }

        internal Worksheet(string name, List<object[]> rows)
        {
            Name = name;
            UsedRange = new Range(rows);
        }
    }

    /// <summary>
    /// The cells from A1 to the last row and column that hold a value.
    /// </summary>
    public class Range
    {
        private readonly object[,] _values;

        internal Range(List<object[]> rows)
        {
            int rowCount = 1, columnCount = 1;
            for (int row = 0; row < rows.Count; row++)
            {
                for (int column = 0; column < rows[row].Length; column++)
                {
                    if (!IsEmpty(rows[row][column]))
                    {
                        rowCount = Math.Max(rowCount, row + 1);
                        columnCount = Math.Max(columnCount, column + 1);
                    }
                }
            }

            _values = (object[,])Array.CreateInstance(typeof(object), new[] { rowCount, columnCount }, new[] { 1, 1 });
            for (int row = 0; row < Math.Min(rowCount, rows.Count); row++)
            {
                for (int column = 0; column < Math.Min(columnCount, rows[row].Length); column++)
                {
                    _values[row + 1, column + 1] = IsEmpty(rows[row][column]) ? null : rows[row][column];
                }
            }
            Rows = new RangeRows(rowCount);
            Columns = new RangeColumns(columnCount);
        }

        public RangeRows Rows { get; }
        public RangeColumns Columns { get; }

        /// <summary>
        /// Every value of the range, based at 1.
        /// </summary>
        public object[,] Value2 => (object[,])_values.Clone();

        [IndexerName("Cells")]
        public Cell this[int row, int column] => new Cell(_values[row, column]);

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
        internal RangeColumns(int count)
        {
            Count = count;
        }

        public int Count { get; }

        public RangeColumn this[int index] => new RangeColumn(index);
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
        internal Cell(object value)
        {
            Text = Convert.ToString(value);
        }

        public string Text { get; }

        /// <summary>
        /// The package gives no hyperlinks.
        /// </summary>
        public Hyperlinks Hyperlinks { get; } = new Hyperlinks();
    }

    public class Hyperlinks
    {
        public int Count => 0;
    }
}
