using System;

namespace BradaNo.Tools.Presentation {
    /// <summary>
    /// A simple displayable that forwards OnGUI calls to a delegate.
    /// How fucking convenient!
    /// </summary>
    public class SimpleDisplayable : IDisplayable, IRefreshable {
        /// <summary>
        /// A null delegate is allowed; OnGUI then does nothing. The displayable is never dirty, and
        /// Refresh does nothing.
        /// </summary>
        private readonly Action onGUI;

        public SimpleDisplayable(Action onGUI) {
            this.onGUI = onGUI;
        }

        bool IDisplayable.IsDirty { get { return false; } }
        void IDisplayable.SetDirty() { }
        void IRefreshable.Refresh() { }

        public void OnGUI() {
            if (onGUI != null) {
                onGUI();
            }
        }
    }
}
