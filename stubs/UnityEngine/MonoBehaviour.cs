// Stand-in for the Unity engine: MonoBehaviour lifecycle by reflection, Invoke and coroutines on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // argc: parameters the caller gives (1 = a value, falls back to a parameterless method; -1 = no value, 0 or 1 parameter).
        static MethodInfo Find(Type type, string name, int argc)
        {
            if (cache.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && !x.IsGenericMethod).ToList();
                int want = argc == 1 ? 1 : 0, alt = argc == 1 ? 0 : argc == -1 ? 1 : -1;
                m = ms.FirstOrDefault(x => x.GetParameters().Length == want) ?? ms.FirstOrDefault(x => x.GetParameters().Length == alt);
            }
            return cache[(type, name, argc)] = m;
        }

        internal (bool found, object result) Call(string name, int argc = 0, object arg = null)
        {
            var m = Find(GetType(), name, argc);
            if (m == null || destroyed) return (m != null, null);
            try { return (true, m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg })); }
            catch (TargetInvocationException e) { Engine.Exception(e.InnerException); }
            catch (ArgumentException e) { Engine.Exception(e); }
            return (true, null);
        }

        internal void Activate(bool on)
        {
            if (on)
            {
                if (!awoken) { awoken = true; Call("Awake"); }
                if (_enabled) Call("OnEnable");
            }
            else
            {
                if (_enabled) Call("OnDisable");
                StopAllCoroutines();
            }
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Engine.Log("[error] Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Stop(c => c == routine); }
        // Unity stops by name only coroutines started by name; nothing here starts one that way.
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() => Stop(c => true);
        void Stop(Func<Coroutine, bool> which)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == this && which(c)).ToList()) { c.done = true; Engine.coroutines.Remove(c); }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int frame;
        internal float until;
        internal object waitOn;

        internal bool Ready(bool endPhase) => !done && endOfFrame == endPhase && Time.frameCount >= frame && Time.time >= until
            && (waitOn is Coroutine c ? c.done : !(waitOn is AsyncOperation a) || a.isDone);

        // Runs the routine up to its next yield: null or any other value = next frame, WaitForSeconds on scaled time,
        // WaitForEndOfFrame, a nested IEnumerator (runs at once), a Coroutine or AsyncOperation (until done).
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.Exception(e); done = true; break; }
                if (!moved) { stack.Pop(); done = stack.Count == 0; continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                frame = Time.frameCount + 1; until = 0; waitOn = null; endOfFrame = false;
                if (y is WaitForSeconds w) until = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) { endOfFrame = true; frame = Time.frameCount; }
                else if (y is Coroutine || y is AsyncOperation) waitOn = y;
                return;
            }
            Engine.coroutines.Remove(this);
        }
    }
}
