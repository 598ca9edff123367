// Stand-in for Unity (UnityEngine): MonoBehaviour with coroutines and Invoke, run by Engine.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        internal float waitUntil;
        internal Coroutine waitFor;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            Engine.Call(this, methodName, value, false) is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
    }
}
