// Stand-in for Unity's UnityEngine.RuntimeAnimatorController, AnimatorOverrideController and StateMachineBehaviour:
// a controller holds the behaviours attached to its states; Animator calls them when states are entered and left.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<int, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<int, List<StateMachineBehaviour>>();

        /* The loader's part (Unity's controller asset holds the behaviours of its states): the host attaches them. */
        public void AddStateMachineBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            int hash = Animator.StringToHash(stateName);
            List<StateMachineBehaviour> list;
            if (!stateBehaviours.TryGetValue(hash, out list))
            {
                list = new List<StateMachineBehaviour>();
                stateBehaviours[hash] = list;
            }
            list.Add(behaviour);
        }
    }

    public sealed class AnimatorOverrideController : RuntimeAnimatorController { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
