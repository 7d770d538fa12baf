/*
 * Keeps the Oracle connection and report-service client set by a constructor, and forwards a
 * command's SQL text and parameters to that client to get a DataSet back.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

namespace WPFExcelReport
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand;

        public BaseFunction()
        {

        }

        public BaseFunction(OracleConnection _OracleDB, IntexReptServBLClient _proxy, string userID = "        ")
        {
            OracleDB = _OracleDB;
            proxy = _proxy;
        }

        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            // The dictionary needs the keys "OracleDB" and "proxy"; a missing key or a value of
            // another type throws.
            OracleDB = (OracleConnection)DicGlobalPara["OracleDB"];
            proxy = (IntexReptServBLClient)DicGlobalPara["proxy"];
        }

        /// <summary>
        /// Hands the command's text and parameters to the report service, which runs them on the ERP database.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand command)
        {
            // Needs proxy set by a constructor: the parameterless one leaves it null.
            return proxy.RunSQL(command.CommandText, command.Parameters);
        }
    }
}
