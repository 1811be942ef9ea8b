using BradaNo.Tools.Logging;

namespace BradaNo.Tools
{
    public static class PDAssert
    {
        /// <summary>
        /// Logs an error with the message when the condition does not hold.
        /// </summary>
        public static bool IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                PDLogger.LogError("Assertion failed: " + message);
            }
            return condition;
        }
    }
}
