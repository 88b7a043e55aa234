// Stand-in for SQL Server: listens on a loopback port, speaks the part of TDS 7.4 that the
// managed System.Data.SqlClient uses (prelogin without encryption, login, SQL batches, result
// sets, row counts, errors) and runs every batch for real on a SQLite database file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        static SqliteConnection db;
        static readonly object dbLock = new object();
        static bool trace = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_TRACE") == "1";

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono SqlServer.exe <port> <database file>");
                return 2;
            }
            int port = int.Parse(args[0]);
            string file = Path.GetFullPath(args[1]);
            bool fresh = !File.Exists(file);
            if (fresh)
                SqliteConnection.CreateFile(file);
            // Every connection runs on this one SQLite file, whatever database its login names,
            // whereas SQL Server keeps a separate database under each name.
            db = new SqliteConnection("Data Source=" + file + ";Version=3");
            db.Open();
            if (fresh)
            {
                string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql");
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = ToSqlite(File.ReadAllText(schema));
                    cmd.ExecuteNonQuery();
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                var t = new Thread(() => Serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        // The only T-SQL that SQLite cannot take as written: an int IDENTITY primary key.
        static string ToSqlite(string sql)
        {
            return Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?\s+PRIMARY\s+KEY",
                "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
        }

        static void Log(string s)
        {
            if (trace)
                Console.Error.WriteLine(s);
        }

        // ---- connection ----

        class Conn
        {
            public Stream S;
            public int PacketSize = 4096;
        }

        static void Serve(TcpClient client)
        {
            var c = new Conn { S = client.GetStream() };
            try
            {
                while (true)
                {
                    int type, status;
                    byte[] msg = ReadMessage(c.S, out type, out status);
                    if (msg == null)
                        break;
                    Log("packet type " + type + " status " + status + " length " + msg.Length);
                    switch (type)
                    {
                        // Encryption is always refused here, so a client whose connection string
                        // requires it cannot connect, unlike SQL Server, which can encrypt the
                        // session.
                        case 0x12: Send(c, PreloginReply()); break;
                        // No user name or password is checked, so any login succeeds, whereas SQL
                        // Server rejects bad credentials.
                        case 0x10: Send(c, LoginReply(c, msg)); break;
                        case 0x01: Send(c, RunBatch(BatchText(msg))); break;
                        // RPC requests are not run. SqlClient sends stored procedures and commands
                        // with parameters this way, and here they get only an empty DONEPROC,
                        // while SQL Server would execute them.
                        case 0x03: Send(c, Done(0xFE, 0, 0, 0)); break;
                        case 0x06: Send(c, Done(0xFD, 0x20, 0, 0)); break;
                        default: Send(c, Done(0xFD, 0, 0, 0)); break;
                    }
                }
            }
            catch (Exception e)
            {
                Log("connection ended: " + e.Message);
            }
            client.Close();
        }

        static byte[] ReadMessage(Stream s, out int type, out int status)
        {
            var body = new MemoryStream();
            type = 0;
            status = 0;
            var head = new byte[8];
            do
            {
                if (!ReadFull(s, head, 8))
                    return null;
                type = head[0];
                status = head[1];
                int len = (head[2] << 8) | head[3];
                var data = new byte[len - 8];
                if (!ReadFull(s, data, data.Length))
                    return null;
                body.Write(data, 0, data.Length);
            } while ((status & 0x01) == 0);
            return body.ToArray();
        }

        static bool ReadFull(Stream s, byte[] buf, int n)
        {
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0)
                    return false;
                got += r;
            }
            return true;
        }

        // Sends one tabular-result message (type 4), split into packets of the agreed size.
        static void Send(Conn c, byte[] payload)
        {
            int room = c.PacketSize - 8;
            int off = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(room, payload.Length - off);
                bool last = off + n >= payload.Length;
                var p = new byte[n + 8];
                p[0] = 4;
                p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8);
                p[3] = (byte)(n + 8);
                p[6] = id++;
                Buffer.BlockCopy(payload, off, p, 8, n);
                c.S.Write(p, 0, p.Length);
                off += n;
            } while (off < payload.Length);
            c.S.Flush();
        }

        // ---- prelogin and login ----

        static byte[] PreloginReply()
        {
            // Options: VERSION (6), ENCRYPTION (1: 2 = not supported), INSTOPT (1), THREADID (4), MARS (1).
            byte[][] data = {
                new byte[] { 14, 0, 0, 0, 0, 0 },
                new byte[] { 2 },
                new byte[] { 0 },
                new byte[] { 0, 0, 0, 0 },
                new byte[] { 0 }
            };
            var ms = new MemoryStream();
            int off = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)(off >> 8));
                ms.WriteByte((byte)off);
                ms.WriteByte(0);
                ms.WriteByte((byte)data[i].Length);
                off += data[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (var d in data)
                ms.Write(d, 0, d.Length);
            return ms.ToArray();
        }

        static byte[] LoginReply(Conn c, byte[] login)
        {
            int requested = BitConverter.ToInt32(login, 8);
            int ib = BitConverter.ToUInt16(login, 68), cch = BitConverter.ToUInt16(login, 70);
            string database = cch > 0 ? Encoding.Unicode.GetString(login, ib, cch * 2) : "master";
            Log("login: database " + database + ", packet size " + requested);

            var w = new TokenWriter();
            w.EnvChange(1, database, "master");
            string size = (requested >= 512 && requested <= 32767 ? requested : 4096).ToString();
            w.EnvChange(4, size, "4096");

            var ack = new TokenWriter();
            ack.Byte(1);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.BVarChar("SQLite stand-in");
            ack.Bytes(new byte[] { 14, 0, 0, 0 });
            w.Byte(0xAD);
            w.UShort(ack.Length);
            w.Bytes(ack.ToArray());
            w.Bytes(Done(0xFD, 0, 0, 0));
            byte[] reply = w.ToArray();
            c.PacketSize = int.Parse(size);
            return reply;
        }

        // ---- SQL batch ----

        static string BatchText(byte[] msg)
        {
            int headers = msg.Length >= 4 ? BitConverter.ToInt32(msg, 0) : 0;
            if (headers < 4 || headers > msg.Length)
                headers = 0;   // no ALL_HEADERS
            return Encoding.Unicode.GetString(msg, headers, msg.Length - headers);
        }

        static byte[] RunBatch(string sql)
        {
            Log("batch: " + sql);
            var w = new TokenWriter();
            // One lock puts every batch from every connection in a single queue, whereas SQL
            // Server runs sessions at the same time.
            lock (dbLock)
            {
                try
                {
                    var sets = new List<ResultSet>();
                    int affected;
                    using (var cmd = db.CreateCommand())
                    {
                        // Apart from the IDENTITY rewrite, the text goes to SQLite as written, so
                        // T-SQL that SQLite lacks, such as TOP or GETDATE(), fails with a SQLite
                        // error where SQL Server would run it.
                        cmd.CommandText = ToSqlite(sql);
                        using (var r = cmd.ExecuteReader())
                        {
                            do
                            {
                                if (r.FieldCount > 0)
                                    sets.Add(ResultSet.Read(r));
                            } while (r.NextResult());
                            r.Close();
                            affected = r.RecordsAffected;
                        }
                    }
                    for (int i = 0; i < sets.Count; i++)
                    {
                        sets[i].Write(w);
                        w.Bytes(Done(0xFD, 0x10 | (i < sets.Count - 1 ? 0x01 : 0), 0xC1, sets[i].Rows.Count));
                    }
                    if (sets.Count == 0)
                        w.Bytes(Done(0xFD, 0x10, Command(sql), Math.Max(affected, 0)));
                }
                catch (Exception e)
                {
                    Log("error: " + e.Message);
                    w = new TokenWriter();
                    w.Error(Regex.Replace(e.Message, @"\s+", " "));
                    w.Bytes(Done(0xFD, 0x02, 0, 0));
                }
            }
            return w.ToArray();
        }

        static int Command(string sql)
        {
            string s = sql.TrimStart().ToLowerInvariant();
            if (s.StartsWith("insert")) return 0xC3;
            if (s.StartsWith("delete")) return 0xC4;
            if (s.StartsWith("update")) return 0xC5;
            return 0;
        }

        static byte[] Done(byte token, int status, int curCmd, long count)
        {
            var w = new TokenWriter();
            w.Byte(token);
            w.UShort(status);
            w.UShort(curCmd);
            w.Bytes(BitConverter.GetBytes(count));
            return w.ToArray();
        }

        // One result: integer columns go out as INTN (4 or 8 bytes), all others as NVARCHAR(4000).
        class ResultSet
        {
            public string[] Names;
            public int[] IntSize;   // 0 = NVARCHAR
            public List<object[]> Rows = new List<object[]>();

            public static ResultSet Read(SqliteDataReader r)
            {
                var rs = new ResultSet();
                int n = r.FieldCount;
                rs.Names = new string[n];
                rs.IntSize = new int[n];
                for (int i = 0; i < n; i++)
                    rs.Names[i] = r.GetName(i);
                while (r.Read())
                {
                    var row = new object[n];
                    for (int i = 0; i < n; i++)
                        row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    rs.Rows.Add(row);
                }
                for (int i = 0; i < n; i++)
                {
                    string declared = (r.GetDataTypeName(i) ?? "").ToUpperInvariant();
                    bool any = false, integral = true, small = true;
                    foreach (var row in rs.Rows)
                    {
                        object v = row[i];
                        if (v == null)
                            continue;
                        any = true;
                        if (v is long || v is int || v is short || v is byte || v is bool)
                        {
                            long l = Convert.ToInt64(v);
                            if (l < int.MinValue || l > int.MaxValue)
                                small = false;
                        }
                        else
                            integral = false;
                    }
                    // Dates, decimals and other non-integer values go out as text, so
                    // SqlDataReader.GetDateTime or GetDecimal on them fails, unlike SQL Server,
                    // which sends each column's declared type.
                    if (integral && (any || declared.Contains("INT")))
                        rs.IntSize[i] = small ? 4 : 8;
                }
                return rs;
            }

            public void Write(TokenWriter w)
            {
                w.Byte(0x81);
                w.UShort(Names.Length);
                for (int i = 0; i < Names.Length; i++)
                {
                    w.Bytes(new byte[4]);   // user type
                    w.UShort(0x0001);       // nullable
                    if (IntSize[i] > 0)
                    {
                        w.Byte(0x26);
                        w.Byte((byte)IntSize[i]);
                    }
                    else
                    {
                        w.Byte(0xE7);
                        w.UShort(8000);
                        w.Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
                    }
                    w.BVarChar(Names[i]);
                }
                foreach (var row in Rows)
                {
                    w.Byte(0xD1);
                    for (int i = 0; i < Names.Length; i++)
                    {
                        object v = row[i];
                        if (IntSize[i] > 0)
                        {
                            if (v == null)
                                w.Byte(0);
                            else if (IntSize[i] == 4)
                            {
                                w.Byte(4);
                                w.Bytes(BitConverter.GetBytes(Convert.ToInt32(v)));
                            }
                            else
                            {
                                w.Byte(8);
                                w.Bytes(BitConverter.GetBytes(Convert.ToInt64(v)));
                            }
                        }
                        else if (v == null)
                            w.UShort(0xFFFF);
                        else
                        {
                            string s = Text(v);
                            // Longer text is cut to 4000 characters, where SQL Server returns the
                            // whole value of an nvarchar(max) column.
                            if (s.Length > 4000)
                                s = s.Substring(0, 4000);
                            byte[] b = Encoding.Unicode.GetBytes(s);
                            w.UShort(b.Length);
                            w.Bytes(b);
                        }
                    }
                }
            }

            static string Text(object v)
            {
                if (v is DateTime)
                    return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                if (v is byte[])
                    return BitConverter.ToString((byte[])v).Replace("-", "");
                return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }

        // ---- token encoding ----

        class TokenWriter
        {
            readonly MemoryStream ms = new MemoryStream();

            public int Length { get { return (int)ms.Length; } }
            public byte[] ToArray() { return ms.ToArray(); }
            public void Byte(byte b) { ms.WriteByte(b); }
            public void Bytes(byte[] b) { ms.Write(b, 0, b.Length); }
            public void UShort(int v) { ms.WriteByte((byte)v); ms.WriteByte((byte)(v >> 8)); }

            public void BVarChar(string s)
            {
                Byte((byte)s.Length);
                Bytes(Encoding.Unicode.GetBytes(s));
            }

            public void EnvChange(byte type, string now, string before)
            {
                var t = new TokenWriter();
                t.Byte(type);
                t.BVarChar(now);
                t.BVarChar(before);
                Byte(0xE3);
                UShort(t.Length);
                Bytes(t.ToArray());
            }

            public void Error(string message)
            {
                if (message.Length > 4000)
                    message = message.Substring(0, 4000);
                var t = new TokenWriter();
                t.Bytes(BitConverter.GetBytes(50000));  // number
                t.Byte(1);                              // state
                t.Byte(16);                             // class
                t.UShort(message.Length);
                t.Bytes(Encoding.Unicode.GetBytes(message));
                t.BVarChar("SQLite stand-in");
                t.BVarChar("");
                t.Bytes(BitConverter.GetBytes(1));      // line
                Byte(0xAA);
                UShort(t.Length);
                Bytes(t.ToArray());
            }
        }
    }
}
