// Stand-in for the Unity engine: input, screen, camera and immediate GUI. The host sets what is held.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, Space }

    public static class Input
    {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool fire1;
        internal static bool fire1Before;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetButton(string buttonName) => fire1;
        public static bool GetButtonUp(string buttonName) => fire1Before && !fire1;

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);
        static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public class Camera : Component
    {
        /// <summary>A ray from the camera through a screen point, with a vertical field of view of 60 degrees.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(MathF.PI / 6);
            Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class GUI
    {
        public static List<string> labels = new List<string>();

        /// <summary>GUI y counts from the top of the screen, mousePosition from the bottom.</summary>
        public static bool Button(Rect r, string text)
        {
            labels.Add(text);
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            return Input.GetButtonUp("Fire1") && x >= r.x && x <= r.x + r.width && y >= r.y && y <= r.y + r.height;
        }
    }
}
