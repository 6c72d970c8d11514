// Stand-in of the Unity engine (not the engine itself): Animator, RuntimeAnimatorController and StateMachineBehaviour,
// own code written from the callers. No clip is played; parameters and the last played state are only kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public abstract class StateMachineBehaviour : Object { }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // For the host: the state named by the last Play call, null before any.
        public string playedState { get; private set; }

        // A trigger stays set (GetBool reads true) until ResetTrigger.
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { playedState = stateName; }

        internal override Object CloneObject()
        {
            var copy = (Animator)base.CloneObject();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }
}
