/*
 * Adds a choice of normal method to SnapObject, defaulting to Raycast.
 */
namespace BradaNo.Tools.Building {
    public class SnapToTerrain : SnapObject {
        public enum NormalType {
            InterpolateFromTerrain = 0,
            Raycast = 1,
        }

        //public field
        public NormalType normalMethod = NormalType.Raycast;   
    }

}
