// Stand-in for the Unity engine's mesh, timing, platform, screen, GUI and input: what the engine
// or a device would supply is a settable value, so that tests and the example play their part.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector3[] normals;
        public Vector2[] uv;
        public int[] triangles;
        public Vector4[] tangents;

        /// <summary>
        /// Nothing is rendered here, so no bounds are kept.
        /// </summary>
        public void RecalculateBounds()
        {
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        WindowsWebPlayer,
        OSXEditor,
        OSXPlayer,
        OSXWebPlayer,
        LinuxPlayer,
        FlashPlayer,
        MetroPlayerX86,
        MetroPlayerX64,
        Android,
        IPhonePlayer,
        WP8Player
    }

    public static class Application
    {
        public static RuntimePlatform platform;
    }

    public static class Screen
    {
        public static int width;
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        /// <summary>
        /// The console is this stand-in's screen.
        /// </summary>
        public static void Label(Rect position, string text)
        {
            System.Console.WriteLine(text);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        /// <summary>
        /// By mouse button: held this frame, pressed this frame, released this frame.
        /// </summary>
        public static readonly bool[] mouseButtonHeld = new bool[3];
        public static readonly bool[] mouseButtonPressed = new bool[3];
        public static readonly bool[] mouseButtonReleased = new bool[3];

        public static bool GetMouseButton(int button)
        {
            return mouseButtonHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtonPressed[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseButtonReleased[button];
        }
    }
}
