using System;
using UnityEngine;

namespace BradaNo.Tools.Presentation {
    /// <summary>
    /// A header drawn above a field in the inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PDHeaderAttribute : PropertyAttribute {
        public readonly string header;

        public PDHeaderAttribute(string header) {
            this.header = header;
        }
    }
}
