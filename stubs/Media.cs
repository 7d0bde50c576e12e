// Stand-in for Unity's sound, animation, camera and pictures: components that keep their state
// (sounds print "[sound] name"), and blank named placeholders for art.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Mesh(string name)
        {
            this.name = name;
        }
    }

    public class Texture : Object
    {
        public Texture(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public enum AudioRolloffMode
    {
        Linear
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        private double endTime = -1;

        // True until the clip's length of game time has passed.
        public bool isPlaying
        {
            get { return EngineHost.time < endTime; }
        }

        public void Play()
        {
            if (clip != null)
            {
                Console.WriteLine("[sound] " + clip.name);
                endTime = EngineHost.time + clip.length;
            }
        }

        public void Stop()
        {
            endTime = -1;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored here, unlike Unity, which scales this sound's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                Console.WriteLine("[sound] " + clip.name);
                endTime = Math.Max(endTime, EngineHost.time + clip.length);
            }
        }

        /// <summary>
        /// The position is ignored here, and only the name is printed; Unity plays the clip from a
        /// temporary object placed at that point.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null)
            {
                Console.WriteLine("[sound] " + clip.name);
            }
        }
    }

    public class Animator : Behaviour
    {
        // The last state played, for the host's show.
        public string currentState { get; private set; }

        public void Play(string stateName)
        {
            currentState = stateName;
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        /// <summary>
        /// Unlike Unity, this returns the shared material itself, so changes reach every renderer
        /// sharing it; Unity gives this renderer its own copy on first access. Here a missing
        /// material is only created, under the renderer's name.
        /// </summary>
        public Material material
        {
            get
            {
                if (sharedMaterial == null)
                {
                    sharedMaterial = new Material(name);
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
