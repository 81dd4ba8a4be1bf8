using System.Linq;
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    /// <summary>
    /// Support class for looping audio sources
    /// </summary>
    public class LoopingAudioSource
    {
        /// <summary>
        /// Audio source used
        /// </summary>
        public AudioSource AudioSource { get; private set; }

        /// <summary>
        /// Target volume
        /// </summary>
        public float TargetVolume { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="script">Script</param>
        /// <param name="clip">Audio clip</param>
        public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
        {
            // Each instance adds a new AudioSource component to the script's GameObject.
            AudioSource = script.gameObject.AddComponent<AudioSource>();
            AudioSource.loop = true;
            AudioSource.clip = clip;
            AudioSource.playOnAwake = false;
            AudioSource.volume = 0.0f;
            AudioSource.Stop();
            TargetVolume = 1.0f;
        }

        /// <summary>
        /// Play - if already playing, just continue, volume will go to the new target
        /// </summary>
        /// <param name="targetVolume">Target volume</param>
        public void Play(float targetVolume)
        {
            if (!AudioSource.isPlaying)
            {
                // A fresh play starts from silence and fades in, rather than resuming at the old
                // volume.
                AudioSource.volume = 0.0f;
                AudioSource.Play();
            }
            TargetVolume = targetVolume;
        }

        /// <summary>
        /// Stop looping audio source
        /// </summary>
        public void Stop()
        {
            // This only lowers the target. Update fades the volume and stops the source once it
            // reaches zero.
            TargetVolume = 0.0f;
        }

        /// <summary>
        /// Call from update loop when you want to update the volume (only needed if AudioSource is not null)
        /// </summary>
        public void Update()
        {
            if (AudioSource.isPlaying)
            {
                // Each frame closes a deltaTime fraction of the gap. For example, volume 1, target
                // 0 and deltaTime 0.02 give 0.98.
                float newVolume = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
                // The fade only closes in on zero, so a fade-out lands there once it is inaudible.
                if (TargetVolume == 0.0f && newVolume < 0.001f)
                {
                    newVolume = 0.0f;
                }
                AudioSource.volume = newVolume;
                if (newVolume == 0.0f)
                {
                    AudioSource.Stop();
                }
            }
        }
    }
}
