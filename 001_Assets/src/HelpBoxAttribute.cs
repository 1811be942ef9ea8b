using UnityEngine;

namespace BradaNo.Tools
{
    /// <summary>
    /// Shows a message box above a field in the inspector.
    /// </summary>
    public class HelpBoxAttribute : PropertyAttribute
    {
        public enum MessageType
        {
            Info
        }

        public readonly string text;
        public readonly MessageType messageType;

        public HelpBoxAttribute(string text, MessageType messageType = MessageType.Info)
        {
            this.text = text;
            this.messageType = messageType;
        }
    }
}
