/*
 * Field attribute holding a set of spellings, with the required first name stored after any extra
 * names.
 */
using System.Linq;
using UnityEngine;

namespace BradaNo.Tools
{
    [System.AttributeUsage (System.AttributeTargets.Field, AllowMultiple = false)]
    public class AlternateNamesAttribute : System.Attribute
    {
        public string[] names;

        public AlternateNamesAttribute(string name, params string[] names)
        {
            // Example: ("A", "B", "C") stores {"B", "C", "A"}.
            this.names = names.Concat(new string[]{name}).ToArray();
        }
    }
}
