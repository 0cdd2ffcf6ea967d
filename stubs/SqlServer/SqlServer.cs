// Stand-in for SQL Server, which cannot run here: a small TDS server on 127.0.0.1 that speaks enough of
// the protocol for Mono's SqlClient (PRELOGIN, LOGIN7, SQL batches and sp_executesql RPCs) and hands
// each statement to SQLite through stubs/Sqlite. The login database1 owns the database; any other may only read.
// Usage: mono SqlServer.exe <port> <schema .sql> <database file>
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace Stubs
{
    /// <summary>
    /// Any password is accepted and never checked, unlike SQL Server, which refuses a wrong one;
    /// only the user name is read from the login record.
    /// </summary>
    public static class SqlServer
    {
        //SQL_Latin1_General_CP1_CI_AS
        static readonly byte[] Collation = { 0x09, 0x04, 0xd0, 0x00, 0x34 };
        const string Owner = "database1";
        static SqliteConnection database, reader;

        public static void Main(string[] args)
        {
            database = SqliteDatabase.Open(args[2], args[1], false);
            reader = SqliteDatabase.Open(args[2], args[1], true);
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        //Answers one client's requests until it hangs up
        static void Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                SqliteConnection connection = database;
                byte type;
                byte[] request;
                while ((request = ReadMessage(stream, out type)) != null)
                {
                    BinaryWriter answer = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    if (type == 0x12) //PRELOGIN: version, no encryption
                    {
                        answer.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xff, 11, 0, 0, 0, 0, 0, 2 });
                    }
                    else if (type == 0x10) //LOGIN7: any login is taken, one other than the owner's for reading only
                    {
                        if (Encoding.Unicode.GetString(request, BitConverter.ToUInt16(request, 40), 2 * BitConverter.ToUInt16(request, 42)) != Owner)
                            connection = reader;
                        answer.Write(new byte[] { 0xe3, 8, 0, 7, 5 });
                        answer.Write(Collation);
                        answer.Write((byte)0);
                        answer.Write((byte)0xad);
                        answer.Write((short)(10 + 2 * "SQL Server".Length));
                        answer.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                        WriteBVarChar(answer, "SQL Server");
                        answer.Write(new byte[] { 11, 0, 0, 0 });
                        WriteDone(answer, 0, 0);
                    }
                    else if (type == 0x01 || type == 0x03) //SQL batch or RPC
                    {
                        Run(answer, request, type == 0x03, connection);
                    }
                    else //attention and anything else: done
                    {
                        WriteDone(answer, 0x20, 0);
                    }
                    WriteMessage(stream, ((MemoryStream)answer.BaseStream).ToArray());
                }
            }
        }

        //Runs a batch's text, or sp_executesql's statement with its parameters, on the login's connection
        static void Run(BinaryWriter answer, byte[] request, bool rpc, SqliteConnection connection)
        {
            int pos = BitConverter.ToInt32(request, 0); //past ALL_HEADERS
            string sql;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            if (!rpc)
            {
                sql = Encoding.Unicode.GetString(request, pos, request.Length - pos);
            }
            else
            {
                // The procedure name or ID is skipped without being checked, so every RPC is run
                // as sp_executesql, unlike SQL Server, which calls the procedure the RPC names.
                pos += BitConverter.ToUInt16(request, pos) == 0xffff ? 6 : 4 + 2 * BitConverter.ToUInt16(request, pos);
                List<KeyValuePair<string, object>> all = new List<KeyValuePair<string, object>>();
                while (pos < request.Length)
                {
                    string name = Encoding.Unicode.GetString(request, pos + 1, 2 * request[pos]);
                    pos += 1 + 2 * request[pos] + 1;
                    all.Add(new KeyValuePair<string, object>(name, ReadNVarChar(request, ref pos)));
                }
                sql = (string)all[0].Value;
                parameters = all.GetRange(2, all.Count - 2); //past the statement and its declarations
            }
            try
            {
                int rowsAffected;
                DataTable table;
                lock (connection)
                {
                    table = SqliteDatabase.Execute(SqliteDatabase.Command(connection, sql, parameters, false), out rowsAffected);
                }
                if (table.Columns.Count == 0)
                {
                    WriteDone(answer, 0x10, rowsAffected);
                    return;
                }
                WriteColumns(answer, table);
                foreach (DataRow row in table.Rows)
                    WriteRow(answer, table, row);
                WriteDone(answer, 0x10, table.Rows.Count);
            }
            catch (Exception ex)
            {
                // Every failure goes out as error 50000, severity 16, state 1, carrying the SQLite
                // message, unlike SQL Server, which gives each kind of error its own number.
                answer.Write((byte)0xaa);
                answer.Write((short)(4 + 1 + 1 + 2 + 2 * ex.Message.Length + 1 + 2 * "SQL Server".Length + 1 + 4));
                answer.Write(50000);
                answer.Write((byte)1);
                answer.Write((byte)16);
                answer.Write((short)ex.Message.Length);
                answer.Write(Encoding.Unicode.GetBytes(ex.Message));
                WriteBVarChar(answer, "SQL Server");
                WriteBVarChar(answer, "");
                answer.Write(1);
                WriteDone(answer, 0x02, 0);
            }
        }

        //NVARCHAR parameter: type, max length, collation, then the value, PLP past 4000 characters
        static string ReadNVarChar(byte[] request, ref int pos)
        {
            // Only NVARCHAR parameters are read and any other type throws, unlike SQL Server,
            // which also takes int, datetime and the other types as parameters.
            if (request[pos] != 0xe7)
                throw new NotSupportedException("Parameter type " + request[pos]);
            bool plp = BitConverter.ToUInt16(request, pos + 1) == 0xffff;
            pos += 8;
            if (!plp)
            {
                int length = BitConverter.ToUInt16(request, pos);
                pos += 2;
                if (length == 0xffff)
                    return null;
                pos += length;
                return Encoding.Unicode.GetString(request, pos - length, length);
            }
            bool isNull = BitConverter.ToUInt64(request, pos) == ulong.MaxValue;
            pos += 8;
            if (isNull)
                return null;
            StringBuilder text = new StringBuilder();
            for (int chunk; (chunk = BitConverter.ToInt32(request, pos)) != 0; pos += chunk)
            {
                pos += 4;
                text.Append(Encoding.Unicode.GetString(request, pos, chunk));
            }
            pos += 4;
            return text.ToString();
        }

        //TDS type of a column: whole numbers INTN, dates DATETIMN, fractions FLTN, the rest NVARCHAR
        static byte TdsType(Type type)
        {
            // bool columns go out as 4-byte integers and decimal columns as 8-byte floats, unlike
            // SQL Server, which sends bit and decimal columns in their own types.
            if (type == typeof(int) || type == typeof(bool))
                return 0x26;
            if (type == typeof(DateTime))
                return 0x6f;
            if (type == typeof(double) || type == typeof(decimal))
                return 0x6d;
            return 0xe7;
        }

        static void WriteColumns(BinaryWriter answer, DataTable table)
        {
            answer.Write((byte)0x81);
            answer.Write((short)table.Columns.Count);
            foreach (DataColumn column in table.Columns)
            {
                answer.Write(0);
                answer.Write((short)1); //nullable
                byte type = TdsType(column.DataType);
                answer.Write(type);
                if (type == 0xe7)
                {
                    answer.Write((short)8000);
                    answer.Write(Collation);
                }
                else
                    answer.Write((byte)(type == 0x26 ? 4 : 8));
                WriteBVarChar(answer, column.ColumnName);
            }
        }

        static void WriteRow(BinaryWriter answer, DataTable table, DataRow row)
        {
            answer.Write((byte)0xd1);
            foreach (DataColumn column in table.Columns)
            {
                object value = row[column];
                byte type = TdsType(column.DataType);
                if (type == 0xe7)
                {
                    string text = value is DBNull ? null : Convert.ToString(value);
                    answer.Write((ushort)(text == null ? 0xffff : 2 * text.Length));
                    if (text != null)
                        answer.Write(Encoding.Unicode.GetBytes(text));
                    continue;
                }
                answer.Write((byte)(value is DBNull ? 0 : type == 0x26 ? 4 : 8));
                if (value is DBNull)
                    continue;
                if (type == 0x26)
                    answer.Write(Convert.ToInt32(value));
                else if (type == 0x6d)
                    answer.Write(Convert.ToDouble(value));
                else
                {
                    TimeSpan since = (DateTime)value - new DateTime(1900, 1, 1);
                    answer.Write(since.Days);
                    answer.Write((uint)((since - TimeSpan.FromDays(since.Days)).TotalMilliseconds * 0.3));
                }
            }
        }

        static void WriteBVarChar(BinaryWriter answer, string text)
        {
            answer.Write((byte)text.Length);
            answer.Write(Encoding.Unicode.GetBytes(text));
        }

        static void WriteDone(BinaryWriter answer, short status, long count)
        {
            answer.Write((byte)0xfd);
            answer.Write(status);
            answer.Write((short)0);
            answer.Write(count);
        }

        //Reads the packets of one request until the one marked last; null when the client hangs up
        static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadAll(stream, header, 8))
                    return null;
                type = header[0];
                byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadAll(stream, data, data.Length))
                    return null;
                message.Write(data, 0, data.Length);
            }
            while ((header[1] & 1) == 0);
            return message.ToArray();
        }

        static bool ReadAll(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) <= 0)
                    return false;
            return true;
        }

        //Sends an answer as tabular result packets of at most 4096 bytes
        static void WriteMessage(Stream stream, byte[] data)
        {
            byte id = 1;
            int pos = 0;
            do
            {
                int length = Math.Min(4088, data.Length - pos);
                bool last = pos + length == data.Length;
                stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 }, 0, 8);
                stream.Write(data, pos, length);
                pos += length;
            }
            while (pos < data.Length);
        }
    }
}
