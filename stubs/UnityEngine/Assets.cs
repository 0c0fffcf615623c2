// Stand-in for the Unity engine's rendering, camera and audio components and their assets
// (Renderer, LineRenderer, Material, Texture, Camera, AudioSource, AudioClip). Nothing is drawn
// or heard: they keep the state the game's scripts set and read, which the player reports.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color = new Color(1, 1, 1);

        public void SetTexture(string propertyName, Texture texture)
        {
            textures[propertyName] = texture;
        }

        /// <summary>The copy a renderer makes of a shared material, named as Unity names it.</summary>
        internal Material Instance()
        {
            Material copy = new Material { name = name + " (Instance)", color = color };
            foreach (KeyValuePair<string, Texture> texture in textures)
                copy.textures[texture.Key] = texture.Value;
            return copy;
        }
    }

    public class Renderer : Component
    {
        readonly HashSet<Material> own = new HashSet<Material>();

        public bool enabled = true;

        public Material[] sharedMaterials = new Material[0];

        /// <summary>Reading gives this renderer's own copy of the first material, made on first use.</summary>
        public Material material
        {
            get => materials[0];
            set
            {
                Material[] slots = sharedMaterials.Length == 0 ? new Material[1] : (Material[])sharedMaterials.Clone();
                slots[0] = value;
                sharedMaterials = slots;
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] slots = (Material[])sharedMaterials.Clone();
                for (int i = 0; i < slots.Length; i++)
                    if (!own.Contains(slots[i]))
                        own.Add(slots[i] = slots[i].Instance());
                sharedMaterials = slots;
                return (Material[])slots.Clone();
            }
        }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length)
                Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera on the object tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays a clip on the game clock: it is playing until the clip's length, less the start time, has passed.</summary>
    public class AudioSource : Behaviour
    {
        double endsAt;

        public AudioClip clip;

        public float volume = 1;

        public float time;

        public bool playOnAwake = true;

        public void Play()
        {
            endsAt = Engine.time + clip.length - time;
        }

        public bool isPlaying => clip != null && Engine.time < endsAt;
    }
}
