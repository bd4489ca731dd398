// Working replacement for Unity Standard Assets' CrossPlatformInputManager: virtual axes kept by name.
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
            return axes.TryGetValue(name, out v) ? v : 0f;
        }
    }
}
