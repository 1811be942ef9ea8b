// Stand-in for Unity's UnityEngine.Networking.NetworkInstanceId: the number the server gives a spawned object.
using System;

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId : IEquatable<NetworkInstanceId>
    {
        internal readonly uint Value;

        internal NetworkInstanceId(uint value)
        {
            Value = value;
        }

        internal bool IsEmpty() { return Value == 0; }

        public bool Equals(NetworkInstanceId other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId && Equals((NetworkInstanceId)obj); }
        public override int GetHashCode() { return (int)Value; }
        public override string ToString() { return Value.ToString(); }
    }
}
