// Part of the stand-in for the Unity engine: UnityEvent, UIBehaviour and UnityEngine.UI (Text, Image, Button,
// ScrollRect). Nothing is drawn; text is measured with characters half the font size wide.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize;
    }

    /// <summary>Text measurement: a character is fontSize / 2 wide.</summary>
    public class TextGenerator
    {
        internal const float CharWidth = 0.5f;
        readonly UI.Text owner;

        internal TextGenerator(UI.Text owner) { this.owner = owner; }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            int longest = 0;
            foreach (string line in (str ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
            return longest * settings.fontSize * CharWidth;
        }
        /// <summary>For a Text's generator: how many characters of its text fit on one line of its rect's width.</summary>
        public int characterCountVisible
        {
            get
            {
                if (string.IsNullOrEmpty(owner.text)) return 0;
                float w = owner.fontSize * CharWidth;
                return w <= 0 ? owner.text.Length : Math.Min(owner.text.Length, (int)(owner.rectTransform.rect.width / w + 1e-4f));
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners added at run time; a copy made by Instantiate starts with none.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        /// <summary>Measures this Text (see TextGenerator).</summary>
        public TextGenerator cachedTextGenerator => new TextGenerator(this);
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings { fontSize = fontSize };
    }

    /// <summary>Shows a sprite (a blank 2.56 x 2.56-unit one until another is set).</summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; } = Sprite.Blank();
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        /// <summary>The click's listeners; pressing the button (the host) calls onClick.Invoke().</summary>
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    /// <summary>A scroll view; nothing scrolls here.</summary>
    public class ScrollRect : UIBehaviour
    {
        public bool inertia { set { } }
        public Vector2 velocity { set { } }
    }
}
