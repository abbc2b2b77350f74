// Part of the stand-in for the Unity engine: UnityEngine.Events (UnityEvent), UnityEngine.EventSystems and
// UnityEngine.UI (Text, Image, Button, ScrollRect). Nothing is drawn; text is measured with a fixed-width
// font whose characters are half the font size wide.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    /// <summary>Text measurement: a character is fontSize / 2 wide, a line fontSize high.</summary>
    public class TextGenerator
    {
        internal const float CharWidth = 0.5f;
        readonly UI.Text owner;

        public TextGenerator() { }
        internal TextGenerator(UI.Text owner) { this.owner = owner; }

        static float Scale(TextGenerationSettings s) => s.scaleFactor > 0 ? s.scaleFactor : 1f;
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            int longest = 0;
            foreach (string line in (str ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
            return longest * settings.fontSize * CharWidth / Scale(settings);
        }
        public float GetPreferredHeight(string str, TextGenerationSettings settings) => (str ?? "").Split('\n').Length * settings.fontSize / Scale(settings);
        /// <summary>For a Text's generator: how many characters of its text fit on one line of its rect's width.</summary>
        public int characterCountVisible
        {
            get
            {
                if (owner == null || string.IsNullOrEmpty(owner.text)) return 0;
                float w = owner.fontSize * CharWidth;
                return w <= 0 ? owner.text.Length : Math.Min(owner.text.Length, (int)(owner.rectTransform.rect.width / w + 1e-4f));
            }
        }
        public int characterCount => owner?.text?.Length ?? 0;
        public int lineCount => owner == null ? 0 : (owner.text ?? "").Split('\n').Length;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>Listeners added at run time; a copy made by Instantiate starts with none.</summary>
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        public int GetPersistentEventCount() => 0;
    }
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public override void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public override void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0) { foreach (var a in calls.ToArray()) a(arg0); }
    }
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => calls.Remove(call);
        public override void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0, T1 arg1) { foreach (var a in calls.ToArray()) a(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public int clickCount { get; set; }
        public int pointerId { get; set; }
    }
    /// <summary>No event system runs here; current is null unless a scene adds one.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public void SetAllDirty() { }
        public void SetVerticesDirty() { }
    }
    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        /// <summary>Measures this Text (see TextGenerator).</summary>
        public TextGenerator cachedTextGenerator => new TextGenerator(this);
        public TextGenerator cachedTextGeneratorForLayout => new TextGenerator(this);
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            font = font, color = color, fontSize = fontSize, lineSpacing = lineSpacing, richText = supportRichText, scaleFactor = 1f,
            fontStyle = fontStyle, textAnchor = alignment, generationExtents = extents, pivot = rectTransform.pivot,
            horizontalOverflow = horizontalOverflow, verticalOverflow = verticalOverflow,
        };
        public float preferredWidth => cachedTextGenerator.GetPreferredWidth(text, GetGenerationSettings(Vector2.zero));
        public float preferredHeight => cachedTextGenerator.GetPreferredHeight(text, GetGenerationSettings(Vector2.zero));
    }

    /// <summary>Shows a sprite (a blank 2.56 x 2.56-unit one until another is set).</summary>
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; } = Sprite.Blank();
        public Sprite overrideSprite { get { return overrideValue ?? sprite; } set { overrideValue = value; } }
        Sprite overrideValue;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        float fill = 1f;
        public bool preserveAspect { get; set; }
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.rect.size; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public virtual bool IsInteractable() => interactable && enabled;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        /// <summary>The click's listeners; pressing the button (the host) calls onClick.Invoke().</summary>
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// A scroll view: content moves inside viewport (this object's rect when none). Normalized positions
    /// (0 bottom/left, 1 top/right) follow and move content's position, as in the engine.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public void StopMovement() { velocity = Vector2.zero; }

        RectTransform View => viewport != null ? viewport : (RectTransform)transform;

        // Content's rect (min corner and size) in the view's local space.
        void ContentBox(out Vector2 min, out Vector2 size, out Rect view)
        {
            view = View.rect;
            Rect c = content.rect;
            Vector3 p0 = View.InverseTransformPoint(content.TransformPoint(new Vector3(c.xMin, c.yMin))),
                    p1 = View.InverseTransformPoint(content.TransformPoint(new Vector3(c.xMax, c.yMax)));
            min = Vector2.Min(p0, p1);
            size = Vector2.Max(p0, p1) - min;
        }

        float GetNormalized(int axis)
        {
            if (content == null) return 0;
            ContentBox(out Vector2 min, out Vector2 size, out Rect view);
            float hidden = size[axis] - view.size[axis];
            if (hidden <= 0) return min[axis] > view.min[axis] + 0.001f ? 1 : 0;
            return (view.min[axis] - min[axis]) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (content == null) return;
            ContentBox(out Vector2 min, out Vector2 size, out Rect view);
            float hidden = size[axis] - view.size[axis];
            float delta = view.min[axis] - value * hidden - min[axis];
            Vector3 world = View.TransformVector(axis == 0 ? new Vector3(delta, 0, 0) : new Vector3(0, delta, 0));
            content.position += world;
            onValueChanged.Invoke(normalizedPosition);
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }
    }
}
