// Stand-in for Unity's UnityEngine.Assertions: a failed assertion throws AssertionException when
// Assert.raiseExceptions is true (the default), else it logs an error.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message) { }
    }

    public static class Assert
    {
        public static bool raiseExceptions = true;

        public static void IsNotNull<T>(T value) where T : class
        {
            Object unityObject = value as Object;
            bool isNull = ReferenceEquals(unityObject, null) ? value == null : unityObject == null;
            if (isNull)
            {
                Fail("Value was Null. Expected: Value was not Null");
            }
        }

        private static void Fail(string message)
        {
            if (raiseExceptions)
            {
                throw new AssertionException("Assertion failed. " + message);
            }
            Debug.LogError("Assertion failed. " + message);
        }
    }
}
