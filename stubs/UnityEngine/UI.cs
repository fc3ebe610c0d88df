// Stand-in for Unity's UI components (UnityEngine.UI Text, RawImage, Button) and for the
// UnityEngine.Networking namespace that LoadData imports. Nothing is drawn; the host reads the values.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action listener)
            {
                listeners += listener;
            }

            /// <summary>What a click on the button does.</summary>
            public void Invoke()
            {
                listeners?.Invoke();
            }
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Only here so that the namespace exists; the scripts call nothing in it.</summary>
    class UnityWebRequest
    {
    }
}
