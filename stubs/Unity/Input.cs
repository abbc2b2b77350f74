// Part of the stand-in for the Unity engine: touches (fed by EngineHost.SetTouches for one frame) and the mouse
// as the engine simulates it from the first touch.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 rawPosition;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported => true;
        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];

        /// <summary>Button 0 follows the first touch: down on Began, held until Ended/Canceled, up on those.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
        public static bool GetMouseButtonUp(int button) => button == 0 && current.Length > 0 && (current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled);
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool anyKey => false;
        public static bool anyKeyDown => false;
    }
}
