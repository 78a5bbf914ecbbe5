// Stand-in for the Unity engine: colours, vectors, textures, sprites, audio (no sound device here:
// a source keeps whether it plays and what it played) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The generated == compares the four floats exactly, whereas Unity's Color treats nearly equal
    /// colours as equal.
    /// </summary>
    public readonly record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
    }

    public readonly record struct Vector2(float x, float y);

    public readonly record struct Rect(float x, float y, float width, float height);

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public Sprite(string name) { this.name = name; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite(texture.name) { texture = texture, rect = rect, pivot = pivot };
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Pause() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}
