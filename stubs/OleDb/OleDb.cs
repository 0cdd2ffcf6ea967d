// Stand-in for the Access OLE DB provider, which cannot run here (Mono's System.Data.OleDb is not
// implemented): OleDbConnection and OleDbCommand with what the pages call, handing each statement to
// SQLite through stubs/Sqlite over the file at the connection string's Data Source.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;
using Stubs;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDbConnection
    {
        internal SqliteConnection Sqlite;

        public string ConnectionString { get; set; }
        public ConnectionState State { get; private set; }

        //Opens the Data Source, |DataDirectory| being the site's App_Data beside database1.sql;
        //  with Mode=Read, for reading only
        public void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            string file = ((string)builder["Data Source"]).Replace("|DataDirectory|", AppDomain.CurrentDomain.GetData("DataDirectory") + "/").Replace('\\', '/');
            bool readOnly = builder.ContainsKey("Mode") && builder["Mode"].Equals("Read");
            // Opening again while already open makes another SQLite connection here, where
            // OleDbConnection throws InvalidOperationException.
            Sqlite = SqliteDatabase.Open(file, Path.Combine(Path.GetDirectoryName(file), "database1.sql"), readOnly);
            State = ConnectionState.Open;
        }

        public void Close()
        {
            if (Sqlite != null)
                Sqlite.Close();
            State = ConnectionState.Closed;
        }

        public void Dispose() { Close(); }
        public int ConnectionTimeout { get { throw new NotSupportedException(); } }
        public string Database { get { throw new NotSupportedException(); } }
        public IDbTransaction BeginTransaction() { throw new NotSupportedException(); }
        public IDbTransaction BeginTransaction(IsolationLevel il) { throw new NotSupportedException(); }
        public void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        /// <summary>
        /// Throws here, where OleDbConnection.CreateCommand returns a new command tied to this
        /// connection.
        /// </summary>
        public IDbCommand CreateCommand() { throw new NotSupportedException(); }
    }

    public class OleDbCommand : IDbCommand
    {
        readonly SqliteCommand parameters = new SqliteCommand();

        public string CommandText { get; set; }
        public IDbConnection Connection { get; set; }
        public IDataParameterCollection Parameters { get { return parameters.Parameters; } }
        public IDbDataParameter CreateParameter() { return new SqliteParameter(); }

        //Rows are read whole, so the connection may close before the reader, as Access allows
        public IDataReader ExecuteReader()
        {
            int rowsAffected;
            return Execute(out rowsAffected).CreateDataReader();
        }

        public int ExecuteNonQuery()
        {
            int rowsAffected;
            Execute(out rowsAffected);
            return rowsAffected;
        }

        //@names are bound in the order that the parameters were added, as Access does
        DataTable Execute(out int rowsAffected)
        {
            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
            foreach (SqliteParameter p in parameters.Parameters)
                values.Add(new KeyValuePair<string, object>(p.ParameterName, p.Value));
            SqliteCommand cmd = SqliteDatabase.Command(((OleDbConnection)Connection).Sqlite, CommandText, values, true);
            return SqliteDatabase.Execute(cmd, out rowsAffected);
        }

        public void Dispose() { }
        public IDataReader ExecuteReader(CommandBehavior behavior) { throw new NotSupportedException(); }
        /// <summary>
        /// Throws here, where OleDbCommand.ExecuteScalar returns the first column of the first row.
        /// </summary>
        public object ExecuteScalar() { throw new NotSupportedException(); }
        public void Prepare() { throw new NotSupportedException(); }
        public void Cancel() { throw new NotSupportedException(); }
        public int CommandTimeout { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public CommandType CommandType { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public IDbTransaction Transaction { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public UpdateRowSource UpdatedRowSource { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    }
}
