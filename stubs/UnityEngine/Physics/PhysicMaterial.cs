// Stand-in for Unity's UnityEngine.PhysicMaterial: a surface material handed to colliders.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
    }
}
