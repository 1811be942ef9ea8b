namespace BradaNo.Tools.Presentation {
    /// <summary>
    /// Something displayed, redrawn when dirty.
    /// </summary>
    public interface IDisplayable {
        bool IsDirty { get; }
        void SetDirty();
    }
}
