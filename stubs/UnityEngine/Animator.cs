// Stand-in for Unity's Animator: there is no animation, but the parameters the scripts set are
// kept (GetBool) and every trigger set is recorded for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<string> triggers = new List<string>();

        /// <summary>Host-facing: every trigger name set, oldest first.</summary>
        public IReadOnlyList<string> triggersSet => triggers;

        public void SetTrigger(string name) => triggers.Add(name);

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }
}
