/*
 * Validation helpers that return whether a check passed and send failures, with their message and
 * context object, to a shared Failed method. DebuggerStepThrough keeps the debugger from stepping
 * into them.
 */
using System.Diagnostics;
using UnityEngine;

namespace BradaNo.Tools
{
    public static class PDValidate {

        [DebuggerStepThrough]
        public static bool IsTrue(bool condition, string message, Object context)
        {
            if (!condition)
            {
                Failed(message, context);
                return false;
            }
            return true;
        }

        [DebuggerStepThrough]
        public static bool IsFalse(bool condition, string message, Object context)
        {
            return !IsTrue(condition, message, context);
        }

        /// <summary>
        /// Any null reference fails the check, which passes the message and context to Failed.
        /// </summary>
        [DebuggerStepThrough]
        public static bool IsNotNull<T>(T obj, string message, Object context) where T : class
        {
            if (obj==null)
            {
                Failed(message, context);
                return false;
            }
            return true;
        }

        [DebuggerStepThrough]
        static void Failed(string message, Object context)
        {
        }
    }
}
