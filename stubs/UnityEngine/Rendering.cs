// Engine stand-in (not Unity): rendering, animation, audio and UI components. Nothing is drawn
// or heard; they hold the state the scripts set, and animation clips fire their events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width;
        public int height;
        byte[] png;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from the PNG header and keeps the bytes.
        public bool LoadImage(byte[] data)
        {
            // Only a PNG header is accepted and no pixels are decoded, while Unity's LoadImage
            // also reads JPG data.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            png = data;
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Returns the loaded bytes as they came, or null for a texture that was never loaded,
            // where Unity encodes the pixels.
            return png;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture?.name };
        }
    }

    public class Material : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class Animator : Behaviour
    {
        public string playing;

        public void Play(string stateName)
        {
            playing = stateName;
        }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length;

        public void AddEvent(AnimationEvent e)
        {
            events.Add(e);
            length = Math.Max(length, e.time);
        }
    }

    // Play records what plays; a clip's events call SendMessage on the object at their time.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public string playing;
        AnimationClip current;
        float elapsed;
        int fired;

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            playing = animation;
            current = clip != null && clip.name == animation ? clip : null;
            elapsed = 0f;
            fired = 0;
            // Returns true even when no clip has that name, where Unity returns false for an
            // animation it cannot play.
            return true;
        }

        void OnEnable()
        {
            if (playAutomatically) Play();
        }

        void OnDisable()
        {
            current = null;
        }

        void Update()
        {
            if (current == null) return;
            elapsed += Time.deltaTime;
            while (current != null && fired < current.events.Count && current.events[fired].time <= elapsed)
            {
                SendMessage(current.events[fired++].functionName);
            }
            if (current != null && elapsed >= current.length) current = null;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;
        public AudioClip lastOneShot;

        public void Play()
        {
            // isPlaying is never cleared here, while Unity's turns false when the clip ends.
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            lastOneShot = oneShot;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}

// Namespaces the scripts name in a using directive and take nothing from.
namespace UnityEngine.EventSystems
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.Events
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.SceneManagement
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Namespace
    {
    }
}
