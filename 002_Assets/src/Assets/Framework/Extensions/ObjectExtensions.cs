namespace BradaNo.Tools
{
    public static class ObjectExtensions
    {
        public static string NullSafeToString(this object obj)
        {
            return obj == null ? "null" : obj.ToString();
        }
    }
}
