/*
 * Builds an Excel report from the ABPOS table of the base class's dsSource and opens it in Excel.
 * WriteExcelReport names the file "AB" plus the current date and calls LocalFile. LocalFile calls
 * CreateFile, which opens the GARRALIAStandard.xls template, adds a sheet and has FillInExcelData
 * write the rows before saving. LocalFile then moves the saved file into C:\IntexReport\Planning
 * and starts Excel on it. Each step logs its exceptions with Tracer and does not rethrow them, so
 * a failure ends the report without reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.OracleClient;
using System.Data;
using System.Resources;
using System.Diagnostics;
using System.IO;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core;



namespace WPFExcelReport
{
    class DORBEVELReport : BaseReport
    {
        public OracleConnection OracleDB;

        public IntexReptServBLClient proxy;

        private Dictionary<string, object> dicParameter;
        public DataSet dsResult;

        private string ABPAUFFKRS;
        private string ABPAUFFLFD;
        private string ABPAUFFPOS;

        private string WBBTP;

        private string DocType;
        private string strCompany;
        private string strExcelFile;

        string Today 
        { 
          get
          {
              DateTime dt = DateTime.Now;
              // Month and day get a "00" prefix before Right takes two characters, so the string
              // is never too short: month 3 becomes "003".
              return dt.Year.ToString() + base.Right("00" + dt.Month.ToString(), 2) + base.Right("00" + dt.Day.ToString(), 2);
          }
        }

        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet setUI = new DataSet();

        string CellName = "";
        string CellValue = "";

        public DORBEVELReport()
        {
        
        }

        /// <summary>
        /// Each of the keys DocType, Company and ExcelFile must be present with a non-null value,
        /// or construction throws.
        /// </summary>
        public DORBEVELReport(Dictionary<string, object> dicParameter)
            : base(dicParameter)
        {
            this.DocType = dicParameter["DocType"].ToString().Trim();
            this.strCompany = dicParameter["Company"].ToString().Trim();
            this.strExcelFile = dicParameter["ExcelFile"].ToString().Trim();
        }

        /// <summary>
        /// The columns argument is not read. xStart and yStart are passed on to DataTableToExcel as
        /// the place to start writing.
        /// </summary>
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 4, int yStart = 1)
        {
            try
            {
                DataTable table = setSource.Tables["ABPOS"];
                // The fixed string columns set which fields reach the sheet and in what order.
                DataTable outtable = new DataTable();

                outtable.Columns.Add("FACTORY", typeof(string));
                outtable.Columns.Add("STAFF", typeof(string));
                outtable.Columns.Add("ABPAUFKRS", typeof(string));
                outtable.Columns.Add("ABPAUFLFD", typeof(string));
                outtable.Columns.Add("ABPAUFPOS", typeof(string));
             
                outtable.Columns.Add("ABPART", typeof(string));
                outtable.Columns.Add("ABPFARBE", typeof(string));
                outtable.Columns.Add("COLOR", typeof(string));
                outtable.Columns.Add("ABPBESCHICH", typeof(string));
                outtable.Columns.Add("ABPSOLLMENGE1", typeof(string));
                outtable.Columns.Add("ABPSOLLMENGE5", typeof(string));
                outtable.Columns.Add("ABPSOLLMENGE7", typeof(string));
                outtable.Columns.Add("ABPSTARTDAT", typeof(string));
                outtable.Columns.Add("ABPLIEFDAT", typeof(string));
                outtable.Columns.Add("ABABEM1", typeof(string));
                outtable.Columns.Add("ABABEM2", typeof(string));

                // With MissingSchemaAction.Ignore, source columns outside this list are dropped.
                // Listed columns the source lacks stay null, which ToString turns into "".
                // outtable has no primary key, so every source row is appended.
                outtable.Merge(table, false, MissingSchemaAction.Ignore);

                // The five free-text columns are passed through GetGB2312Value and trimmed. The
                // other columns are written as they came.
                foreach (DataRow row in outtable.Rows)
                {
                    row["FACTORY"] = GetGB2312Value(row["FACTORY"].ToString()).Trim();
                    row["STAFF"] = GetGB2312Value(row["STAFF"].ToString()).Trim();
                    row["COLOR"] = GetGB2312Value(row["COLOR"].ToString()).Trim();
                    row["ABABEM1"] = GetGB2312Value(row["ABABEM1"].ToString()).Trim();
                    row["ABABEM2"] = GetGB2312Value(row["ABABEM2"].ToString()).Trim();
                }    

                exAgent.DataTableToExcel(outtable, xStart, yStart);
                int RowCount = outtable.Rows.Count;

                // The end row of this conversion range follows the data: 3 rows give 7.
                exAgent.BatchConvert2Number(4, 10, RowCount + 4, 12);
                exAgent.SetCellValue(3, 1, "", false);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

      

        public override void WriteExcelReport(string fileType)
        {
            try
            {
                // This replaces any ExcelFile value given to the constructor. fileType is not
                // used.
                strExcelFile = "GARRALIA\\GARRALIAStandard.xls";

                filename = "AB" + Today;

                exAgent.CheckWorkBook(this.filename);

                LocalFile(filename);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        /// <summary>
        /// 建立文件
        /// </summary>
        /// <param name="orderno"></param>
        /// <returns></returns>
        private string CreateFile(string orderno)
        {
            string fileName = "";
            string numb = "AB0305DOC";
            string startupPath = Path.Combine(ReflectionStudio.Core.PathHelper.ApplicationPath, "Report\\GARRALIA\\GARRALIAStandard.xls");
            try
            {
                // The template is found relative to the application path, not through
                // strExcelFile.
                exAgent.Open(startupPath);

                exAgent.Company = this.strCompany;
                exAgent.strExcelFile = this.strExcelFile;

                exAgent.CreateNewSheet(orderno, numb, orderno.Replace(".xls",""), "", "");
                // The returned path comes from exAgent after the new sheet is created. If an
                // exception occurs before this line, the method returns "".
                fileName = exAgent.FileName;
                FillInExcelData(null, dsSource,5,1);
                exAgent.Save("");
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            finally
            {
                // The workbook is closed here, also after an error, so LocalFile can move the saved file.
                exAgent.Close();
            }
            return fileName;
        }
        

        /// <summary>
        /// 写完数据以后保存，然后在本地打开
        /// </summary>
        /// <param name="ordernumber"></param>
        private void LocalFile(string ordernumber)
        {
            string orderno = ordernumber + ".xls";
            string Tempfile = @"C:\Windows\Temp\" + orderno;
            string destPath = "";
            try
            {
               destPath =  CreateFile(orderno);
               // The first Tempfile value is replaced here, so only this folder is used.
               Tempfile = @"C:\IntexReport\Planning\" + orderno;
               // File.Move throws when the destination already exists, so an earlier report with
               // the same name is deleted first.
               if (File.Exists(Tempfile))
               {
                   File.Delete(Tempfile);
               }
               // If CreateFile failed and returned "", Move throws. The error is logged and Excel
               // is not started.
               System.IO.File.Move(destPath, Tempfile);

               System.Diagnostics.Process.Start("EXCEL.EXE", Tempfile);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            finally
            {
                // After a successful move destPath no longer exists, so this only removes a saved
                // file left behind by a failed move.
                if (File.Exists(destPath))
                {
                    File.Delete(destPath);
                }
            }
        }       
    }
}
