// Plain stand-in for Lean Touch (a touch-screen device): the finger events a host or test raises with the Raise… methods.
using System;
using UnityEngine;

namespace BrideRia
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition;
        public Vector2 StartScreenPosition;
        public bool IsOverGui;

        // A ray into the screen through ScreenPosition; camera null means Camera.main, and with no camera screen points are world points.
        public Ray GetRay(Camera camera = null)
        {
            if (camera == null) camera = Camera.main;
            var point = new Vector3(ScreenPosition.x, ScreenPosition.y, 0f);
            if (camera != null) point = camera.ScreenToWorldPoint(point);
            return new Ray(point, Vector3.forward);
        }
    }

    public static class LeanTouch
    {
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerHeldDown;
        public static event Action<LeanFinger> OnFingerHeldSet;
        public static event Action<LeanFinger> OnFingerHeldUp;

        public static void RaiseFingerDown(LeanFinger finger) { if (OnFingerDown != null) OnFingerDown(finger); }
        public static void RaiseFingerHeldDown(LeanFinger finger) { if (OnFingerHeldDown != null) OnFingerHeldDown(finger); }
        public static void RaiseFingerHeldSet(LeanFinger finger) { if (OnFingerHeldSet != null) OnFingerHeldSet(finger); }
        public static void RaiseFingerHeldUp(LeanFinger finger) { if (OnFingerHeldUp != null) OnFingerHeldUp(finger); }
    }
}
