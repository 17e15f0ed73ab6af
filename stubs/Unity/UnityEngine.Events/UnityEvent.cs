// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction delegates, persistent listener slots).
// Runtime listeners come from AddListener; "persistent" listeners are the ones a scene file would wire in the
// inspector: here the scene builder adds them with AddPersistentListener, and SetPersistentListenerState turns
// them on and off as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        protected sealed class Slot
        {
            public Delegate Call;
            public UnityEventCallState State;
        }

        // Not readonly: Instantiate copies a serializable event with its own lists (slots copied, calls shared).
        protected List<Slot> persistent = new List<Slot>();
        protected List<Delegate> runtime = new List<Delegate>();

        public int GetPersistentEventCount() => persistent.Count;

        public void SetPersistentListenerState(int index, UnityEventCallState state) => persistent[index].State = state;

        public void RemoveAllListeners() => runtime.Clear();

        // The calls an Invoke makes now: enabled persistent slots first, then runtime listeners (Unity's order).
        // A copy, so a listener may add or remove listeners while the event runs.
        protected List<Delegate> PrepareInvoke()
        {
            var calls = new List<Delegate>(persistent.Count + runtime.Count);
            foreach (var slot in persistent)
                if (slot.State != UnityEventCallState.Off)
                    calls.Add(slot.Call);
            calls.AddRange(runtime);
            return calls;
        }

        protected void AddPersistent(Delegate call) =>
            persistent.Add(new Slot { Call = call ?? throw new ArgumentNullException(nameof(call)), State = UnityEventCallState.RuntimeOnly });
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);

        public void RemoveListener(UnityAction call)
        {
            int i = runtime.LastIndexOf(call);
            if (i >= 0) runtime.RemoveAt(i);
        }

        /// <summary>Host/scene builder: a listener wired in the scene (a persistent slot, index in order of adding).</summary>
        public void AddPersistentListener(UnityAction call) => AddPersistent(call);

        public void Invoke()
        {
            foreach (var call in PrepareInvoke())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);

        public void RemoveListener(UnityAction<T0> call)
        {
            int i = runtime.LastIndexOf(call);
            if (i >= 0) runtime.RemoveAt(i);
        }

        /// <summary>Host/scene builder: a listener wired in the scene (a persistent slot, index in order of adding).</summary>
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistent(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in PrepareInvoke())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
