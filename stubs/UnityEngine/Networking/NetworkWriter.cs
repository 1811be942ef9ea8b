// Stand-in for Unity's UnityEngine.Networking.NetworkWriter: writes a message's values as bytes (little-endian;
// packed unsigned ints take 7 bits a byte; strings are a packed byte count and UTF-8).
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter writer;

        public NetworkWriter()
        {
            writer = new BinaryWriter(stream, Encoding.UTF8);
        }

        public void Write(short value) { writer.Write(value); }

        public void Write(int value) { writer.Write(value); }

        public void Write(bool value) { writer.Write(value); }

        public void Write(float value) { writer.Write(value); }

        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            WritePackedUInt32((uint)bytes.Length);
            writer.Write(bytes);
        }

        public void Write(Vector3 value)
        {
            writer.Write(value.x);
            writer.Write(value.y);
            writer.Write(value.z);
        }

        public void Write(Quaternion value)
        {
            writer.Write(value.x);
            writer.Write(value.y);
            writer.Write(value.z);
            writer.Write(value.w);
        }

        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                writer.Write((byte)(value | 0x80));
                value >>= 7;
            }
            writer.Write((byte)value);
        }

        internal byte[] ToArray()
        {
            writer.Flush();
            return stream.ToArray();
        }
    }
}
