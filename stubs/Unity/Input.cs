// Part of the stand-in for the Unity engine: touches (fed by EngineHost.SetTouches for one frame).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
    }
}
