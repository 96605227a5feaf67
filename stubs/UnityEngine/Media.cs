// Stand-in for Unity: renderers, materials, sprites, particles and audio. Nothing is drawn or
// heard; particles and sounds print a line when they start.
namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new Shader, even for an unknown name, while Unity returns null when no
        /// shader matches.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader.name; }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores texture, rect and pivot in this stub; Unity builds the sprite from them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying) StandIn.Print("particles " + name + ": play");
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        private float _time;

        public void Play()
        {
            _time = 0f;
            isPlaying = clip != null;
            if (clip != null) StandIn.Print("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            StandIn.Print("sound: " + clip.name);
        }

        internal void Advance(float deltaTime)
        {
            if (isPlaying) isPlaying = (_time += deltaTime) < clip.length;
        }
    }
}
