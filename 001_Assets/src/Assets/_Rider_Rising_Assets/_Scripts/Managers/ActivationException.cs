using System;

namespace BradaNo.Tools
{
    /// <summary>
    /// Thrown when something is initialized or actuated before what it relies on exists.
    /// </summary>
    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }
}
