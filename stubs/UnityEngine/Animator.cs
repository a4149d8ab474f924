// Stand-in for the Unity engine: Animator that records its parameters and raises the animation events the host lists per state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        class StateEvent { public string state, method; public float delay; public object arg; }

        public float speed = 1f;
        List<StateEvent> events = new List<StateEvent>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateTime;
        int next;

        // Host: while the state named `state` plays, after `delay` seconds (scaled by speed) SendMessage(method, arg) on this GameObject.
        public void AddStateEvent(string state, string method, float delay, object arg = null) =>
            events.Add(new StateEvent { state = state, method = method, delay = delay, arg = arg });

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName; stateTime = 0; next = 0;
        }
        public void SetTrigger(string name) { parameters[name] = true; if (events.Exists(e => e.state == name)) Play(name); }
        public void SetFloat(string name, float value) => parameters[name] = value;

        internal void Step()
        {
            if (!enabled || state == null) return;
            stateTime += Time.deltaTime * speed;
            var due = events.FindAll(e => e.state == state);
            due.Sort((a, b) => a.delay.CompareTo(b.delay));
            var playing = state;
            while (state == playing && next < due.Count && due[next].delay <= stateTime)
            {
                var e = due[next++];
                gameObject.SendMessage(e.method, e.arg, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
