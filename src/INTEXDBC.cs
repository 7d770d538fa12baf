/*
 * Builds parameterized Oracle commands on the inherited OracleDB connection, keeps each one in the
 * inherited orlReadCommand field and passes it to Connect2Proxy, whose DataSet is the query
 * result. Each method picks its SQL by option number, the MANDANT value is fixed to "00" in every
 * statement, and row values go in as bind parameters. Each call replaces orlReadCommand, so calls
 * must not overlap on one instance.
 */
using System.Data;
using System.Data.OracleClient;
using WPFExcelReport;

namespace INTEX.DataBase.Tools
{
    public class INTEXDBC : BaseFunction
    {
        public INTEXDBC(OracleConnection _OracleDB, IntexReptServBLClient _proxy)
            : base(_OracleDB, _proxy)
        {

        }

        /// <summary>
        /// Option 4: the ABPOS lines of the row's order (ABPAUFKRS, ABPAUFLFD).
        /// </summary>
        public DataSet QueryABPOS(DataRow dwThis, int option)
        {
            DataSet dsResult = new DataSet();
            orlReadCommand = OracleDB.CreateCommand();
            // Any option but 4 returns the empty DataSet made above.
            switch (option)
            {
                case 4:
                    orlReadCommand.CommandText = "SELECT * FROM ABPOS WHERE ABPMANDANT = :ABPMANDANT"
                        + " AND ABPAUFKRS = :ABPAUFKRS AND ABPAUFLFD = :ABPAUFLFD";
                    orlReadCommand.Parameters.Add(new OracleParameter("ABPMANDANT", "00"));
                    // dwThis must have ABPAUFKRS and ABPAUFLFD columns, or the DataRow indexer
                    // throws ArgumentException.
                    orlReadCommand.Parameters.Add(new OracleParameter("ABPAUFKRS", dwThis["ABPAUFKRS"]));
                    orlReadCommand.Parameters.Add(new OracleParameter("ABPAUFLFD", dwThis["ABPAUFLFD"]));
                    dsResult = Connect2Proxy(orlReadCommand);
                    break;
            }
            return dsResult;
        }

        /// <summary>
        /// Option 1: writes the row's ABABEM1 and ABABEM2 into the ABAUFM line '0001' of the row's position,
        /// and ABAAENDBEN as the one who changed it.
        /// </summary>
        public void UpdateABAUFM(DataRow dwThis, int option, string ABAAENDBEN)
        {
            orlReadCommand = OracleDB.CreateCommand();
            // Any option but 1 builds a command and runs nothing.
            switch (option)
            {
                case 1:
                    orlReadCommand.CommandText = "UPDATE ABAUFM SET ABABEM1 = :ABABEM1, ABABEM2 = :ABABEM2, ABAAENDBEN = :ABAAENDBEN"
                        + " WHERE ABAMANDANT = :ABAMANDANT AND ABAAUFKRS = :ABPAUFKRS AND ABAAUFLFD = :ABPAUFLFD"
                        + " AND ABAAUFPOS = :ABPAUFPOS AND ABAAPOS = :ABAAPOS";
                    orlReadCommand.Parameters.Add(new OracleParameter("ABABEM1", dwThis["ABABEM1"]));
                    orlReadCommand.Parameters.Add(new OracleParameter("ABABEM2", dwThis["ABABEM2"]));
                    orlReadCommand.Parameters.Add(new OracleParameter("ABAAENDBEN", ABAAENDBEN));
                    orlReadCommand.Parameters.Add(new OracleParameter("ABAMANDANT", "00"));
                    // The bind names follow the ABPOS row's columns while the compared columns are
                    // ABAUFM's, e.g. :ABPAUFKRS feeds ABAAUFKRS.
                    orlReadCommand.Parameters.Add(new OracleParameter("ABPAUFKRS", dwThis["ABPAUFKRS"]));
                    orlReadCommand.Parameters.Add(new OracleParameter("ABPAUFLFD", dwThis["ABPAUFLFD"]));
                    orlReadCommand.Parameters.Add(new OracleParameter("ABPAUFPOS", dwThis["ABPAUFPOS"]));
                    orlReadCommand.Parameters.Add(new OracleParameter("ABAAPOS", "0001"));
                    // The returned DataSet is dropped, so the caller gets no count of changed
                    // rows.
                    Connect2Proxy(orlReadCommand);
                    break;
            }
        }
    }
}
