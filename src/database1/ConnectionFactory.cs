/*
 * Builds an unopened command bound to a new connection for one of two providers, chosen by a type
 * string and configured from named connection strings in the application configuration; callers
 * set CommandText, then open and close the connection themselves.
 */
using System;
using System.Web;
using System.Configuration;

namespace database1
{
    public class ConnectionFactory
    {
        public static System.Data.IDbCommand GetCommand( String dbType )
        {

            System.Data.IDbConnection conn;
            System.Data.IDbCommand cmd;
            String connectionString;

            // Only the exact, case-sensitive "SQLServer" selects SqlClient; every other value,
            // including "Access", falls through to OleDb.
            if (dbType.Equals("SQLServer"))
            {
                conn = new System.Data.SqlClient.SqlConnection();
                cmd = new System.Data.SqlClient.SqlCommand();
                connectionString = ConfigurationManager.ConnectionStrings["ConnectionStringSqlServer"].ConnectionString;
            }
            else
            {
                conn = new System.Data.OleDb.OleDbConnection();
                cmd = new System.Data.OleDb.OleDbCommand();
                connectionString = ConfigurationManager.ConnectionStrings["ConnectionStringAccess"].ConnectionString;
            }

            conn.ConnectionString = connectionString;
            cmd.Connection = conn;

            return cmd;
        }
    }
}
