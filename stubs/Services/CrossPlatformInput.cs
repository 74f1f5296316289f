// Stand-in for Unity Standard Assets' CrossPlatformInputManager: the on-screen joystick's part.
// GetAxis returns what SetAxis last set for that name.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }
        internal static void Reset() { axes.Clear(); }
    }
}
