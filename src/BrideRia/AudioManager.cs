/*
 * Keeps the music and sound-effect on/off settings, saved in ObscuredPrefs and defaulting to on,
 * and gates two AudioSources by them. OnStart loads both flags and raises both change events. The
 * setters update their flag, raise its event, stop or start the matching source and save the new
 * value. Components such as EfxController subscribe to the events to follow changes.
 */
using System;
using UnityEngine;

namespace BrideRia
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Preference keys for the two flags; changing them drops previously saved settings.
        /// </summary>
        private static string KeyMusicEnabled = "CPKeyMusicEnabled";
        private static string KeyEfxEnabled = "CPKeyEfxEnabled";
        
        public event Action OnMusicEnabledChanged;
        public event Action OnEfxEnabledChanged;
        
        public AudioSource musicSource;
        public AudioSource efxSource;

        public bool musicEnabled;
        public bool efxEnabled;

        public override void OnStart ()
        {
            this.InitAudioStatus();
        }

        private void InitAudioStatus()
        {
            this.musicEnabled = ObscuredPrefs.GetBool(KeyMusicEnabled, true);
            this.efxEnabled = ObscuredPrefs.GetBool(KeyEfxEnabled, true);

            // Listeners that subscribed before OnStart are told the loaded values.
            if(OnEfxEnabledChanged != null)
                this.OnEfxEnabledChanged();
            
            if(OnMusicEnabledChanged != null)
                this.OnMusicEnabledChanged();
        }

        /// <summary>
        /// Replaces the clip on the single effect source, so a new effect cuts off one that is
        /// still playing.
        /// </summary>
        public void PlayEfx(AudioClip audioClip)
        {
            if(!this.efxEnabled)
                return;
            
            efxSource.clip = audioClip;
            efxSource.Play ();
        }

        public void PlayMusic()
        {
            // Returns early while music is playing, so repeated calls don't restart the track.
            if(musicSource.isPlaying)
                return;

            if(!this.musicEnabled)
                return;
            
            musicSource.Play ();
        }

        public void StopMusic()
        {
            musicSource.Stop();
        }
        
        public void PauseMusic()
        {
            if(musicSource.isPlaying)
                musicSource.Pause();
        }
        
        /// <summary>
        /// Resumes only when music is enabled; otherwise paused music stays paused.
        /// </summary>
        public void UnPauseMusic()
        {
            if(!this.musicEnabled)
                return;
            
            musicSource.UnPause();
        }
        
        ///--------- Public Interfaces
        
        public void SetEfxEnabled(bool enabled)
        {
            this.efxEnabled = enabled;
            
            if(OnEfxEnabledChanged != null)
                this.OnEfxEnabledChanged();

            // Disabling stops an effect that is already playing; enabling plays nothing until the
            // next PlayEfx.
            if (!this.efxEnabled && efxSource.isPlaying)
                efxSource.Stop();
            
            ObscuredPrefs.SetBool(KeyEfxEnabled, this.efxEnabled);
        }

        public void SetMusicEnabled(bool enabled)
        {
            this.musicEnabled = enabled;
            
            if(OnMusicEnabledChanged != null)
                this.OnMusicEnabledChanged();

            if (this.musicEnabled)
            {
                this.PlayMusic();
            }
            else
            {
                this.StopMusic();
            }
                
            ObscuredPrefs.SetBool(KeyMusicEnabled, this.musicEnabled);
        }
    }
}
