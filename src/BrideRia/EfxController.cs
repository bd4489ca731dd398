/*
 * Drives an AudioSource effect that follows the global effect setting. On awake it takes its
 * enabled state from that setting, and it can play after a delay. While the component is enabled,
 * the sound is stopped whenever effects are turned off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
    [RequireComponent(typeof(AudioSource))]
    public class EfxController : MonoBehaviour
    {
        private AudioSource audioSource;
        public bool autoPlay;
        [Range(0, 15)]
        public float interval;

        public override void OnAwake()
        {
            this.audioSource = this.GetComponent<AudioSource>();

            if (Game.audioManager != null)
            {
                this.audioSource.enabled = Game.audioManager.efxEnabled;
            }
            
            // A delayed Play replaces play-on-awake; for example an interval of 2 starts the sound
            // two seconds later, and only if effects are on at that moment.
            if (this.autoPlay || this.audioSource.playOnAwake)
            {
                this.audioSource.playOnAwake = false;
                Invoke("Play", this.interval);
            }
        }

        void OnEnable()
        {
            // Subscribed only while enabled, so a disabled object ignores setting changes.
            if(Game.audioManager != null)
                Game.audioManager.OnEfxEnabledChanged += this.OnEfxEnabledChanged;
        }
        
        void OnDisable()
        {
            if(Game.audioManager != null)
                Game.audioManager.OnEfxEnabledChanged -= this.OnEfxEnabledChanged;
        }

        public void Play()
        {
            if(Game.audioManager.efxEnabled)
                this.audioSource.Play();
        }
        
        public void Stop()
        {
            if(this.audioSource.isPlaying)
                this.audioSource.Stop();
        }

        private void OnEfxEnabledChanged()
        {
            // Turning effects back on does not restart the sound.
            if (this.audioSource.isPlaying && !Game.audioManager.efxEnabled)
                this.audioSource.Stop();
        }
    }
}
