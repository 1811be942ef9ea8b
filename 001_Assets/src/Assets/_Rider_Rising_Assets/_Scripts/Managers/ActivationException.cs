using System;

/// <summary>
/// Thrown when something is initialized or actuated before what it relies on is ready.
/// </summary>
public class ActivationException : Exception
{
    public ActivationException(string message)
        : base(message)
    {
    }
}
