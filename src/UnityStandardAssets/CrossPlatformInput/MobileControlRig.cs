/*
 * Activates every child of the rig whenever the rig is enabled, including in edit mode. At Start
 * it also adds an EventSystem with a StandaloneInputModule if the scene has none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    // This script is used to activate the appropriate controls on a control rig.
    [ExecuteInEditMode]
    public class MobileControlRig : UnityEngine.MonoBehaviour
    {
      
        private void OnEnable()
        {
            CheckEnableControlRig();
        }




        private void Start()
        {
            EventSystem eventSystem = FindObjectOfType<EventSystem>();
            // Without an EventSystem, the UI controls under the rig would receive no pointer
            // events.
            if (eventSystem == null)
            {
               

                // add an event system to the scene
                GameObject eventSystemObject = new GameObject("EventSystem");
                eventSystemObject.AddComponent<EventSystem>();
                eventSystemObject.AddComponent<StandaloneInputModule>();

            }
        }


        private void CheckEnableControlRig()
        {
   
            EnableControlRig(true);

        }


        private void EnableControlRig(bool enabled)
        {
            // Only direct children are toggled; deeper objects follow their parent's active state.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
