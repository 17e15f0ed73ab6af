// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode. Nothing is read from a device: the host
// (play/ and tests) sets what the player does, and it shows from the next frame on. A key is down for one frame.
// A touch begins (Began), is then held (Stationary) until it ends (Ended, for one frame); as on a phone, a touch is
// also seen as mouse button 0 at the touch position. Tilt sets Input.acceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Queue<(TouchPhase phase, Vector2 position)> pendingTouches = new Queue<(TouchPhase, Vector2)>();
        static Touch touch;
        static bool touching;

        public static Vector3 acceleration { get; private set; } = new Vector3(0f, 0f, -1f);
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touching ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0) throw new UnityException("Index out of bounds.");
            return touch;
        }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && touching && touch.phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && touching && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
        public static bool GetMouseButtonUp(int button) => button == 0 && touching && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);

        // ---- host side ----

        /// <summary>The key is down during the next frame.</summary>
        public static void SimulateKeyDown(KeyCode key) => pendingKeys.Add(key);

        /// <summary>A touch event, seen from the next frame on (one event a frame, in order).</summary>
        public static void SimulateTouch(TouchPhase phase, Vector2 position) => pendingTouches.Enqueue((phase, position));

        /// <summary>Sets Input.acceleration (the device's tilt).</summary>
        public static void SimulateTilt(Vector3 acceleration) => Input.acceleration = acceleration;

        internal static void BeginFrame()
        {
            keysDown.Clear();
            foreach (var k in pendingKeys) keysDown.Add(k);
            pendingKeys.Clear();
            if (touching)
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) touching = false;
                else { touch.phase = TouchPhase.Stationary; touch.deltaPosition = Vector2.zero; }
            }
            if (pendingTouches.Count > 0)
            {
                var (phase, position) = pendingTouches.Dequeue();
                if (phase == TouchPhase.Began || !touching)
                    touch = new Touch { fingerId = 0, tapCount = 1, position = position, phase = phase == TouchPhase.Began ? TouchPhase.Began : phase };
                else
                {
                    touch.deltaPosition = position - touch.position;
                    touch.position = position;
                    touch.phase = phase;
                }
                touching = true;
            }
            touch.deltaTime = Time.unscaledDeltaTime;
            if (touching) mousePosition = touch.position;
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            keysDown.Clear();
            pendingTouches.Clear();
            touching = false;
            touch = default;
            mousePosition = Vector3.zero;
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }
}
