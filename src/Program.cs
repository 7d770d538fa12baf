/*
 * Works from the command line. "update" writes two remarks for one order position. Anything else,
 * or no arguments, queries positions by up to four filters, prints each row tab-separated and
 * writes the Excel report from the same DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

namespace WPFExcelReport
{
    /// <summary>
    /// WPFExcelReport.exe report [ABPAUFKRS] [ABPAUFLFD] [ABPANRKR] [ABPAENDBEN]
    /// WPFExcelReport.exe update ABPAUFKRS ABPAUFLFD ABPAUFPOS ABABEM1 ABABEM2
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            DORBEVELData data = new DORBEVELData(new OracleConnection(), new IntexReptServBLClient());
            DataTable table = new DataTable();
            // Only an exact, case-sensitive "update" picks update mode.
            if (args.Length > 0 && args[0] == "update")
            {
                foreach (string column in new[] { "ABPAUFKRS", "ABPAUFLFD", "ABPAUFPOS", "ABABEM1", "ABABEM2" })
                {
                    table.Columns.Add(column);
                }
                // Values go to columns by position, so the argument order must match the column
                // list; fewer than six arguments throws IndexOutOfRangeException.
                data.UpdateABAUFM(table.Rows.Add(args[1], args[2], args[3], args[4], args[5]));
                return;
            }
            // A filter left out takes its "all" value.
            string[] all = { "  ", "000000", "AA", "AAAAAAAA" };
            object[] values = new object[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                // args[0] is the mode, so filter i comes from args[i + 1]; with args {"report",
                // "V2"} the row is V2, "000000", "AA", "AAAAAAAA".
                values[i] = args.Length > i + 1 ? args[i + 1] : all[i];
            }
            foreach (string column in new[] { "ABPAUFKRS", "ABPAUFLFD", "ABPANRKR", "ABPAENDBEN" })
            {
                table.Columns.Add(column);
            }
            DataRow dwInput = table.Rows.Add(values);
            DataSet dsResult = data.BuildData(dwInput);
            foreach (DataTable positions in dsResult.Tables)
            {
                foreach (DataRow position in positions.Rows)
                {
                    Console.WriteLine(string.Join("\t", position.ItemArray));
                }
            }
            // BaseReport's constructor reads dsSource, which carries the positions printed above.
            Dictionary<string, object> dicParameter = new Dictionary<string, object>();
            dicParameter["DocType"] = "AB";
            dicParameter["Company"] = "GARRALIA";
            dicParameter["ExcelFile"] = "GARRALIA\\GARRALIAStandard.xls";
            dicParameter["dsSource"] = dsResult;
            new DORBEVELReport(dicParameter).WriteExcelReport("xls");
        }
    }
}
