// SQL Server stand-in (TDS on SQLite), not SQL Server: TDS packet framing, and the byte readers and
// token writers the wire layer uses (little-endian, UTF-16 strings, as TDS 7.4 wants).
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Splits and joins TDS messages into packets (8-byte header, EOM bit in status).</summary>
    sealed class TdsPackets
    {
        readonly Stream s;
        public int PacketSize = 4096;
        public TdsPackets(Stream s) { this.s = s; }

        /// <summary>One whole message: type, status of its first packet, payload; null at end of stream.</summary>
        public (byte Type, byte Status, byte[] Data)? Read()
        {
            var ms = new MemoryStream(); var h = new byte[8]; byte type = 0, status = 0; bool first = true;
            while (true)
            {
                if (!Fill(h)) return null;
                var body = new byte[((h[2] << 8) | h[3]) - 8];
                if (!Fill(body)) return null;
                if (first) { type = h[0]; status = h[1]; first = false; }
                ms.Write(body);
                if ((h[1] & 1) != 0) return (type, status, ms.ToArray());
            }
        }

        bool Fill(byte[] b)
        {
            for (int n = 0; n < b.Length;) { int k = s.Read(b, n, b.Length - n); if (k <= 0) return false; n += k; }
            return true;
        }

        public void Write(byte type, byte[] data)
        {
            int max = PacketSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off); bool last = off + n >= data.Length; int len = n + 8;
                s.Write(new byte[] { type, (byte)(last ? 1 : 0), (byte)(len >> 8), (byte)len, 0, 0, id++, 0 });
                s.Write(data, off, n); off += n;
            } while (off < data.Length);
            s.Flush();
        }
    }

    /// <summary>Reads a message payload.</summary>
    sealed class TdsReader
    {
        readonly byte[] b; public int Pos;
        public TdsReader(byte[] b, int pos = 0) { this.b = b; Pos = pos; }
        public bool More => Pos < b.Length;
        public byte Peek() => b[Pos];
        public byte U8() => b[Pos++];
        public ushort U16() { Pos += 2; return BitConverter.ToUInt16(b, Pos - 2); }
        public short I16() { Pos += 2; return BitConverter.ToInt16(b, Pos - 2); }
        public int I32() { Pos += 4; return BitConverter.ToInt32(b, Pos - 4); }
        public uint U32() { Pos += 4; return BitConverter.ToUInt32(b, Pos - 4); }
        public long I64() { Pos += 8; return BitConverter.ToInt64(b, Pos - 8); }
        public ulong U64() { Pos += 8; return BitConverter.ToUInt64(b, Pos - 8); }
        public float F32() { Pos += 4; return BitConverter.ToSingle(b, Pos - 4); }
        public double F64() { Pos += 8; return BitConverter.ToDouble(b, Pos - 8); }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, Pos, r, 0, n); Pos += n; return r; }
        public string Chars(int n) { Pos += 2 * n; return Encoding.Unicode.GetString(b, Pos - 2 * n, 2 * n); }
        public string BVarChar() => Chars(U8());
        public string Rest() => Encoding.Unicode.GetString(b, Pos, b.Length - Pos);
        /// <summary>Skips ALL_HEADERS (its total length comes first).</summary>
        public void SkipAllHeaders() { int n = BitConverter.ToInt32(b, Pos); Pos += n; }
    }

    /// <summary>Builds a response payload token by token.</summary>
    sealed class TdsWriter
    {
        public readonly MemoryStream Ms = new MemoryStream();
        public const ushort More = 1, Error = 2, Count = 0x10, Attn = 0x20;
        public const byte DoneTok = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
        public const string Server = "sqlserver-standin";
        public void U8(int v) => Ms.WriteByte((byte)v);
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) => Ms.Write(BitConverter.GetBytes(v));
        public void I64(long v) => Ms.Write(BitConverter.GetBytes(v));
        public void F64(double v) => Ms.Write(BitConverter.GetBytes(v));
        public void Bytes(byte[] v) => Ms.Write(v);
        public void Chars(string v) => Ms.Write(Encoding.Unicode.GetBytes(v));
        public void BVarChar(string v) { U8(v.Length); Chars(v); }
        public void UsVarChar(string v) { U16(v.Length); Chars(v); }
        public byte[] ToArray() => Ms.ToArray();

        public void Done(byte token, ushort status, ushort curCmd, long count) { U8(token); U16(status); U16(curCmd); I64(count); }
        public void ReturnStatus(int v) { U8(0x79); I32(v); }

        /// <summary>ERROR (0xAA) or INFO (0xAB) token.</summary>
        public void Message(int number, byte cls, string msg, byte token = 0xAA)
        {
            if (msg.Length > 4000) msg = msg.Substring(0, 4000);
            U8(token); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + Server.Length * 2 + 1 + 4);
            // State is always 1, the procedure name is always empty and the line number is always
            // 1, whereas SQL Server reports the real state and the line of the failing statement.
            I32(number); U8(1); U8(cls); UsVarChar(msg); BVarChar(Server); BVarChar(""); I32(1);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            U8(0xE3); U16(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2); U8(type); BVarChar(newValue); BVarChar(oldValue);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            U8(0xE3); U16(1 + 1 + newValue.Length + 1 + oldValue.Length); U8(type);
            U8(newValue.Length); Bytes(newValue); U8(oldValue.Length); Bytes(oldValue);
        }
    }
}
