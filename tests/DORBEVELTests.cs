/*
 * xUnit tests that query the sample database through DORBEVELData and check which positions each
 * filter returns. They also write the report and read it back with NPOI, and update remarks and
 * then query again. Filter builds the one-row input, whose defaults are the "all" values.
 * Positions lists the ABPOS rows as ABPAUFKRS-ABPAUFLFD-ABPAUFPOS keys. The update test leaves its
 * new remarks in the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace WPFExcelReport.Tests
{
    /// <summary>
    /// Runs on the sample rows of stubs/erp.sql, which stubs/erpdb.sh loads.
    /// </summary>
    public class DORBEVELTests
    {
        private static DataRow Filter(string ABPAUFKRS = "  ", string ABPAUFLFD = "000000", string ABPANRKR = "AA", string ABPAENDBEN = "AAAAAAAA")
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "ABPAUFKRS", "ABPAUFLFD", "ABPANRKR", "ABPAENDBEN" })
            {
                table.Columns.Add(column);
            }
            return table.Rows.Add(ABPAUFKRS, ABPAUFLFD, ABPANRKR, ABPAENDBEN);
        }

        private static DORBEVELData Data()
        {
            return new DORBEVELData(new OracleConnection(), new IntexReptServBLClient());
        }

        private static string Positions(DataSet dsResult)
        {
            // Joins with commas in row order, e.g. "V1-000101-0001,V1-000101-0002".
            return string.Join(",", dsResult.Tables["ABPOS"].Rows.Cast<DataRow>()
                .Select(row => row["ABPAUFKRS"] + "-" + row["ABPAUFLFD"] + "-" + row["ABPAUFPOS"]));
        }

        [Fact]
        public void BuildDataGivesTheOpenVAPositions()
        {
            // With every filter at "all", three positions across two orders are expected.
            Assert.Equal("V1-000101-0001,V1-000101-0002,V2-000202-0001", Positions(Data().BuildData(Filter())));
        }

        [Theory]
        [InlineData("V2", "000000", "AA", "AAAAAAAA", "V2-000202-0001")]
        [InlineData("  ", "000202", "AA", "AAAAAAAA", "V2-000202-0001")]
        [InlineData("  ", "000000", "HUAFANG", "AAAAAAAA", "V1-000101-0001,V1-000101-0002")]
        [InlineData("  ", "000000", "AA", "WANG", "V2-000202-0001")]
        [InlineData("V'", "000000", "AA", "AAAAAAAA", "")]
        public void GetABPOSFiltersByEachValueUnlessItIsAll(string ABPAUFKRS, string ABPAUFLFD, string ABPANRKR, string ABPAENDBEN, string expected)
        {
            // Uses the dictionary constructor, passing the connection and client under the keys
            // "OracleDB" and "proxy".
            Dictionary<string, object> DicGlobalPara = new Dictionary<string, object>
            {
                { "OracleDB", new OracleConnection() }, { "proxy", new IntexReptServBLClient() }
            };
            DataSet dsResult = new DORBEVELData(DicGlobalPara).GetABPOS(Filter(ABPAUFKRS, ABPAUFLFD, ABPANRKR, ABPAENDBEN));
            Assert.Equal(expected, Positions(dsResult));
        }

        [Fact]
        public void WriteExcelReportSavesAPositionARowFromRow5()
        {
            DateTime now = DateTime.Now;
            // The expected report name is "AB" plus today's date as yyyyMMdd.
            string orderno = "AB" + now.ToString("yyyyMMdd") + ".xls";
            string report = @"C:\IntexReport\Planning\" + orderno;
            // Deleting first makes the later move read this run's file; File.Delete ignores a file
            // that is not there.
            File.Delete(report);
            Dictionary<string, object> dicParameter = new Dictionary<string, object>
            {
                { "DocType", "AB" }, { "Company", "GARRALIA" }, { "ExcelFile", "GARRALIA\\GARRALIAStandard.xls" },
                { "dsSource", Data().BuildData(Filter()) }
            };
            new DORBEVELReport(dicParameter).WriteExcelReport("xls");

            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), orderno)));
            // Mono's MONO_IOMAP maps backslashes only where a file is opened, so the report was moved to a
            // file of that very name; it is moved once more to a name that opens the same way everywhere.
            string copy = Path.Combine(Path.GetTempPath(), "DORBEVELTests.xls");
            // File.Move throws when the target exists, hence the delete.
            File.Delete(copy);
            File.Move(report, copy);
            ISheet sheet;
            using (FileStream file = File.OpenRead(copy))
            {
                sheet = new HSSFWorkbook(file).GetSheetAt(0);
            }
            // NPOI rows and cells are 0-based, so GetRow(4) is sheet row 5, the first position's
            // row; row 3's first cell is empty text and row 4's is the header.
            Assert.Equal("", sheet.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal("FACTORY", sheet.GetRow(3).GetCell(0).StringCellValue);
            Assert.Equal(new[] { "华纺织厂", "Li Ming", "V1", "000101", "0001", "SHIRT01", "RED", "Red" },
                sheet.GetRow(4).Cells.Take(8).Select(cell => cell.StringCellValue.Trim()));
            // After the first nine cells, the next three must be numbers, not text.
            Assert.Equal(new[] { 1250.5, 10, 5 }, sheet.GetRow(4).Cells.Skip(9).Take(3).Select(cell => cell.NumericCellValue));
            Assert.Equal("Urgent", sheet.GetRow(4).GetCell(14).StringCellValue);
            // The third position lands on row 7, one row per position, and nothing follows it.
            Assert.Equal("V2", sheet.GetRow(6).GetCell(2).StringCellValue);
            Assert.Null(sheet.GetRow(7));
        }

        [Fact]
        public void UpdateABAUFMChangesTheRemarksThatTheQueryShows()
        {
            // Rows[1] is the second position of order V1-000101.
            DataRow position = Data().BuildData(Filter("V1", "000101")).Tables["ABPOS"].Rows[1];
            position["ABABEM1"] = "Rush";
            position["ABABEM2"] = "Blue labels";
            Data().UpdateABAUFM(position);

            DataRow updated = Data().BuildData(Filter("V1", "000101")).Tables["ABPOS"].Rows[1];
            // Trim removes any padding the column gives back.
            Assert.Equal("Rush", updated["ABABEM1"].ToString().Trim());
            Assert.Equal("Blue labels", updated["ABABEM2"].ToString().Trim());
        }
    }
}
