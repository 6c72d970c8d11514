// Stand-in of the Unity engine (not the engine itself): Texture, Sprite, Shader, Material and the renderers,
// own code written from the callers. Nothing is drawn; the values are only kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float value; floats.TryGetValue(name, out value); return value; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 value; offsets.TryGetValue(name, out value); return value; }

        internal override Object CloneObject()
        {
            var copy = (Material)base.CloneObject();
            copy.floats = new Dictionary<string, float>(floats);
            copy.offsets = new Dictionary<string, Vector2>(offsets);
            return copy;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownsMaterial;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }

        // The first read gives this renderer its own copy of the shared material, as the engine does.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material(Shader.Find("Standard"));
                    ownsMaterial = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownsMaterial = true;
            }
        }

        internal override Object CloneObject()
        {
            var copy = (Renderer)base.CloneObject();
            copy.ownsMaterial = false;
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }
}
