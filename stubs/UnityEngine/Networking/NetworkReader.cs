// Stand-in for Unity's UnityEngine.Networking.NetworkReader: reads back what a NetworkWriter wrote, in order.
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkReader
    {
        private readonly BinaryReader reader;

        internal NetworkReader(byte[] buffer)
        {
            reader = new BinaryReader(new MemoryStream(buffer, false), Encoding.UTF8);
        }

        internal short ReadInt16() { return reader.ReadInt16(); }

        public int ReadInt32() { return reader.ReadInt32(); }

        public bool ReadBoolean() { return reader.ReadBoolean(); }

        public float ReadSingle() { return reader.ReadSingle(); }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; shift < 35; shift += 7)
            {
                byte b = reader.ReadByte();
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80)
                {
                    return value;
                }
            }
            throw new InvalidDataException("Packed UInt32 is longer than 5 bytes.");
        }

        public string ReadString()
        {
            int length = (int)ReadPackedUInt32();
            byte[] bytes = reader.ReadBytes(length);
            if (bytes.Length < length)
            {
                throw new EndOfStreamException("ReadString out of range.");
            }
            return Encoding.UTF8.GetString(bytes);
        }

        public Vector3 ReadVector3()
        {
            return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }

        public Quaternion ReadQuaternion()
        {
            return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }

        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }
    }
}
