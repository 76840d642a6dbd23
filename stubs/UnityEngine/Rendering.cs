// Stand-in for the Unity engine: rendering objects (textures, sprites, materials, renderers, cameras) without pixels.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Writes a one-campaign JSON file named after adId into Game.DataPath and returns its
        /// path. The cover always points at bg_01.png; the icon does too unless icon is given, so a
        /// test can pass a missing file to make the icon load fail.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        internal static Texture2D Placeholder(string name, byte[] data)
        {
            var texture = new Texture2D(1, 1) { name = name };
            texture.LoadImage(data);
            return texture;
        }

        /// <summary>
        /// Reads only the width and height from a PNG header and decodes no pixels. JPEG data
        /// therefore fails here, unlike Unity, which loads both PNG and JPEG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[12] != 'I' || data[15] != 'R')
            {
                width = height = 8;
                return false;
            }
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            return true;
        }

        private static int ReadInt(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// Ignores pivot, unlike Unity, which stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }

        internal static Sprite Placeholder(string name, byte[] data)
        {
            var texture = Texture2D.Placeholder(name, data);
            return new Sprite { name = name, texture = texture, rect = new Rect(0, 0, texture.width, texture.height) };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        private Material()
        {
        }

        internal static Material Placeholder(string name)
        {
            return new Material { name = name };
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized]
        private Material instance;

        public Material material
        {
            get
            {
                if (sharedMaterial != null && !ReferenceEquals(sharedMaterial, instance))
                {
                    instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instance = null;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Empty body, unlike Unity, which removes every point of the trail.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> enabledCameras = new List<Camera>();

        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Color backgroundColor = Color.black;
        public DepthTextureMode depthTextureMode;

        public static Camera main
        {
            get
            {
                enabledCameras.RemoveAll(c => c == null);
                return enabledCameras.Find(c => c.gameObject.tag == "MainCamera");
            }
        }

        internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            if (!enabledCameras.Contains(this))
            {
                enabledCameras.Add(this);
            }
        }

        internal override void EngineOnDisable()
        {
            base.EngineOnDisable();
            enabledCameras.Remove(this);
        }

        /// <summary>
        /// Always maps as an orthographic camera using orthographicSize, unlike Unity, which also
        /// supports perspective projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width / 2f + local.x * pixelsPerUnit, Screen.height / 2f + local.y * pixelsPerUnit, local.z);
        }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal;
            distance = -Vector3.Dot(inNormal, inPoint);
        }

        public float GetDistanceToPoint(Vector3 point)
        {
            return Vector3.Dot(normal, point) + distance;
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var t = camera.transform;
            var pos = t.position;
            var right = t.rotation * Vector3.right;
            var up = t.rotation * Vector3.up;
            var forward = t.rotation * Vector3.forward;
            float halfHeight = camera.orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new[]
            {
                new Plane(right, pos - right * halfWidth),
                new Plane(right * -1f, pos + right * halfWidth),
                new Plane(up, pos - up * halfHeight),
                new Plane(up * -1f, pos + up * halfHeight),
                new Plane(forward, pos + forward * camera.nearClipPlane),
                new Plane(forward * -1f, pos + forward * camera.farClipPlane)
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            var min = bounds.min;
            var max = bounds.max;
            foreach (var plane in planes)
            {
                var n = plane.normal;
                var corner = new Vector3(n.x >= 0 ? max.x : min.x, n.y >= 0 ? max.y : min.y, n.z >= 0 ? max.z : min.z);
                if (plane.GetDistanceToPoint(corner) < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Empty body, unlike Unity, which renders source into dest through mat.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Accepts only #RRGGBB and #RRGGBBAA, unlike Unity, which also takes #RGB, #RGBA and named
        /// colors such as red.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            if (htmlString == null || !htmlString.StartsWith("#") || (htmlString.Length != 7 && htmlString.Length != 9))
            {
                return false;
            }
            uint value;
            if (!uint.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            if (htmlString.Length == 7)
            {
                value = (value << 8) | 0xFF;
            }
            color = new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }
}
