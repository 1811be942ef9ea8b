// Stand-in for Unity's UnityEngine.Cursor and CursorLockMode: the mouse cursor's state, kept as values.
namespace UnityEngine
{
    /* No member is named by the game; 0 is Unity's unlocked state. */
    public enum CursorLockMode
    {
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
