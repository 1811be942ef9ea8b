// Stand-in for Unity's UnityEngine.Joint: the base of the physics joints.
namespace UnityEngine
{
    public class Joint : Component
    {
    }
}
