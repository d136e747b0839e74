// Stand-in for UnityEngine.Events (UnityEvent, UnityAction; engine not available here).
// Listeners are added at run time (the start wires them as the editor would) and called in order. Serializable, as
// in the engine, so Instantiate copies an event with its listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
