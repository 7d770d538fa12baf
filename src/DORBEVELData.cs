/*
 * Reads open production order positions from Oracle through one joined query and returns them as a
 * DataSet with a single table named ABPOS. BuildData is the entry point that produces this
 * DataSet. GetABPOS builds the filtered SQL from one input row and runs it through Connect2Proxy,
 * which it inherits from BaseFunction. UpdateABAUFM passes a row on to INTEXDBC to be written.
 * INTEXDBC is created only by the Oracle-connection constructor, so BuildData and UpdateABAUFM
 * depend on that constructor.
 */
using System.Data;
using System.Data.OracleClient;
using System.Data.Sql;
using System.Windows;
using System.Windows.Controls;

using System.Diagnostics;
using System;

using INTEX.DataBase;
using INTEX.DataBase.Tools;
using System.Collections.Generic;

namespace WPFExcelReport
{
    public class DORBEVELData : BaseFunction
    {
        /// <summary>
        /// Assigned only in the constructor that takes an OracleConnection and a proxy; the
        /// parameterless and dictionary constructors leave it null.
        /// </summary>
        private INTEXDBC INTEXDBC;
        private SETINTEXDB INTEXDB = new SETINTEXDB();

        public DORBEVELData()
                : base()
        {

        }

        // DB 連線
        public DORBEVELData(OracleConnection _OracleDB, IntexReptServBLClient _proxy, string userID = "        ")
            : base(_OracleDB, _proxy, userID)
        {
            // The helper works on the same connection and proxy that are handed to the base class.
            INTEXDBC = new INTEXDBC(_OracleDB, _proxy);
        }
        
        // Web 連線
        public DORBEVELData(Dictionary<string, object> DicGlobalPara)
                : base(DicGlobalPara)
        {

        }

