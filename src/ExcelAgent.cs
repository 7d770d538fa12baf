/*
 * Fills an .xls template through NPOI. Open loads the workbook, CreateNewSheet renames its first
 * sheet, makes it current and sets FileName in the temp folder, the writers fill that sheet, and
 * Save writes it out. Calls must follow that order, since a write made earlier meets a null
 * workbook or sheet. After Close, Save throws.
 */
using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace WPFExcelReport
{
    /// <summary>
    /// Writes an .xls workbook. Cells are counted from 1, x the row and y the column.
    /// </summary>
    public class ExcelAgent
    {
        public string Company;
        public string strExcelFile;
        public string FileName;
        private HSSFWorkbook workbook;
        private ISheet sheet;

        public void Open(string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                workbook = new HSSFWorkbook(file);
            }
        }

        /// <summary>
        /// The template's first sheet becomes sheetName; the workbook is to be saved as docNo.xls in the temp folder.
        /// </summary>
        public void CreateNewSheet(string sheetName, string docType, string docNo, string date, string user)
        {
            workbook.SetSheetName(0, sheetName);
            sheet = workbook.GetSheetAt(0);
            FileName = Path.Combine(Path.GetTempPath(), docNo + ".xls");
        }

        private ICell Cell(int x, int y)
        {
            // Shifts to NPOI's 0-based indexes and creates a missing row or cell, so Cell(5, 1) is
            // row index 4, cell 0, made blank if new.
            IRow row = sheet.GetRow(x - 1) ?? sheet.CreateRow(x - 1);
            return row.GetCell(y - 1) ?? row.CreateCell(y - 1);
        }

        public void DataTableToExcel(DataTable table, int x, int y)
        {
            for (int i = 0; i < table.Rows.Count; i++)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    // Table cell (i, j) lands at (x + i, y + j), always as text; DBNull becomes
                    // "".
                    Cell(x + i, y + j).SetCellValue(table.Rows[i][j].ToString());
                }
            }
        }

        public void BatchConvert2Number(int x1, int y1, int x2, int y2)
        {
            // Both ranges are inclusive and missing cells get created. Only text cells that
            // double.TryParse reads in the current culture become numbers, so "1250.5" becomes
            // 1250.5 and "V1" stays text.
            for (int x = x1; x <= x2; x++)
            {
                for (int y = y1; y <= y2; y++)
                {
                    ICell cell = Cell(x, y);
                    double number;
                    if (cell.CellType == CellType.String && double.TryParse(cell.StringCellValue, out number))
                    {
                        cell.SetCellValue(number);
                    }
                }
            }
        }

        public void SetCellValue(int x, int y, string value, bool asNumber)
        {
            if (asNumber)
            {
                Cell(x, y).SetCellValue(Convert.ToDouble(value));
            }
            else
            {
                Cell(x, y).SetCellValue(value);
            }
        }

        public void Save(string path)
        {
            // An empty path saves to the FileName set by CreateNewSheet; File.Create overwrites an
            // existing file.
            using (FileStream file = File.Create(path == "" ? FileName : path))
            {
                workbook.Write(file);
            }
        }

        public void Close()
        {
            workbook?.Close();
            workbook = null;
        }

        /// <summary>
        /// Closes the workbook still held here when it is the one of that name.
        /// </summary>
        public void CheckWorkBook(string name)
        {
            if (workbook != null && Path.GetFileNameWithoutExtension(FileName) == name)
            {
                Close();
            }
        }
    }
}
