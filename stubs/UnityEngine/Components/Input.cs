// Stand-in for the game engine's Input (UnityEngine): there is no mouse, keyboard or touch screen here, so nothing
// is ever pressed or touched and the pointer rests at the screen's origin.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, Z = 122 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Touch[] s_touches = new Touch[0];

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static int touchCount { get { return s_touches.Length; } }

        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

        public static Touch GetTouch(int index) { return s_touches[index]; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

        public static bool GetKeyDown(KeyCode key) { return false; }

        public static bool GetKeyUp(KeyCode key) { return false; }
    }
}
