// Stand-in for the Unity engine's rendering, physics and audio (UnityEngine.dll). Rendering is not
// rebuilt: materials, renderers and cameras hold values; Texture2D decodes and encodes PNG through
// StbImageSharp and StbImageWriteSharp; a TextMesh's renderer bounds measure its text; Physics.Raycast
// hits box colliders; sounds print one "[audio]" line.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, while Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader.name; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) { return properties.TryGetValue(name, out object v) ? (Texture)v : null; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
        /// <summary>
        /// Format and mipmap are ignored here and the buffer always holds four bytes per pixel,
        /// while Unity lays pixels out by format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Decodes PNG or JPG bytes; on bad data it returns false and keeps its size.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = image.Data;
                return true;
            }
            catch (Exception) { return false; }
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        /// <summary>Nothing is rendered, so the pixels read are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { pixels = new byte[width * height * 4]; }
        /// <summary>
        /// Empty in this stub; in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        /// <summary>
        /// Any camera found is returned here, without the MainCamera tag check Unity makes.
        /// </summary>
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public void Render() { }

        /// <summary>Orthographic: the camera's height spans 2 x orthographicSize world units.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = Screen.height / (2 * orthographicSize);
            return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
        }

        /// <summary>
        /// The ray always points along +z and ignores the camera's rotation, unlike Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 c = transform.position;
            float k = 2 * orthographicSize / Screen.height;
            return new Ray(new Vector3(c.x + (s.x - Screen.width / 2f) * k, c.y + (s.y - Screen.height / 2f) * k, c.z), Vector3.forward);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;

        /// <summary>The object's box; a TextMesh measures its longest line, 0.1 units a character.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                TextMesh text = GetComponent<TextMesh>();
                if (text != null)
                {
                    string[] lines = (text.text ?? "").Split('\n');
                    int longest = 0;
                    foreach (string line in lines) longest = Math.Max(longest, line.Length);
                    scale = new Vector3(longest * 0.1f * scale.x, lines.Length * 0.1f * scale.y, 0);
                }
                return new Bounds { size = scale };
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public TextAnchor anchor;
        public TextAlignment alignment;
        public Vector2 pixelOffset;
        public Color color = Color.white;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component { }
    public class ParticleSystem : Component { }
    public class ScriptableObject : Object { }
    public class AnimationClip : Object { }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active collider whose box (position, lossy scale) the ray passes.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Collider c = go.GetComponent<Collider>();
                if (c == null || !c.enabled || !go.activeInHierarchy) continue;
                Vector3 p = go.transform.position, s = go.transform.lossyScale;
                float distance = (p.z - ray.origin.z) * Math.Sign(ray.direction.z);
                if (Math.Abs(ray.origin.x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(ray.origin.y - p.y) <= Math.Abs(s.y) / 2
                    && distance >= 0 && distance <= maxDistance && distance < best)
                {
                    best = distance;
                    hitInfo.transform = go.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// volumeScale is ignored and no sound plays; only the clip name is printed.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { Engine.Print("[audio] " + clip?.name); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Engine.Print("[audio] " + clip?.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}
