// Stand-in for the Unity engine (not the engine itself): the UI that the scripts use. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public float alpha = 1;

        public RectTransform rectTransform => (RectTransform)transform;

        // No fade is drawn: the alpha is set at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();

            public void AddListener(Action call) => calls.Add(call);

            public void Invoke() => calls.ForEach(Host.Try);
        }
    }
}
