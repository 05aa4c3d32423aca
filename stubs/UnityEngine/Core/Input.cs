// Stand-in for Unity's Input: the host feeds presses, releases, drags and keys, which the game
// reads for one frame. A touch is mirrored to the mouse, as on a phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp, touching;
        static Touch touch;
        static bool pendingDown, pendingUp, pendingMove;
        static Vector2 pendingPosition;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => touching ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !touching) throw new ArgumentException("Index out of bounds.");
            return touch;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetKeyDown(string name) =>
            Enum.TryParse(name, true, out KeyCode key) && keysDown.Contains(key);

        /// <summary>Host: the finger or mouse goes down at a screen point in the next frame.</summary>
        public static void Press(float x, float y)
        {
            pendingDown = true;
            pendingPosition = new Vector2(x, y);
        }

        /// <summary>Host: the finger moves to a screen point in the next frame.</summary>
        public static void Drag(float x, float y)
        {
            pendingMove = true;
            pendingPosition = new Vector2(x, y);
        }

        /// <summary>Host: the finger or mouse comes up at a screen point in the next frame.</summary>
        public static void Release(float x, float y)
        {
            pendingUp = true;
            pendingPosition = new Vector2(x, y);
        }

        /// <summary>Host: a key is pressed in the next frame.</summary>
        public static void PressKey(KeyCode key) => pendingKeys.Add(key);

        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            mouseDown = pendingDown;
            mouseUp = pendingUp;
            if (pendingDown || pendingUp || pendingMove)
            {
                mousePosition = new Vector3(pendingPosition.x, pendingPosition.y, 0f);
                touch.position = pendingPosition;
                touch.phase = pendingDown ? TouchPhase.Began : pendingUp ? TouchPhase.Ended : TouchPhase.Moved;
                touching = true;
            }
            else if (touching)
            {
                touch.phase = TouchPhase.Stationary;
            }
            pendingDown = pendingUp = pendingMove = false;
        }

        internal static void EndFrame()
        {
            if (mouseUp) touching = false;
        }

        internal static void ResetStandIn()
        {
            keysDown.Clear();
            pendingKeys.Clear();
            mouseDown = mouseUp = touching = pendingDown = pendingUp = pendingMove = false;
            touch = default;
            mousePosition = Vector3.zero;
        }
    }
}
