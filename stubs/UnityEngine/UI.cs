// Stand-in for Unity's UI (UnityEngine.UI Text, Image, Button, Toggle) and events (UnityEngine.Events): plain state, no drawing.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c.Equals(call)); }
        // Listeners added or removed while invoking take effect from the next Invoke.
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.RemoveAll(c => c.Equals(call)); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    // Events belong to their component: a copy made by Instantiate (MemberwiseClone) gets its own
    // empty event, as Unity does not copy listeners added at run time.
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent click; Button clickOwner;
        public ButtonClickedEvent onClick
        {
            get { if (!ReferenceEquals(clickOwner, this)) { click = new ButtonClickedEvent(); clickOwner = this; } return click; }
            set { click = value; clickOwner = this; }
        }
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }
        ToggleEvent changed; Toggle changedOwner;
        public ToggleEvent onValueChanged
        {
            get { if (!ReferenceEquals(changedOwner, this)) { changed = new ToggleEvent(); changedOwner = this; } return changed; }
            set { changed = value; changedOwner = this; }
        }
        bool on;
        // Setting a different value notifies onValueChanged with the new value.
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }
}
