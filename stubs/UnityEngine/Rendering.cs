// Plain stand-in for Unity's rendering types: cameras, renderers, materials, textures, sprites,
// particles and line/trail renderers hold their values and nothing is drawn. Camera conversions
// are a plain orthographic mapping (half-height 1 world unit, camera rotation ignored).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A camera; Camera.main is the first enabled active one tagged MainCamera, else the first enabled active one.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Half the view height in world units, for the orthographic conversions.</summary>
        internal float orthographicSize = 1f;

        [field: SerializeField]
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                EngineLoop.cameras.RemoveAll(c => c.isDestroyed);
                foreach (Camera c in EngineLoop.cameras)
                {
                    if (c.isActiveAndEnabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                foreach (Camera c in EngineLoop.cameras)
                {
                    if (c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2f * HalfWidth) + 0.5f, (position.y - c.y) / (2f * orthographicSize) + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * 2f * HalfWidth, c.y + (position.y - 0.5f) * 2f * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        /// <summary>A ray from the screen point on the camera's plane along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }

    /// <summary>Holds the values a material is given (colour, floats, texture offsets).</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        [field: SerializeField]
        public Color color { get; set; } = Color.white;

        /// <summary>True for _Color, _MainTex and any property set on this material.</summary>
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || values.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color value)
        {
            values[propertyName] = value;
            if (propertyName == "_Color")
            {
                color = value;
            }
        }

        public void SetFloat(string propertyName, float value)
        {
            values[propertyName] = value;
        }

        public void SetInt(string propertyName, int value)
        {
            values[propertyName] = value;
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            values[propertyName + "_ST.offset"] = value;
        }

        public void SetTextureScale(string propertyName, Vector2 value)
        {
            values[propertyName + "_ST.scale"] = value;
        }
    }

    /// <summary>An image asset; a blank 1x1 here.</summary>
    public class Texture : Object
    {
        [field: SerializeField]
        public int width { get; internal set; } = 1;
        [field: SerializeField]
        public int height { get; internal set; } = 1;
    }

    /// <summary>A 2D image asset; blank here.</summary>
    public class Texture2D : Texture
    {
    }

    /// <summary>A sprite asset (a texture and a rect); nothing is drawn.</summary>
    public class Sprite : Object
    {
        internal Texture2D texture;
        internal Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    /// <summary>Base of the renderers: enabled, material, sorting order and a bounds at the object's position.</summary>
    public class Renderer : Component
    {
        [SerializeField]
        private bool enabledValue = true;
        [SerializeField]
        private Material materialValue;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        [field: SerializeField]
        public int sortingOrder { get; set; }

        /// <summary>The renderer's material, created blank on first use.</summary>
        public Material material
        {
            get
            {
                if (materialValue == null)
                {
                    materialValue = new Material { name = name };
                }
                return materialValue;
            }
            set { materialValue = value; }
        }

        /// <summary>A box of the object's lossy scale at its position (there is no mesh).</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    /// <summary>Draws a mesh in Unity; here it only holds the Renderer values.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Holds the sprite it would draw.</summary>
    public class SpriteRenderer : Renderer
    {
        [field: SerializeField]
        public Sprite sprite { get; set; }
    }

    /// <summary>Holds the positions it would draw through.</summary>
    public class LineRenderer : Renderer
    {
        private readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    /// <summary>Holds nothing; Clear does nothing.</summary>
    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    /// <summary>Plays nothing; IsAlive is always false.</summary>
    public class ParticleSystem : Component
    {
        [field: SerializeField]
        public int maxParticles { get; set; } = 1000;

        internal bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public bool IsAlive()
        {
            return false;
        }
    }

    /// <summary>Marks a UI graphic that filters raycasts (Unity's uGUI); nothing here calls it.</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
