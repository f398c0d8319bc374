// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent), not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Only runtime listeners (AddListener); they are not serialized, so a clone starts with none.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> _calls;

        private protected List<Delegate> Calls => _calls ??= new List<Delegate>();

        private protected void AddCall(Delegate call)
        {
            if (call != null) Calls.Add(call);
        }

        private protected void RemoveCall(Delegate call) => Calls.RemoveAll(c => c.Equals(call));

        // A copy, so listeners may add or remove listeners while the event runs.
        private protected Delegate[] Snapshot() => Calls.ToArray();

        public void RemoveAllListeners() => Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke()
        {
            foreach (Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
