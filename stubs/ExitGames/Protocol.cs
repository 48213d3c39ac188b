// Stand-in for the Photon client library's wire protocol (ExitGames.Client.Photon): a plain
// format of our own. Each frame is a little-endian int32 length, then the frame kind, a code and
// a parameter table (int16 count, then per entry a byte key and a tagged value).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    public static class Protocol
    {
        public const byte OperationRequest = 1;
        public const byte OperationResponse = 2;
        public const byte Event = 3;
        public const byte EncryptionRequest = 4;
        public const byte EncryptionEstablished = 5;

        public static void Write(Stream stream, byte kind, byte code, Dictionary<byte, object> parameters)
        {
            var body = new MemoryStream();
            var w = new BinaryWriter(body, Encoding.UTF8);
            w.Write(kind);
            w.Write(code);
            w.Write((short)(parameters == null ? 0 : parameters.Count));
            if (parameters != null)
            {
                foreach (var pair in parameters)
                {
                    w.Write(pair.Key);
                    WriteValue(w, pair.Value);
                }
            }
            w.Flush();
            byte[] frame = new byte[4 + body.Length];
            BitConverter.GetBytes((int)body.Length).CopyTo(frame, 0);
            Array.Copy(body.GetBuffer(), 0, frame, 4, (int)body.Length);
            lock (stream)
            {
                stream.Write(frame, 0, frame.Length);
                stream.Flush();
            }
        }

        /// <summary>Reads one frame; returns null at the end of the stream.</summary>
        public static Dictionary<byte, object> Read(Stream stream, out byte kind, out byte code)
        {
            kind = 0;
            code = 0;
            byte[] head = ReadExactly(stream, 4);
            if (head == null)
            {
                return null;
            }
            byte[] body = ReadExactly(stream, BitConverter.ToInt32(head, 0));
            if (body == null)
            {
                return null;
            }
            var r = new BinaryReader(new MemoryStream(body), Encoding.UTF8);
            kind = r.ReadByte();
            code = r.ReadByte();
            int count = r.ReadInt16();
            var parameters = new Dictionary<byte, object>();
            for (int i = 0; i < count; i++)
            {
                byte key = r.ReadByte();
                parameters[key] = ReadValue(r);
            }
            return parameters;
        }

        private static byte[] ReadExactly(Stream stream, int length)
        {
            byte[] buffer = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(buffer, read, length - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        private static void WriteValue(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write((byte)0); break;
                case byte v: w.Write((byte)1); w.Write(v); break;
                case bool v: w.Write((byte)2); w.Write(v); break;
                case short v: w.Write((byte)3); w.Write(v); break;
                case int v: w.Write((byte)4); w.Write(v); break;
                case long v: w.Write((byte)5); w.Write(v); break;
                case float v: w.Write((byte)6); w.Write(v); break;
                case double v: w.Write((byte)7); w.Write(v); break;
                case string v: w.Write((byte)8); w.Write(v); break;
                case byte[] v: w.Write((byte)9); w.Write(v.Length); w.Write(v); break;
                case Hashtable v:
                    w.Write((byte)11);
                    w.Write(v.Count);
                    foreach (var pair in v)
                    {
                        WriteValue(w, pair.Key);
                        WriteValue(w, pair.Value);
                    }
                    break;
                // Every other array is written item by item and read back as object[], so an int[]
                // comes back untyped, where Photon keeps the element type.
                case Array v:
                    w.Write((byte)10);
                    w.Write(v.Length);
                    foreach (object item in v)
                    {
                        WriteValue(w, item);
                    }
                    break;
                // Types that Photon also carries, such as Dictionary or registered custom types,
                // throw here.
                default: throw new ArgumentException("Type not carried by the protocol: " + value.GetType());
            }
        }

        private static object ReadValue(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case 0: return null;
                case 1: return r.ReadByte();
                case 2: return r.ReadBoolean();
                case 3: return r.ReadInt16();
                case 4: return r.ReadInt32();
                case 5: return r.ReadInt64();
                case 6: return r.ReadSingle();
                case 7: return r.ReadDouble();
                case 8: return r.ReadString();
                case 9: return r.ReadBytes(r.ReadInt32());
                case 10:
                    {
                        var items = new object[r.ReadInt32()];
                        for (int i = 0; i < items.Length; i++)
                        {
                            items[i] = ReadValue(r);
                        }
                        return items;
                    }
                case 11:
                    {
                        var table = new Hashtable();
                        int count = r.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            object key = ReadValue(r);
                            table[key] = ReadValue(r);
                        }
                        return table;
                    }
                default: throw new InvalidDataException("Unknown value tag.");
            }
        }
    }
}
