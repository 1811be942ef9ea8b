// Stand-in for Unity's UnityEngine.Component: a part attached to a GameObject.
namespace UnityEngine
{
    public partial class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject gameObject) { owner = gameObject; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        internal override string GetObjectName() { return owner != null ? owner.name : base.GetObjectName(); }
        internal override void SetObjectName(string value) { if (owner != null) { owner.name = value; } else { base.SetObjectName(value); } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, System.Collections.Generic.List<T> result) { owner.GetComponentsInChildren(includeInactive, result); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return owner.GetComponentsInParent<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            if (this is Transform)
            {
                owner.DestroyNow();
                return;
            }
            Behaviour behaviour = this as Behaviour;
            if (behaviour != null && owner.activeInHierarchy)
            {
                behaviour.HierarchyDeactivated();
            }
            (this as MonoBehaviour)?.SendDestroyed();
            isDestroyed = true;
            owner.components.Remove(this);
        }
    }
}
