// Stand-in for the Unity engine: the UI button and text.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>Pressed by the host's click; only an interactable one runs its listeners.</summary>
    public class Button : Component
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            internal readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);
        }
    }

    public class Text : Component
    {
        public string text;
    }
}
