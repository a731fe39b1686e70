// Stand-in for Syncfusion.XlsIO.Base (not served here): the workbook the events-log Excel export
// fills and saves. Cells hold values in memory; SaveAs writes an .xlsx file through MiniExcel.
using System;
using System.Collections.Generic;
using System.Linq;
using MiniExcelLibs;

namespace Syncfusion.XlsIO;

public enum ExcelVersion
{
    Excel2013,
}

public interface IApplication
{
    IWorkbooks Workbooks { get; }
}

public interface IWorkbooks
{
    IWorkbook this[int index] { get; }

    IWorkbook Create();
}

public interface IWorkbook
{
    IWorksheet ActiveSheet { get; }

    void SaveAs(string fileName);
}

public interface IWorksheet
{
    /// <summary>
    /// The whole sheet; its indexer gives one cell, rows and columns counted from 1.
    /// </summary>
    IRange Range { get; }
}

public interface IRange
{
    object Value { get; set; }

    IRange[] Cells { get; }

    IRange this[int row, int column] { get; }
}

public class ExcelEngine : IDisposable
{
    public IApplication Excel { get; } = new Application();

    /// <summary>
    /// Does nothing in this stub, unlike Syncfusion's ExcelEngine, whose Dispose releases the
    /// engine and its workbooks.
    /// </summary>
    public void Dispose()
    {
    }

    private sealed class Application : IApplication
    {
        public IWorkbooks Workbooks { get; } = new WorkbookCollection();
    }

    private sealed class WorkbookCollection : IWorkbooks
    {
        private readonly List<IWorkbook> _workbooks = new List<IWorkbook>();

        public IWorkbook this[int index] => _workbooks[index];

        public IWorkbook Create()
        {
            var workbook = new Workbook();
            _workbooks.Add(workbook);
            return workbook;
        }
    }

    private sealed class Workbook : IWorkbook
    {
        private readonly Worksheet _sheet = new Worksheet();

        public IWorksheet ActiveSheet => _sheet;

        /// <summary>
        /// Writes the sheet's used rows and columns; empty cells stay empty.
        /// </summary>
        public void SaveAs(string fileName)
        {
            int rowCount = _sheet.Values.Keys.Select(k => k.Row).DefaultIfEmpty(0).Max();
            int columnCount = _sheet.Values.Keys.Select(k => k.Column).DefaultIfEmpty(0).Max();
            var rows = new List<Dictionary<string, object>>();
            for (int row = 1; row <= rowCount; row++)
            {
                var values = new Dictionary<string, object>();
                for (int column = 1; column <= columnCount; column++)
                {
                    _sheet.Values.TryGetValue((row, column), out object value);
                    values.Add("C" + column, value);
                }
                rows.Add(values);
            }
            MiniExcel.SaveAs(fileName, rows, printHeader: false, excelType: ExcelType.XLSX, overwriteFile: true);
        }
    }

    private sealed class Worksheet : IWorksheet
    {
        internal readonly Dictionary<(int Row, int Column), object> Values = new Dictionary<(int Row, int Column), object>();

        public IRange Range => new Cell(this, 1, 1);
    }

    private sealed class Cell : IRange
    {
        private readonly Worksheet _sheet;
        private readonly int _row;
        private readonly int _column;

        internal Cell(Worksheet sheet, int row, int column)
        {
            _sheet = sheet;
            _row = row;
            _column = column;
        }

        public object Value
        {
            get => _sheet.Values.TryGetValue((_row, _column), out object value) ? value : null;
            set => _sheet.Values[(_row, _column)] = value;
        }

        /// <summary>
        /// Gives only this one cell, even for the sheet's Range, where Syncfusion gives every cell
        /// that the range covers.
        /// </summary>
        public IRange[] Cells => new IRange[] { this };

        public IRange this[int row, int column] => new Cell(_sheet, row, column);
    }
}
