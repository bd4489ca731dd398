/*
 * Maps a scrollbar value from 0..1 onto the named axis as -1..1, so 0.75 sets 0.5.
 */
namespace UnityStandardAssets.CrossPlatformInput
{
    public class InputAxisScrollbar : UnityEngine.MonoBehaviour
    {
        public string axis;


        private void Update()
        {
        }


        public void HandleInput(float value)
        {
            CrossPlatformInputManager.SetAxis(axis, (value*2f) - 1f);
        }
    }
}
