// A stand-in for SQL Server, not the real server: SQL Server can't be had on these machines.
// It listens on 127.0.0.1:1433, speaks the part of the TDS protocol that System.Data.SqlClient uses for
// this project's calls (pre-login without encryption, login, RPC calls of stored procedures, result sets,
// row counts, OUTPUT parameters, errors) and hands each call on to MariaDB as a CALL through MySqlConnector.
// Every value it answers with comes from MariaDB.
// Usage: dotnet SqlServer.dll "<MySqlConnector connection string of the MariaDB database>"
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

// Accepts TCP clients on the loopback port and serves each on its own background thread, which
// loops reading TDS messages until the client closes. RPC requests are parsed into Parameter
// objects, run as MariaDB stored-procedure calls, and answered as TDS tokens carrying result sets,
// row counts and output parameters.
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
string mariaDb = args[0];   // start.sh hands in the connection string
TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433, calling MariaDB");
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    new Thread(() => new TdsSession(client, mariaDb).Run()) { IsBackground = true }.Start();
}

class TdsSession
{
    /// <summary>
    /// Every outgoing packet is at most this size, whereas SQL Server negotiates the packet size
    /// from the login request and confirms it with an ENVCHANGE token.
    /// </summary>
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };   // Chinese_PRC: varchar in code page 936
    static readonly Encoding Gbk = Encoding.GetEncoding(936);
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);   // TDS datetime: days since, then 1/300 s
    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string mariaDb;

    public TdsSession(TcpClient client, string mariaDb)
    {
        this.client = client;
        this.stream = client.GetStream();
        this.mariaDb = mariaDb;
    }

    public void Run()
    {
        using (client)
        {
            try
            {
                while (ReadMessage(out byte type, out byte[] data))
                {
                    // Only pre-login, login, RPC and attention messages are handled; a SQL batch
                    // message (type 0x01), which SQL Server would execute, gets an error here
                    // instead.
                    if (type == 0x12) Send(PreLogin());
                    else if (type == 0x10) Send(Login());
                    else if (type == 0x03) Send(Rpc(data));
                    else if (type == 0x06) Send(Tokens(w => Done(w, 0xFD, 0x20, 0, 0)));   // attention
                    else Send(Tokens(w => { Error(w, 50000, $"TDS message type 0x{type:X2} is not supported"); Done(w, 0xFD, 0x02, 0, 0); }));
                }
            }
            catch (IOException) { }
        }
    }

    // One message: packets of an 8-byte header (type, status, big-endian length, ...) until status has EOM.
    bool ReadMessage(out byte type, out byte[] data)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        do
        {
            if (!ReadExactly(header)) { data = null; return false; }
            type = header[0];
            byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(body)) { data = null; return false; }
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        data = message.ToArray();
        return true;
    }

    bool ReadExactly(byte[] buffer)
    {
        for (int read = 0, n; read < buffer.Length; read += n)
            if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                return false;
        return true;
    }

    void Send(byte[] payload)
    {
        byte packetId = 1;
        for (int offset = 0; offset < payload.Length || offset == 0; offset += PacketSize - 8)
        {
            int length = Math.Min(PacketSize - 8, payload.Length - offset);
            bool last = offset + length >= payload.Length;
            byte[] packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((length + 8) >> 8);
            packet[3] = (byte)(length + 8);
            packet[6] = packetId++;
            Array.Copy(payload, offset, packet, 8, length);
            stream.Write(packet);
            if (last) break;
        }
    }

    // VERSION, ENCRYPTION = 2 (not supported), INSTOPT, THREADID (empty), MARS = 0.
    static byte[] PreLogin()
    {
        byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        MemoryStream ms = new MemoryStream();
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            ms.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
            offset += options[i].Length;
        }
        ms.WriteByte(0xFF);
        foreach (byte[] option in options)
            ms.Write(option);
        return ms.ToArray();
    }

    // The password is not checked: the stand-in logs in to MariaDB with its own connection string.
    static byte[] Login() => Tokens(w =>
    {
        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7);   // ENVCHANGE: SQL collation
        w.Write((byte)5); w.Write(Collation); w.Write((byte)0);
        const string program = "SQL Server stand-in";
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));   // LOGINACK
        w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 0x04 });
        BVarChar(w, program);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        Done(w, 0xFD, 0, 0, 0);
    });

    class Parameter
    {
        public string Name;
        public bool Output;
        public byte[] TypeInfo;
        public object Value;
        public MySqlParameter Sent;
    }

    byte[] Rpc(byte[] data)
    {
        BinaryReader r = new BinaryReader(new MemoryStream(data));
        string procedure = "";
        List<Parameter> parameters = new List<Parameter>();
        try
        {
            r.BaseStream.Position = r.ReadInt32();   // ALL_HEADERS: its first 4 bytes are its own total length
            procedure = Encoding.Unicode.GetString(r.ReadBytes(r.ReadUInt16() * 2));
            r.ReadUInt16();   // option flags
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                Parameter p = new Parameter { Name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)) };
                p.Output = (r.ReadByte() & 0x01) != 0;
                long start = r.BaseStream.Position;
                byte type = r.ReadByte();
                bool text = type == 0xE7 || type == 0xA7;
                int max = text ? r.ReadUInt16() : r.ReadByte();
                if (text) r.ReadBytes(5);
                int length = (int)(r.BaseStream.Position - start);
                r.BaseStream.Position = start;
                p.TypeInfo = r.ReadBytes(length);
                p.Value = ReadValue(r, type, max);
                parameters.Add(p);
            }
            return Tokens(w => Call(w, procedure, parameters));
        }
        catch (Exception e)
        {
            // Errors carry the MariaDB error number, or 50000 for any other failure, rather than
            // the number SQL Server would report for the same fault.
            return Tokens(w => { Error(w, e is MySqlException m ? m.Number : 50000, e.Message, procedure); Done(w, 0xFE, 0x02, 0, 0); });
        }
    }

    static object ReadValue(BinaryReader r, byte type, int max)
    {
        bool text = type == 0xE7 || type == 0xA7;
        byte[] b;
        if (text && max == 0xFFFF)   // PLP: total length, then chunks of a 4-byte length and data, then 0
        {
            if (r.ReadUInt64() == ulong.MaxValue) return DBNull.Value;
            MemoryStream chunks = new MemoryStream();
            for (int n; (n = r.ReadInt32()) != 0;)
                chunks.Write(r.ReadBytes(n));
            b = chunks.ToArray();
        }
        else
        {
            int length = text ? r.ReadUInt16() : r.ReadByte();
            if (length == 0xFFFF || (length == 0 && !text)) return DBNull.Value;
            b = r.ReadBytes(length);
        }
        switch (type)
        {
            case 0x26: return b.Length == 8 ? BitConverter.ToInt64(b) : BitConverter.ToInt32(b);
            case 0x68: return b[0] != 0;
            case 0x6F: return Epoch.AddDays(BitConverter.ToInt32(b, 0)).AddTicks(BitConverter.ToUInt32(b, 4) * 100000L / 3);
            case 0xE7: return Encoding.Unicode.GetString(b);
            case 0xA7: return Gbk.GetString(b);
            default: throw new NotSupportedException($"TDS parameter type 0x{type:X2} is not supported");
        }
    }

    void Call(BinaryWriter w, string procedure, List<Parameter> parameters)
    {
        using (MySqlConnection db = new MySqlConnection(mariaDb))
        using (MySqlCommand cmd = new MySqlCommand(procedure, db) { CommandType = CommandType.StoredProcedure })
        {
            db.Open();
            foreach (Parameter p in parameters)
            {
                p.Sent = new MySqlParameter(p.Name, p.Value) { Direction = p.Output ? ParameterDirection.Output : ParameterDirection.Input };
                cmd.Parameters.Add(p.Sent);
            }
            using (MySqlDataReader reader = cmd.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount > 0)
                        ResultSet(w, reader);
                } while (reader.NextResult());
                reader.Close();
                Done(w, 0xFF, 0x11, 0xC5, Math.Max(reader.RecordsAffected, 0));   // rows changed
            }
        }
        // The return status is always 0, whereas SQL Server reports the value the procedure
        // returned.
        w.Write((byte)0x79); w.Write(0);   // RETURNSTATUS
        for (int i = 0; i < parameters.Count; i++)
        {
            Parameter p = parameters[i];
            if (!p.Output) continue;
            w.Write((byte)0xAC); w.Write((ushort)i);   // RETURNVALUE
            BVarChar(w, p.Name);
            w.Write((byte)1); w.Write(0); w.Write((ushort)0);
            w.Write(p.TypeInfo);
            WriteValue(w, p.TypeInfo, p.Sent.Value);
        }
        Done(w, 0xFE, 0, 0, 0);
    }

    static void ResultSet(BinaryWriter w, MySqlDataReader reader)
    {
        byte[][] types = new byte[reader.FieldCount][];
        w.Write((byte)0x81); w.Write((ushort)reader.FieldCount);   // COLMETADATA
        for (int i = 0; i < reader.FieldCount; i++)
        {
            types[i] = TypeInfo(reader.GetFieldType(i));
            // Every column is marked nullable, whereas SQL Server reports each column's actual
            // nullability.
            w.Write(0); w.Write((ushort)0x0001);   // user type, flags: nullable
            w.Write(types[i]);
            BVarChar(w, reader.GetName(i));
        }
        long rows = 0;
        for (; reader.Read(); rows++)
        {
            w.Write((byte)0xD1);   // ROW
            for (int i = 0; i < reader.FieldCount; i++)
                WriteValue(w, types[i], reader.GetValue(i));
        }
        Done(w, 0xFF, 0x11, 0xC1, rows);
    }

    static byte[] TypeInfo(Type t)
    {
        if (t == typeof(int) || t == typeof(short) || t == typeof(sbyte) || t == typeof(byte) || t == typeof(ushort)) return new byte[] { 0x26, 4 };
        if (t == typeof(long) || t == typeof(uint) || t == typeof(ulong)) return new byte[] { 0x26, 8 };
        if (t == typeof(bool)) return new byte[] { 0x68, 1 };
        if (t == typeof(DateTime)) return new byte[] { 0x6F, 8 };
        // Any other field type, such as decimal, double or byte[], is sent as nvarchar(max) text,
        // where SQL Server would send the column in its own type.
        byte[] nvarcharMax = { 0xE7, 0xFF, 0xFF, 0, 0, 0, 0, 0 };
        Collation.CopyTo(nvarcharMax, 3);
        return nvarcharMax;
    }

    static void WriteValue(BinaryWriter w, byte[] typeInfo, object v)
    {
        byte type = typeInfo[0];
        bool text = type == 0xE7 || type == 0xA7;
        bool plp = text && typeInfo[1] == 0xFF && typeInfo[2] == 0xFF;
        if (v == null || v is DBNull)
        {
            if (plp) w.Write(ulong.MaxValue);
            else if (text) w.Write((ushort)0xFFFF);
            else w.Write((byte)0);
            return;
        }
        byte[] b;
        switch (type)
        {
            case 0x26: b = typeInfo[1] == 8 ? BitConverter.GetBytes(Convert.ToInt64(v)) : BitConverter.GetBytes(Convert.ToInt32(v)); break;
            case 0x68: b = new[] { (byte)(Convert.ToBoolean(v) ? 1 : 0) }; break;
            case 0x6F:
                DateTime d = (DateTime)v;
                b = new byte[8];
                BitConverter.GetBytes((d.Date - Epoch).Days).CopyTo(b, 0);
                BitConverter.GetBytes((uint)(d.TimeOfDay.Ticks * 3 / 100000)).CopyTo(b, 4);
                break;
            default: b = (type == 0xA7 ? Gbk : Encoding.Unicode).GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
        }
        if (plp)
        {
            w.Write((ulong)b.Length);
            if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
            w.Write(0);
        }
        else
        {
            if (text) w.Write((ushort)b.Length); else w.Write((byte)b.Length);
            w.Write(b);
        }
    }

    static byte[] Tokens(Action<BinaryWriter> write)
    {
        MemoryStream ms = new MemoryStream();
        write(new BinaryWriter(ms));
        return ms.ToArray();
    }

    static void Done(BinaryWriter w, byte token, ushort status, ushort command, long count)
    {
        w.Write(token); w.Write(status); w.Write(command); w.Write(count);
    }

    static void Error(BinaryWriter w, int number, string message, string procedure = "")
    {
        byte[] body = Tokens(e =>
        {
            // Severity is fixed at 16, state at 1, and the line number written below at 0, while
            // SQL Server reports the actual values for each error.
            e.Write(number); e.Write((byte)1); e.Write((byte)16);
            e.Write((ushort)message.Length); e.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(e, "SqlServerStandIn");
            BVarChar(e, procedure);
            e.Write(0);
        });
        w.Write((byte)0xAA); w.Write((ushort)body.Length); w.Write(body);
    }

    static void BVarChar(BinaryWriter w, string s)
    {
        w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s));
    }
}
