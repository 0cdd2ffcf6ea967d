// Stand-in support shared by stubs/SqlServer and stubs/OleDb: no SQL Server and no Access engine can run
// here, so both hand each statement to SQLite (Mono.Data.Sqlite) over a file made from database1.sql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs
{
    public static class SqliteDatabase
    {
        //Dates are stored and compared in this one sortable form
        const string DateForm = "yyyy-MM-dd HH:mm:ss";
        static readonly string[] DateInputs = { "M/d/yyyy", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "yyyy-MM-dd", DateForm, "yyyy-MM-ddTHH:mm:ss" };

        //Held while a database file is opened, so that it is created only once
        static readonly object Opening = new object();

        //String literals, Access #date# literals and @names, in the order they stand in a statement
        static readonly Regex Tokens = new Regex(@"'(?:[^']|'')*'|#[^#']*#|@\w+");

        //Opens the database file, creating it from the schema on first use, with foreign keys on;
        //  readOnly opens it for reading only, once it is there
        public static SqliteConnection Open(string file, string schema, bool readOnly)
        {
            lock (Opening)
            {
                if (readOnly && !File.Exists(file))
                    Open(file, schema, false).Close();
                bool create = !File.Exists(file);
                SqliteConnection conn = new SqliteConnection("Data Source=" + file + (readOnly ? ";Read Only=True" : ""));
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA foreign_keys = ON";
                    cmd.ExecuteNonQuery();
                    if (create)
                    {
                        cmd.CommandText = File.ReadAllText(schema);
                        cmd.ExecuteNonQuery();
                    }
                }
                return conn;
            }
        }

        //Builds the SQLite command for a statement: date strings, whether literals or parameters, become
        //  DateForm; with access, #date# literals are dates and @names are bound by position
        public static SqliteCommand Command(SqliteConnection conn, string sql, IList<KeyValuePair<string, object>> parameters, bool access)
        {
            SqliteCommand cmd = conn.CreateCommand();
            int position = 0;
            cmd.CommandText = Tokens.Replace(sql, m =>
            {
                string token = m.Value;
                if (token[0] == '@')
                    return access ? "@p" + position++ : token;
                if (token[0] == '#' && !access)
                    return token;
                return "'" + AsDate(token.Substring(1, token.Length - 2)) + "'";
            });
            for (int i = 0; i < parameters.Count; i++)
            {
                object value = parameters[i].Value ?? DBNull.Value;
                // A text parameter that reads as a date is stored reformatted, even for a text
                // column, where SQL Server and Access keep text as given.
                if (value is string)
                    value = AsDate((string)value);
                cmd.Parameters.Add(new SqliteParameter(access ? "@p" + i : parameters[i].Key, value));
            }
            return cmd;
        }

        //Runs a command and reads all its rows, so that its connection may close before its reader;
        //  the command is disposed, so that closing its connection closes the file
        public static DataTable Execute(SqliteCommand cmd, out int rowsAffected)
        {
            DataTable table = new DataTable();
            using (cmd)
            using (SqliteDataReader dr = cmd.ExecuteReader())
            {
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    string name = dr.GetName(i);
                    while (table.Columns.Contains(name))
                        name += "1";
                    //Whole numbers are 32 bits, as the pages read them with GetInt32
                    Type type = dr.GetFieldType(i);
                    table.Columns.Add(name, type == typeof(long) ? typeof(int) : type == typeof(object) ? typeof(string) : type);
                }
                object[] values = new object[dr.FieldCount];
                while (dr.Read())
                {
                    dr.GetValues(values);
                    table.Rows.Add(values);
                }
                dr.Close();
                rowsAffected = dr.RecordsAffected;
            }
            return table;
        }

        //A text that reads as a date becomes DateForm; any other text stays as it is
        static string AsDate(string text)
        {
            DateTime date;
            if (DateTime.TryParseExact(text, DateInputs, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.ToString(DateForm, CultureInfo.InvariantCulture);
            return text;
        }
    }
}
