// A small working replacement for the standard assets' cross-platform input, which is not served
// here: with no on-screen controls, it hands the calls on to the engine's Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
        public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
    }
}
