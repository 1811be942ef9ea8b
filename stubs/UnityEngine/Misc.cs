// Stand-in for Unity's small shared types: LogType, Space, PrimitiveType, Matrix4x4 (kept, no maths called),
// ISerializationCallbackReceiver, and ScriptableObject (a data asset; CreateInstance makes one).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum PrimitiveType
    {
        Plane = 4,
        Quad = 5
    }

    [Serializable]
    public struct Matrix4x4
    {
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.SendMessageToAsset("Awake");
            instance.SendMessageToAsset("OnEnable");
            return instance;
        }

        private void SendMessageToAsset(string message)
        {
            System.Reflection.MethodInfo method = GetType().GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }
}
