/*
 * Plays the configured clip through AudioManager whenever the attached Toggle changes value, on or
 * off, as long as effects are enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
    [RequireComponent(typeof(Toggle))]
    public class EfxToggle : MonoBehaviour
    {
        public AudioClip audioClip;
        private Toggle _toggle;

        public override void OnStart()
        {
            this._toggle = GetComponent<Toggle>();
            // Fires in both directions, and also when isOn is set from code.
            this._toggle.onValueChanged.AddListener(OnChanged);
        }

        void OnChanged(bool isToggle)
        {
            if(audioClip == null)
            {
                Debug.LogWarning("Should Set EfxButton AudioClip First!");
                return;
            }
            
            if (Game.audioManager.efxEnabled)
                Game.audioManager.PlayEfx(audioClip);
        }
    }
}
