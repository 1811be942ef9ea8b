// Stand-in for Unity's old UnityEngine.Network (the pre-UNET API): its clock and its connection test.
namespace UnityEngine
{
    public enum ConnectionTesterStatus
    {
        Undetermined
    }

    public class Network
    {
        // The network clock: seconds since start; one process shares one clock.
        public static double time { get { return Time.realtimeSinceStartup; } }

        // Testing the NAT needs a facilitator server on the internet; none is reached, so the answer stays undetermined.
        public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Undetermined; }
    }
}
