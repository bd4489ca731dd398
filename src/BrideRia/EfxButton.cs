/*
 * Plays a configured clip through the shared AudioManager whenever the attached Button is clicked,
 * and logs a warning instead when no clip is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
    [RequireComponent(typeof(Button))]
    public class EfxButton : MonoBehaviour
    {
        public AudioClip audioClip;
        private Button button;

        public override void OnStart()
        {
            this.button = GetComponent<Button>();
            // The listener is added in OnStart, so clicks before then play nothing.
            this.button.onClick.AddListener(OnClick);
        }

        void OnClick()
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
