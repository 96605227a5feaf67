/*
 * Plays sound through the AudioSource that must sit on the same GameObject. Awake fetches that
 * source, so Play and IsPlaying work only after Awake has run.
 */
using UnityEngine;

namespace Bralerix
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundPlayer : MonoBehaviour
    {
        /// <summary>
        /// True from Play until the clip has run its length.
        /// </summary>
        public bool IsPlaying { get { return _audioSource.isPlaying; } }
        public EventType EventType { get { return _eventType; } }

        [SerializeField] private AudioClip[] _audioClips;
        [SerializeField] private EventType _eventType;

        private AudioSource _audioSource;

        public void Play()
        {
            _audioSource.Play();
        }

        private void Awake()
        {
            // RequireComponent guarantees this GetComponent finds a source.
            _audioSource = GetComponent<AudioSource>();
        }
    }

}
