// Stand-in for Unity's MonoBehaviour: coroutines and print. The engine loop calls its
// Unity messages (Awake, OnEnable, Start, Update, ...) by name, private ones included.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool awoken;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var routine = EngineLoop.Invoke(this, methodName, System.Array.Empty<object>()) as IEnumerator;
            return routine == null ? null : Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Coroutine.Stop(this, c => c.MethodName == methodName);

        public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(this, c => c.Root == routine);

        public void StopCoroutine(Coroutine routine) => Coroutine.Stop(this, c => c == routine);

        public static void print(object message) => Debug.Log(message);
    }
}
