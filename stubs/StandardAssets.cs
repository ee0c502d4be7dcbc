// Stand-in of the Standard Assets the game uses: the first-person controller (walks on the
// Horizontal / Vertical axes, turns on the mouse axes), the virtual input the host feeds, the
// blur and water effects (they only hold their values) and the auto mover.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static HashSet<string> buttonsDown = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        /// <summary>The button is down for the coming frame.</summary>
        public static void SetButtonDown(string name) { buttonsDown.Add(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        internal static void EndFrame() { buttonsDown.Clear(); }
        internal static void Reset() { buttonsDown.Clear(); axes.Clear(); }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class RigidbodyFirstPersonController : MonoBehaviour
    {
        public Transform cam;
        const float ForwardSpeed = 4, RunMultiplier = 2, MouseSensitivity = 2;
        public bool in_boat;
        public bool m_Jump;
        private float runTime;

        public Vector3 Velocity { get; private set; }

        void Update()
        {
            Velocity = Vector3.zero;
            m_Jump = false;
            runTime -= Time.deltaTime;
            if (in_boat) return;
            transform.Rotate(0, CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X") * MouseSensitivity, 0);
            if (cam != null) cam.Rotate(-CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y") * MouseSensitivity, 0, 0);
            Vector3 input = transform.right * CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") + transform.forward * CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
            input.y = 0;
            Velocity = input * ForwardSpeed * (runTime > 0 ? RunMultiplier : 1);
            transform.position += Velocity * Time.deltaTime;
        }

        /// <summary>Runs faster for ten seconds per unit of energy spent.</summary>
        void SetRun(float energy) { runTime = energy * 10; }

        void ChangeStepSound(bool water) { }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 3;
    }
}

namespace UnityStandardAssets.Water
{
    public class Water : MonoBehaviour
    {
        public enum WaterMode { Simple = 0, Refractive = 2 }
        public WaterMode waterMode = WaterMode.Refractive;
    }
}

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 moveUnitsPerSecond;

        void Update()
        {
            transform.position += moveUnitsPerSecond * Time.deltaTime;
        }
    }
}
