using System.Linq;
using UnityEngine;

namespace BradaNo.Tools
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the alternate names first and the enum's own ToString() text last.
        /// </summary>
        public static string[] GetNames(this System.Enum value)
        {
            System.Type type = value.GetType();
            string name = System.Enum.GetName(type, value);
            // GetName is null for values that match no single member, such as flag combinations,
            // so only ToString() is returned then.
            if (name!=null)
            {
                System.Reflection.FieldInfo field = type.GetField(name);
                if (field!=null)
                {
                    //Get Alternate Spellings (Attribute)
                    object attr = System.Attribute.GetCustomAttribute(field, typeof(AlternateNamesAttribute));
                    // Without an AlternateNamesAttribute, the result holds just the ToString()
                    // text.
                    if (attr!=null)
                    {
                        return (attr as AlternateNamesAttribute).names.Concat(new string[]{value.ToString()}).ToArray();
                    }
                }
            }
            return new string[]{value.ToString()};
        }

        ///<summary>Retrieve a description from a enumeration instance's Description attribute (if it has any).</summary>
        ///<remarks>
        /// The usual Enum.ToString() and Enum.GetName()/Enum.GetNames() methods do not ever return the values their enclosing System.ComponentModel.DescriptionAttribute holds, if any. This extension method does and is easy to use.
        ///</remarks>
        public static string GetDescription(this System.Enum value) {
            System.Type type = value.GetType();
            // Values that match no member skip the attribute lookup and fall back to ToString().
            string name = System.Enum.GetName(type, value);
            if (name!=null) {
                System.Reflection.FieldInfo field = type.GetField(name);
                if (field!=null) {
                    System.ComponentModel.DescriptionAttribute attr = System.Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                    if (attr!=null) {
                        return attr.Description;
                    }
                }
            }
            return value.ToString();
        }
    }
}
