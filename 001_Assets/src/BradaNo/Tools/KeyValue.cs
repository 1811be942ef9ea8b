namespace BradaNo.Tools
{
    /// <summary>
    /// A bike controller paired with its distance, for lists of candidates kept sorted by distance.
    /// </summary>
    public class KeyValue<TKey, TValue>
    {
        public TKey BikeController { get; private set; }
        public TValue Distance { get; private set; }

        public KeyValue(TKey bikeController, TValue distance)
        {
            BikeController = bikeController;
            Distance = distance;
        }
    }
}
