// Stand-in for Unity's UnityEngine.Networking.ConnectionConfig and QosType: the channels a connection has
// and its timeouts. In one process nothing is dropped or times out; the channel list bounds the channel ids.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public enum QosType
    {
        Unreliable,
        UnreliableFragmented,
        Reliable,
        ReliableFragmented,
        AllCostDelivery
    }

    public class ConnectionConfig
    {
        internal readonly List<QosType> channels = new List<QosType>();

        public byte NetworkDropThreshold { get; set; }
        public uint DisconnectTimeout { get; set; }
        public uint PingTimeout { get; set; }

        public byte AddChannel(QosType value)
        {
            channels.Add(value);
            return (byte)(channels.Count - 1);
        }
    }
}