        #region "GetABPOS" 單身
        /// <summary>
        /// Each of the four filter values read from dwABPOS narrows the query, unless it equals its
        /// wildcard value, which switches that condition off.
        /// </summary>
        public DataSet GetABPOS(DataRow dwABPOS)
        {
            string TableName = "ABPOS";
            DataSet n_ds_XtraABPOS;

            DataSet ds_send_to_AX = new DataSet();

            // Single quotes are doubled so each value can sit inside an SQL string literal.
            // ABPAUFKRS is not trimmed, so its wildcard test against two spaces uses the raw
            // column text: "  " matches every order key, while a trimmed value would have been "".
            string ABPAUFKRS = dwABPOS["ABPAUFKRS"].ToString().Replace("'", "''");
            string ABPAUFLFD = dwABPOS["ABPAUFLFD"].ToString().Trim().Replace("'", "''");
            string ABPANRKR = dwABPOS["ABPANRKR"].ToString().Trim().Replace("'", "''");
            string ABPAENDBEN = dwABPOS["ABPAENDBEN"].ToString().Trim().Replace("'", "''");
            try
            {
                orlReadCommand = OracleDB.CreateCommand();
                // Returns only open rows (blank ABPERLKZ) for client '00' and order type 'VA',
                // joined to ABAUFM line '0001'. Quantities are stored in hundredths, so 12345
                // becomes 123.45. The wildcard values '000000', 'AA' and 'AAAAAAAA' make their OR
                // branch true and disable that filter.
                orlReadCommand.CommandText =
                  "SELECT TRIM(D.LSLIEFNA) AS LSLIEFNA,TRIM(D.LSNAME1) AS FACTORY,TRIM(C.ABKARTSB) AS ABKARTSB,"
                  +
                  "TRIM(E.HRNNAME) AS STAFF,"
                  +
                  " A.ABPAUFKRS,A.ABPAUFLFD,A.ABPAUFPOS,"
                  +
                  " A.ABPART,A.ABPVAR,A.ABPFARBE,F.WAFBEZ AS COLOR, "
                  +
                  " A.ABPBESCHICH,A.ABPSOLLMENGE1*0.01 AS ABPSOLLMENGE1,A.ABPSOLLMENGE5*0.01 AS ABPSOLLMENGE5, "
                  +
                  " A.ABPSOLLMENGE7*0.01 AS ABPSOLLMENGE7, "
                  +
                  " A.ABPSTARTDAT,A.ABPLIEFDAT,B.ABABEM1,B.ABABEM2 "
                  +
                  "  FROM ABPOS A, ABAUFM B,ABKOPF C,LIEFDAT D,HRSTAMM E,WAFARBEN F " 
                  +
                  " WHERE A.ABPMANDANT='00' " 
                  + 
                  " AND A.ABPERLKZ=' ' "
                  + 
                  " AND A.ABPMANDANT = B.ABAMANDANT " 
                  + 
                  " AND A.ABPAUFKRS=B.ABAAUFKRS AND A.ABPAUFLFD=B.ABAAUFLFD AND A.ABPAUFPOS=B.ABAAUFPOS "
                  +
                  " AND B.ABAAPOS='0001' AND A.ABPAUFART='VA' AND A.ABPMANDANT = C.ABKMANDANT "
                  +
                  " AND A.ABPAUFKRS = C.ABKAUFKRS AND A.ABPAUFLFD = C.ABKAUFLFD  "
                  +
                  " AND C.ABKMANDANT = E.HRMANDANT AND C.ABKARTSB = E.HRBENID "
                  +
                  " AND A.ABPMANDANT = F.WAFMANDANT AND A.ABPART = F.WAFART " 
                  + 
                  " AND A.ABPFARBE = F.WAFZUSATZ AND F.WAFZUART = 'F' "
                  +
                  " AND A.ABPMANDANT = D.LSMANDANT AND A.ABPLIEFNR = D.LSLIEFNR " 
                  + 
                  " AND (A.ABPAUFKRS = '" + ABPAUFKRS + "' OR '"+ ABPAUFKRS + "' = '  ') "
                  +
                  " AND (A.ABPAUFLFD = '" + ABPAUFLFD + "' OR '" + ABPAUFLFD + "' = '000000') "
                  +
                  " AND (trim(D.LSLIEFNA) = '" + ABPANRKR + "' OR '" + ABPANRKR + "' = 'AA' ) "
                  +
                  " AND (trim(C.ABKARTSB) = '" + ABPAENDBEN + "' OR '" + ABPAENDBEN + "' = 'AAAAAAAA' ) "
                  +
                  " ORDER BY A.ABPAUFKRS,A.ABPAUFLFD,A.ABPAUFPOS ";

                n_ds_XtraABPOS = Connect2Proxy(orlReadCommand);
                // The table is renamed only when the proxy returned one, so callers can look the
                // result up as "ABPOS".
                if (n_ds_XtraABPOS.Tables.Count > 0)
                {
                    n_ds_XtraABPOS.Tables[0].TableName = TableName;
                }
                ds_send_to_AX.Merge(n_ds_XtraABPOS);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller receives an empty DataSet.
                ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex);
            }
            return ds_send_to_AX;
        }
        #endregion

        /// <summary>
        /// Returns the ABPOS DataSet for the input row, or an empty set after logging if anything
        /// fails.
        /// </summary>
        public DataSet BuildData(DataRow dwInput)
        {
            DataSet n_ds_Head;
            DataSet ds_send_to_AX = new DataSet();      // 此變數 要傳到 AX 去用的
            try
            {
                n_ds_Head = INTEXDBC.QueryABPOS(dwInput, 4);

                // n_ds_Head is reassigned here, so only the GetABPOS result is merged into the
                // returned set.
                n_ds_Head = GetABPOS(dwInput);
                ds_send_to_AX.Merge(n_ds_Head);
            }
            catch (Exception ex)
            {
                ReflectionStudio.Core.Events.Tracer.Error(ex.StackTrace, ex);
            }
            return ds_send_to_AX;
        }

        /// <summary>
        /// Calls INTEXDBC.UpdateABAUFM with the fixed arguments 1 and "50.24". The call has no try
        /// block, so any exception, including one caused by a null INTEXDBC, reaches the caller.
        /// </summary>
        public void UpdateABAUFM(DataRow dwInput)
        {
            INTEXDBC.UpdateABAUFM(dwInput, 1, "50.24");
        }
    }
}
