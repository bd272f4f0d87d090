// Stand-in for the Unity engine, written for this project from what its scripts call: not Unity's code.
// Sound, particles, cameras, sprites and the UI types, with no device behind them: they keep their state for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Component
    {
        // The clips started since the host last looked.
        public static readonly List<string> started = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        bool playing;
        int startFrame;

        public bool isPlaying => playing && (Time.frameCount - startFrame) * 0.02f < clip.length;

        public void Play()
        {
            playing = true;
            startFrame = Time.frameCount;
            started.Add(clip.name);
        }

        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component { }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Button : Component { }

    public class Slider : Component
    {
        public float value;
        public float minValue;
        public float maxValue = 1f;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class GridLayoutGroup { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer { }
}

namespace UnityEngine.UIElements
{
    public class VisualElement { }
}
