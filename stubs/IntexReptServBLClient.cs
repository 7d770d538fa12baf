// Stand-in for the client of the report service that runs SQL on the ERP's Oracle database: neither can be
// had here, so it runs the SQL on PostgreSQL through Npgsql (connection string from ERPDB, else the local erp).
using System;
using System.Data;
using System.Data.OracleClient;
using Npgsql;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        /// <summary>
        /// Runs the SQL with its :NAME parameters and returns the DataSet filled from it; no tables when it gives no rows.
        /// </summary>
        public DataSet RunSQL(string sql, OracleParameterCollection parameters)
        {
            DataSet dataSet = new DataSet();
            string connectionString = Environment.GetEnvironmentVariable("ERPDB")
                ?? "Host=localhost;Username=postgres;Password=postgres;Database=erp";
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                foreach (OracleParameter parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
                }
                new NpgsqlDataAdapter(command).Fill(dataSet);
            }
            return dataSet;
        }
    }
}
