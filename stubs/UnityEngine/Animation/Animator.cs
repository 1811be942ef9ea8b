// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo and AnimatorUpdateMode. There is no animator graph
// and no clip: the rule kept is that Play names the state to enter and a trigger enters the state of the same name
// (at the animator's next update, as Unity evaluates transitions there); each state lasts one second, its tag is its
// own name. Entering and leaving states runs the StateMachineBehaviours the controller attaches to them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float normalizedTime)
        {
            shortNameHash = hash;
            this.normalizedTime = normalizedTime;
        }

        public int shortNameHash { get; }
        public int tagHash { get { return shortNameHash; } }
        public float normalizedTime { get; }
    }

    public sealed class Animator : Behaviour
    {
        private const float StateLength = 1f;

        internal static readonly List<Animator> enabledAnimators = new List<Animator>();

        private sealed class LayerState
        {
            public int hash;
            public float time;
        }

        private RuntimeAnimatorController controller;
        // The state of a running animator: not copied with it.
        [NonSerialized] private readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        [NonSerialized] private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] private readonly List<int> triggers = new List<int>();
        // This animator's own copies of the controller's behaviours, by state hash (Unity gives each animator its own).
        [NonSerialized] private Dictionary<int, List<StateMachineBehaviour>> behaviours;
        [NonSerialized] private bool inPlayback;
        [NonSerialized] private float lookAtWeight;
        [NonSerialized] private Vector3 lookAtPosition;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                behaviours = null;
            }
        }

        public AnimatorUpdateMode updateMode { get; set; }

        /* Initialized from its enabling to its disabling (Unity binds an animator when it's enabled). */
        public bool isInitialized { get { return enabledAnimators.Contains(this); } }

        internal override void BecameEnabled() { enabledAnimators.Add(this); }
        internal override void BecameDisabled() { enabledAnimators.Remove(this); }

        /* Unity's hash of a name: its CRC-32. */
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetBool(int id, bool value) { bools[id] = value; }

        public void SetTrigger(string name)
        {
            int id = StringToHash(name);
            if (!triggers.Contains(id))
            {
                triggers.Add(id);
            }
        }

        public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        /* Enters the state now; without a time, a state already playing goes on where it is. */
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int index = layer < 0 ? 0 : layer;
            LayerState current = Layer(index);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (current.hash != stateNameHash)
                {
                    EnterState(index, stateNameHash, 0f);
                }
                return;
            }
            EnterState(index, stateNameHash, normalizedTime * StateLength);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState state = Layer(layerIndex);
            return new AnimatorStateInfo(state.hash, state.time / StateLength);
        }

        /* Evaluates the animator by deltaTime seconds: a trigger set enters its state, and the states' time runs. */
        public void Update(float deltaTime)
        {
            if (inPlayback)
            {
                return;
            }
            if (triggers.Count > 0)
            {
                int id = triggers[0];
                triggers.RemoveAt(0);
                EnterState(0, id, 0f);
            }
            foreach (LayerState state in new List<LayerState>(layers.Values))
            {
                state.time += deltaTime;
            }
        }

        /* Playback mode replays a recording: the animator no longer runs by itself. */
        public void StartPlayback() { inPlayback = true; }

        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }

        internal void Step()
        {
            Update(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        private LayerState Layer(int index)
        {
            LayerState state;
            if (!layers.TryGetValue(index, out state))
            {
                state = new LayerState();
                layers[index] = state;
            }
            return state;
        }

        /* The new state is current when the old state's behaviours hear OnStateExit, as in Unity. */
        private void EnterState(int layer, int hash, float time)
        {
            LayerState state = Layer(layer);
            AnimatorStateInfo exited = new AnimatorStateInfo(state.hash, state.time / StateLength);
            state.hash = hash;
            state.time = time;
            AnimatorStateInfo entered = new AnimatorStateInfo(hash, time / StateLength);
            foreach (StateMachineBehaviour b in BehavioursOf(exited.shortNameHash))
            {
                b.OnStateExit(this, exited, layer);
            }
            foreach (StateMachineBehaviour b in BehavioursOf(hash))
            {
                b.OnStateEnter(this, entered, layer);
            }
        }

        private List<StateMachineBehaviour> BehavioursOf(int hash)
        {
            if (behaviours == null)
            {
                behaviours = new Dictionary<int, List<StateMachineBehaviour>>();
                if (controller != null)
                {
                    foreach (KeyValuePair<int, List<StateMachineBehaviour>> pair in controller.stateBehaviours)
                    {
                        List<StateMachineBehaviour> copies = new List<StateMachineBehaviour>();
                        foreach (StateMachineBehaviour b in pair.Value)
                        {
                            copies.Add(Instantiate(b));
                        }
                        behaviours[pair.Key] = copies;
                    }
                }
            }
            List<StateMachineBehaviour> list;
            return behaviours.TryGetValue(hash, out list) ? list : new List<StateMachineBehaviour>();
        }
    }
}
