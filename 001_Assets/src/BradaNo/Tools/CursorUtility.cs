using UnityEngine;

namespace BradaNo.Tools
{
    /// <summary>
    /// Shows and hides the mouse cursor for the menus.
    /// </summary>
    public static class CursorUtility
    {
        // Unity's CursorLockMode.None and CursorLockMode.Locked
        private const CursorLockMode Unlocked = (CursorLockMode)0;
        private const CursorLockMode Locked = (CursorLockMode)1;

        public static bool Visible
        {
            get { return Cursor.visible; }
        }

        /// <summary>
        /// Shows or hides the cursor. When forceRemoveSystemCursor is set, a hidden cursor is also locked, so the system cursor can't appear over the game.
        /// </summary>
        public static void SetVisibility(bool visible, bool forceRemoveSystemCursor = true)
        {
            Cursor.visible = visible;
            if (visible)
                Cursor.lockState = Unlocked;
            else if (forceRemoveSystemCursor)
                Cursor.lockState = Locked;
        }
    }
}
