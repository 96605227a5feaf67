using UnityEngine;

namespace Bralerix
{
    /// <summary>
    /// Plays named one-shot clips on its AudioSource.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SimpleSounds : MonoBehaviour
    {
        public static SimpleSounds Instance { get; private set; }

        [SerializeField] private AudioClip[] _clips;

        private AudioSource _audioSource;

        public void Play(string name, float volume)
        {
            foreach (var clip in _clips)
            {
                if (clip.name == name)
                {
                    _audioSource.PlayOneShot(clip, volume);
                    return;
                }
            }

            Debug.LogWarning("No sound named " + name);
        }

        protected void Awake()
        {
            Instance = this;
            _audioSource = GetComponent<AudioSource>();
        }
    }
}
