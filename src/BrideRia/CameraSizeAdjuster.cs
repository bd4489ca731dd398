/*
 * Sets the attached camera's orthographic size on awake so the design width fills the screen
 * width.
 */
using UnityEngine;

namespace BrideRia
{
    public class CameraSizeAdjuster : MonoBehaviour
    {
        public int orgWidth = 750;
        public int orgHeight = 1334;
        public int pixelsPerUnit = 100;
        
        private Camera _camera;
        private float _size;

        public override void OnAwake ()
        {
            base.OnAwake();
            this._camera = this.gameObject.GetComponent<Camera>();
            // Example: half the design width in world units, scaled by screen aspect, gives 0.5 ×
            // 750 × 1334 / 750 / 100 = 6.67 on a 750×1334 screen.
            this._size = 0.5f * orgWidth * Screen.height / Screen.width / pixelsPerUnit;
            this._camera.orthographicSize = this._size;
        }
    }
}
