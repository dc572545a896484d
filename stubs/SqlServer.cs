/* SQL Server 的替身 (stand-in for SQL Server): 在 127.0.0.1:1433 应答 TDS, 语句由内存中的 SQLite 执行 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

class SqlServer
{
    static SqliteConnection db = new SqliteConnection("Data Source=:memory:");

    static void Main(string[] files)
    {
        db.Open();
        foreach (string file in files)
        {
            new SqliteCommand(File.ReadAllText(file), db).ExecuteNonQuery();
        }
        TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static byte[] Hex(string hex)
    {
        byte[] bytes = new byte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
        }
        return bytes;
    }

    /// 每收齐一条消息就应答, 直到连接关闭; 出错即断开
    static void Serve(TcpClient client)
    {
        Stream stream = client.GetStream();
        BinaryReader reader = new BinaryReader(stream);
        MemoryStream message = new MemoryStream();
        byte[] header;
        try
        {
            while ((header = reader.ReadBytes(8)).Length == 8)
            {
                byte[] data = reader.ReadBytes((header[2] << 8 | header[3]) - 8);
                message.Write(data, 0, data.Length);
                if ((header[1] & 1) == 1)
                {
                    byte[] answer;
                    lock (db)
                    {
                        answer = Answer(header[0], message.ToArray());
                    }
                    message.SetLength(0);
                    for (int i = 0; i < answer.Length; i += 4088)
                    {
                        int n = Math.Min(4088, answer.Length - i);
                        stream.Write(new byte[] { 4, (byte)(i + n == answer.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 }, 0, 8);
                        stream.Write(answer, i, n);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.Message);
        }
        client.Close();
    }

    /// 应答 PRELOGIN (不加密), LOGIN7, SQL batch 和 RPC (sp_executesql)
    static byte[] Answer(byte type, byte[] m)
    {
        if (type == 0x12 || type == 0x10) /* LOGIN7: 排序规则, LOGINACK, DONE */
        {
            // Any login gets the same fixed reply whatever user and password were sent, unlike SQL
            // Server, which checks them.
            return Hex(type == 0x12 ? "00000B00060100110001FF0E000000000002" : "E3080007050904D0003400AD0A000174000004000B000000FD000000000000000000000000");
        }
        int p = BitConverter.ToInt32(m, 0);
        SqliteCommand cmd = new SqliteCommand(db);
        if (type == 1)
        {
            cmd.CommandText = Encoding.Unicode.GetString(m, p, m.Length - p);
            return Query(cmd);
        }
        /* RPC 的参数: 语句, 声明, 然后是命令自己的参数 (INTN 或 NVARCHAR) */
        for (p += 6; p < m.Length; )
        {
            string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
            p += 2 + m[p] * 2;
            bool isInt = m[p] == 0x26;
            int length = isInt ? m[p + 2] : BitConverter.ToUInt16(m, p + 8);
            p += isInt ? 3 : 10;
            object value = isInt ? (length == 0 ? null : (object)BitConverter.ToInt32(m, p)) : length == 0xFFFF ? null : Encoding.Unicode.GetString(m, p, length);
            p += length % 0xFFFF;
            cmd.Parameters.AddWithValue(name, value);
        }
        cmd.CommandText = (string)cmd.Parameters[0].Value;
        cmd.Parameters.RemoveAt(0);
        cmd.Parameters.RemoveAt(0);
        return Query(cmd);
    }

    /// 在 SQLite 上执行语句, 结果写成 COLMETADATA, 每行一个 ROW, 最后 DONE
    static byte[] Query(SqliteCommand cmd)
    {
        MemoryStream result = new MemoryStream();
        BinaryWriter w = new BinaryWriter(result);
        // Statements run as SQLite SQL rather than T-SQL; only this DATEDIFF form is rewritten, so
        // other T-SQL-only syntax fails here.
        cmd.CommandText = Regex.Replace(cmd.CommandText, @"DATEDIFF\(second,\s*([^,]+),\s*([^)]+)\)", "(strftime('%s', $2) - strftime('%s', $1))");
        SqliteDataReader r = cmd.ExecuteReader();
        byte[] types = new byte[r.FieldCount];
        w.Write((byte)0x81);
        w.Write((short)types.Length);
        for (int i = 0; i < types.Length; i++)
        {
            string type = r.GetDataTypeName(i);
            // Column types other than int, datetime and decimal all go out as NVARCHAR, and
            // decimals go out as money cut to four places, unlike SQL Server, which sends each
            // column in its own type.
            types[i] = (byte)(type == "int" ? 0x26 : type == "datetime" ? 0x6F : type.StartsWith("decimal") ? 0x6E : 0xE7);
            w.Write(0);
            w.Write((short)1);
            w.Write(types[i]);
            w.Write(types[i] == 0xE7 ? Hex("401F0904D00034") : new byte[] { (byte)(types[i] == 0x26 ? 4 : 8) });
            w.Write((byte)r.GetName(i).Length);
            w.Write(Encoding.Unicode.GetBytes(r.GetName(i)));
        }
        long rows = 0;
        for (; r.Read(); rows++)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < types.Length; i++)
            {
                Write(w, types[i], r.GetValue(i));
            }
        }
        r.Close();
        w.Write(Hex("FD10000000"));
        w.Write(rows);
        return result.ToArray();
    }

    /// 写出一个值, 先写长度 (NULL: NVARCHAR 为 FFFF, 其余为 0)
    static void Write(BinaryWriter w, byte type, object v)
    {
        if (v is DBNull)
        {
            w.Write(type == 0xE7 ? Hex("FFFF") : new byte[1]);
        }
        else if (type == 0x26)
        {
            w.Write((byte)4);
            w.Write(Convert.ToInt32(v));
        }
        else if (type == 0x6F) /* 1900-01-01 起的天数, 午夜起的 1/300 秒数 */
        {
            DateTime d = Convert.ToDateTime(v);
            w.Write((byte)8);
            w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
            w.Write((int)(d.TimeOfDay.Ticks * 3 / 100000));
        }
        else if (type == 0x6E) /* 金额 x 10000, 先高 4 字节 */
        {
            long money = (long)(Convert.ToDecimal(v) * 10000);
            w.Write((byte)8);
            w.Write((int)(money >> 32));
            w.Write((int)money);
        }
        else
        {
            byte[] text = Encoding.Unicode.GetBytes(v.ToString());
            w.Write((short)text.Length);
            w.Write(text);
        }
    }
}
