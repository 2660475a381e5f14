// Stand-in for the engine's render assets and components (UnityEngine.Mesh, MeshFilter, Renderer,
// MeshRenderer, Material, SpriteRenderer, Sprite, TextMesh, Rendering.BlendMode). Nothing is
// drawn: they keep the state the game's scripts set and read. State lives in public fields so
// that Instantiate copies it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        private bool ownMesh;

        /// <summary>The first read gives this filter its own copy of sharedMesh, as the engine does.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownMesh)
                {
                    Mesh copy = new Mesh();
                    if (sharedMesh != null)
                    {
                        copy.name = sharedMesh.name;
                        copy.vertices = (Vector3[])sharedMesh.vertices.Clone();
                        copy.colors = (Color[])sharedMesh.colors.Clone();
                    }
                    sharedMesh = copy;
                    ownMesh = true;
                }
                return sharedMesh;
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private HashSet<string> keywords = new HashSet<string>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
            keywords = new HashSet<string>(source.keywords);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetInt(string name, int value) { floats[name] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        private bool ownMaterial;

        /// <summary>The first read gives this renderer its own copy of sharedMaterial, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = false; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;

        /// <summary>World box of a 1 x 1 sprite at the transform's position, scaled by the world
        /// scale, flat in z.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), 0));
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10
    }
}
