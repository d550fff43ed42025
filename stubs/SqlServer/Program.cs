// Stand-in for SQL Server. It listens on 127.0.0.1, speaks only the part of TDS that the program's
// SqlClient and EF6 use (PRELOGIN without encryption, LOGIN7, SQL batches and sp_executesql RPCs),
// and runs the SQL on a SQLite file, after turning the T-SQL the program sends into SQLite's.
// Arguments: database file, port (1433). A new file gets the program's schema script.
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

string dbPath = args.Length > 0 ? args[0] : "OtomasyonSistemleri.db";
int port = args.Length > 1 ? int.Parse(args[1]) : 1433;
if (!File.Exists(dbPath))
{
    using var db = Tds.Open(dbPath);
    using var create = db.CreateCommand();
    create.CommandText = Tds.Translate(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")));
    create.ExecuteNonQuery();
}
// This listens on loopback only, so unlike SQL Server it cannot be reached from another machine.
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}, database {Path.GetFullPath(dbPath)}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Tds.Serve(client, dbPath)) { IsBackground = true }.Start();
}

static class Tds
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public static SqliteConnection Open(string path)
    {
        var db = new SqliteConnection("Data Source=" + path);
        db.Open();
        return db;
    }

    /// <summary>[dbo]. prefixes, (MAX) lengths and SELECT TOP (n) become SQLite's forms.</summary>
    public static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"\[dbo\]\.|\bdbo\.", "", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"(?<=CHAR|BINARY)\s*\(\s*MAX\s*\)", "", RegexOptions.IgnoreCase);
        var top = Regex.Match(sql, @"\bSELECT\s+TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);
        if (top.Success)
            sql = sql.Remove(top.Index, top.Length).Insert(top.Index, "SELECT ") + " LIMIT " + top.Groups[1].Value;
        return sql;
    }

    public static void Serve(TcpClient client, string dbPath)
    {
        try
        {
            using var db = Open(dbPath);
            using var stream = client.GetStream();
            while (true)
            {
                var (type, request) = Receive(stream);
                var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                if (type == 0x12)
                    reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 10, 50, 6, 64, 0, 0, 2 });
                else if (type == 0x10)
                    LoginAck(reply);
                else if (type == 0x01)
                    Run(db, Encoding.Unicode.GetString(request.AsSpan(BitConverter.ToInt32(request))), new List<(string, object)>(), reply);
                else if (type == 0x03)
                    Rpc(db, request, reply);
                else if (type == 0x06)
                    Done(reply, 0x20, 0);
                Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
            }
        }
        catch (Exception e) when (e is IOException or EndOfStreamException or ObjectDisposedException)
        {
            // The client closed the connection.
        }
        finally
        {
            client.Close();
        }
    }

    /// <summary>Reads the packets of one message, up to the one marked end of message.</summary>
    static (byte, byte[]) Receive(Stream stream)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        do
        {
            stream.ReadExactly(header);
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(body);
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return (header[0], message.ToArray());
    }

    static void Send(Stream stream, byte[] reply)
    {
        // Packets of at most 4096 bytes; an empty reply is still one packet, marked end of message.
        int offset = 0, id = 1;
        do
        {
            int length = Math.Min(4096 - 8, reply.Length - offset);
            bool last = offset + length == reply.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)id++, 0 });
            stream.Write(reply, offset, length);
            offset += length;
        } while (offset < reply.Length);
    }

    /// <summary>A token whose body is preceded by its length in two bytes.</summary>
    static void Token(BinaryWriter w, byte type, Action<BinaryWriter> body)
    {
        var b = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
        body(b);
        var bytes = ((MemoryStream)b.BaseStream).ToArray();
        w.Write(type);
        w.Write((ushort)bytes.Length);
        w.Write(bytes);
    }

    static void BVarchar(BinaryWriter w, string s)
    {
        w.Write((byte)s.Length);
        w.Write(Encoding.Unicode.GetBytes(s));
    }

    static void Done(BinaryWriter w, ushort status, long count)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write((ushort)0);
        w.Write(count);
    }

    static void LoginAck(BinaryWriter w)
    {
        // Any login is accepted. The collation must come first: parameterized commands need it.
        Token(w, 0xE3, b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); });
        Token(w, 0xAD, b =>
        {
            b.Write((byte)1);
            b.Write(new byte[] { 0x74, 0, 0, 4 });
            BVarchar(b, "SqlServer stand-in");
            // Version 10.50: EF6 then takes the server for SQL Server 2008 and asks nothing more.
            b.Write(new byte[] { 10, 50, 6, 64 });
        });
        Done(w, 0, 0);
    }

    static void Error(BinaryWriter w, int number, string message)
    {
        Token(w, 0xAA, b =>
        {
            b.Write(number);
            b.Write((byte)1);
            b.Write((byte)16);
            b.Write((ushort)message.Length);
            b.Write(Encoding.Unicode.GetBytes(message));
            BVarchar(b, "SqlServer stand-in");
            BVarchar(b, "");
            b.Write(1);
        });
        Done(w, 0x02, 0);
    }

    /// <summary>sp_executesql: the statement, the parameter definitions, then the parameters.</summary>
    static void Rpc(SqliteConnection db, byte[] request, BinaryWriter reply)
    {
        var r = new BinaryReader(new MemoryStream(request), Encoding.Unicode);
        r.BaseStream.Position = r.ReadUInt32();
        int nameLength = r.ReadUInt16();
        // The procedure's name or id is skipped without being read, so every RPC is run as
        // sp_executesql, unlike SQL Server, which runs the procedure it is given.
        r.ReadBytes(nameLength == 0xFFFF ? 2 : nameLength * 2);
        r.ReadUInt16();
        var values = new List<(string, object)>();
        while (r.BaseStream.Position < request.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            if ((r.ReadByte() & 0x02) != 0)
            {
                // A parameter without a value: SQL Server's error 8178.
                Error(reply, 8178, $"The parameterized query '({values[1].Item2}){values[0].Item2}' expects the parameter '{name}', which was not supplied.");
                return;
            }
            // The by-reference bit is never checked, so output parameters are bound as plain
            // inputs and no value comes back, unlike SQL Server.
            values.Add((name, ReadValue(r)));
        }
        Run(db, (string)values[0].Item2, values.Skip(2).ToList(), reply);
    }

    static object ReadValue(BinaryReader r)
    {
        // Only these parameter types are read. Others, such as uniqueidentifier or datetime2,
        // throw NotSupportedException, where SQL Server accepts them.
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x26: // INTN
            case 0x68: // BITN
            case 0x6D: // FLTN
            case 0x6F: // DATETIMEN
                {
                    r.ReadByte();
                    int n = r.ReadByte();
                    if (n == 0)
                        return DBNull.Value;
                    var b = r.ReadBytes(n);
                    if (type == 0x6F)
                        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0))
                            .ToString("yyyy-MM-dd HH:mm:ss.FFF").TrimEnd('.');
                    if (type == 0x6D)
                        return n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                    return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b) : n == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
                }
            case 0x6A: // DECIMALN
            case 0x6C: // NUMERICN
                {
                    r.ReadBytes(2);
                    byte scale = r.ReadByte();
                    int n = r.ReadByte();
                    if (n == 0)
                        return DBNull.Value;
                    bool positive = r.ReadByte() == 1;
                    var b = r.ReadBytes(n - 1);
                    Array.Resize(ref b, 12);
                    // Decimal parameters are bound as double, so they keep only double precision,
                    // unlike SQL Server's exact decimal.
                    return (double)new decimal(BitConverter.ToInt32(b), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), !positive, scale);
                }
            case 0xE7: // NVARCHAR
            case 0xEF: // NCHAR
            case 0xA7: // BIGVARCHAR
            case 0xAF: // BIGCHAR
            case 0xA5: // BIGVARBINARY
            case 0xAD: // BIGBINARY
                {
                    int max = r.ReadUInt16();
                    if (type != 0xA5 && type != 0xAD)
                        r.ReadBytes(5);
                    byte[] b;
                    if (max == 0xFFFF)
                    {
                        b = r.ReadUInt64() == ulong.MaxValue ? null : Array.Empty<byte>();
                        for (int chunk; b != null && (chunk = r.ReadInt32()) > 0;)
                            b = b.Concat(r.ReadBytes(chunk)).ToArray();
                    }
                    else
                    {
                        int n = r.ReadUInt16();
                        b = n == 0xFFFF ? null : r.ReadBytes(n);
                    }
                    if (b == null)
                        return DBNull.Value;
                    if (type == 0xE7 || type == 0xEF)
                        return Encoding.Unicode.GetString(b);
                    return type == 0xA7 || type == 0xAF ? Encoding.Latin1.GetString(b) : b;
                }
            default:
                throw new NotSupportedException($"parameter type 0x{type:X2}");
        }
    }

    /// <summary>Runs the SQL on SQLite and writes each result set, or SQLite's error.</summary>
    static void Run(SqliteConnection db, string sql, List<(string, object)> parameters, BinaryWriter reply)
    {
        var results = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
        try
        {
            using var command = db.CreateCommand();
            command.CommandText = Translate(sql);
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            using var reader = command.ExecuteReader();
            do
            {
                if (reader.FieldCount > 0)
                    ResultSet(reader, results);
            } while (reader.NextResult());
            reply.Write(((MemoryStream)results.BaseStream).ToArray());
            Done(reply, (ushort)(reader.RecordsAffected >= 0 ? 0x10 : 0), Math.Max(reader.RecordsAffected, 0));
        }
        catch (Exception e) when (e is SqliteException or FormatException or InvalidCastException or OverflowException)
        {
            // Every SQLite failure comes back as error 50000 with SQLite's message, whereas SQL
            // Server reports each failure with its own number and text.
            Error(reply, 50000, e.Message);
        }
    }

    static void ResultSet(SqliteDataReader reader, BinaryWriter w)
    {
        var rows = new List<object[]>();
        var declared = new string[reader.FieldCount];
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
            if (rows.Count == 1)
                for (int i = 0; i < declared.Length; i++)
                    declared[i] = reader.GetDataTypeName(i);
        }
        var kinds = new char[declared.Length];
        var scales = new byte[declared.Length];
        w.Write((byte)0x81);
        w.Write((ushort)kinds.Length);
        for (int i = 0; i < kinds.Length; i++)
        {
            // Declared types are only captured while reading rows. A result with no rows therefore
            // reports every column as nvarchar. A column with no declared type takes its type from
            // its first non-null value, so a count arrives as bigint. SQL Server instead sends
            // each column's own type.
            kinds[i] = Kind(declared[i] ?? "", rows.Select(row => row[i]).FirstOrDefault(v => v is not DBNull));
            w.Write(0);
            w.Write((ushort)0x0001);
            switch (kinds[i])
            {
                case 'i': w.Write(new byte[] { 0x26, 4 }); break;
                case 'l': w.Write(new byte[] { 0x26, 8 }); break;
                case 'b': w.Write(new byte[] { 0x68, 1 }); break;
                case 'd': w.Write(new byte[] { 0x6F, 8 }); break;
                case 'f': w.Write(new byte[] { 0x6D, 8 }); break;
                case 'm':
                    // The scale is the largest that the column's values have.
                    scales[i] = rows.Where(row => row[i] is not DBNull).Select(row => (byte)(decimal.GetBits(Convert.ToDecimal(row[i]))[3] >> 16)).DefaultIfEmpty().Max();
                    // Precision is always 38 and the scale is taken from the values. SQL Server
                    // sends the column's declared precision and scale.
                    w.Write(new byte[] { 0x6A, 17, 38, scales[i] });
                    break;
                case 's': w.Write(new byte[] { 0xE7, 0xFF, 0xFF }); w.Write(Collation); break;
                default: w.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
            }
            BVarchar(w, reader.GetName(i));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < kinds.Length; i++)
                WriteValue(w, kinds[i], scales[i], row[i]);
        }
        Done(w, 0x11, rows.Count);
    }

    /// <summary>The column's TDS kind from its declared SQLite type, else from its first value.</summary>
    static char Kind(string declared, object value)
    {
        declared = declared.ToUpperInvariant();
        if (declared.Contains("BINARY") || declared == "IMAGE")
            return 'x';
        if (declared.Contains("CHAR") || declared.Contains("TEXT"))
            return 's';
        if (declared == "BIT")
            return 'b';
        if (declared.StartsWith("DATE") || declared.Contains("TIME"))
            return 'd';
        if (declared is "DECIMAL" or "NUMERIC" or "MONEY")
            return 'm';
        if (declared is "FLOAT" or "REAL" or "DOUBLE")
            return 'f';
        if (declared is "INT" or "SMALLINT" or "TINYINT")
            return 'i';
        return value switch { long => 'l', double => 'f', byte[] => 'x', _ => 's' };
    }

    static void WriteValue(BinaryWriter w, char kind, byte scale, object value)
    {
        if (value is DBNull)
        {
            if (kind is 's' or 'x')
                w.Write(ulong.MaxValue);
            else
                w.Write((byte)0);
            return;
        }
        switch (kind)
        {
            case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(value)); break;
            case 'l': w.Write((byte)8); w.Write(Convert.ToInt64(value)); break;
            case 'b': w.Write((byte)1); w.Write((byte)(Convert.ToInt64(value) != 0 ? 1 : 0)); break;
            case 'f': w.Write((byte)8); w.Write(Convert.ToDouble(value)); break;
            case 'd':
                {
                    // Days since 1900-01-01, then the time of day in 1/300 seconds.
                    var date = value is string text ? DateTime.Parse(text) : Convert.ToDateTime(value);
                    w.Write((byte)8);
                    w.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                    w.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                }
            case 'm':
                {
                    decimal number = Convert.ToDecimal(value);
                    var bits = decimal.GetBits(decimal.Truncate(Math.Abs(number) * (decimal)Math.Pow(10, scale)));
                    w.Write((byte)17);
                    w.Write((byte)(number < 0 ? 0 : 1));
                    w.Write(bits[0]);
                    w.Write(bits[1]);
                    w.Write(bits[2]);
                    w.Write(0);
                    break;
                }
            default:
                {
                    // PLP: the total length, one chunk, then the terminator.
                    var bytes = value as byte[] ?? (kind == 's' ? Encoding.Unicode : Encoding.UTF8).GetBytes(Convert.ToString(value));
                    w.Write((ulong)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        w.Write(bytes.Length);
                        w.Write(bytes);
                    }
                    w.Write(0);
                    break;
                }
        }
    }
}
