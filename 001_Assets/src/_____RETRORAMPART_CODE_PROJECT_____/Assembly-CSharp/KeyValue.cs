namespace BradaNo.Tools
{
    /// <summary>
    /// A key paired with a value, for lists kept sorted by hand.
    /// </summary>
    public class KeyValue<TKey, TValue>
    {
        public TKey Key { get; private set; }
        public TValue Value { get; private set; }

        public KeyValue(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}
