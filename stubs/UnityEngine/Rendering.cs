// Stand-in for Unity's rendering and UI, not Unity itself: nothing is drawn, the objects keep what
// the game's scripts set on them. Only the members that the scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// This stub gives a new shader for any name, where Unity gives null for a name it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) => this.shader = shader;

        public Shader shader;

        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
        public Vector2 GetTextureScale(string name) => scales.GetValueOrDefault(name, new Vector2(1, 1));
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        Material shared;

        public Material material
        {
            // This stub hands out the set material itself, with no copy, unlike Unity, which
            // copies the material for this renderer.
            get => shared ??= new Material(null);
            set => shared = value;
        }

        public Material sharedMaterial => shared;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor, endColor;
        public float startWidth, endWidth;
        public readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }
}
