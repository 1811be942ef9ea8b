namespace BradaNo.Tools.Presentation {
    public interface IRefreshable {
        void Refresh();
    }
}
