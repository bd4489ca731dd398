// Plain stand-in for the Unity engine (UnityEngine): the device (SystemInfo, Screen), Physics (no colliders, so nothing is hit) and immediate-mode GUI (nothing drawn; a host or test taps a button by its caption).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        static string id;

        // Stable per machine: a hash of /etc/machine-id (or the machine name).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    id = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                }
                return id;
            }
        }

        public static string deviceModel => "PC";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static DeviceType deviceType => DeviceType.Desktop;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public struct RaycastHit
    {
        public Transform transform => null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        /// <summary>The caption of the button a host or test taps; the next OnGUI that draws it sees the tap.</summary>
        public static string tapped;
        public static bool Button(Rect position, string text)
        {
            if (text != tapped) return false;
            tapped = null;
            return true;
        }
    }
}
