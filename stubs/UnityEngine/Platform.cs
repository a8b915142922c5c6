// Stand-in for the Unity engine's platform services (UnityEngine.dll): time, screen, input set by
// the host for a frame, Application (LoadLevel, OpenURL and Quit print a tagged line), Debug,
// Resources (files copied from src/Resources, and assets the host registered), PlayerPrefs (a file
// under persistentDataPath, written on Save) and WWW (file:// and http://, a POST when given bytes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float deltaTime { get { return Engine.Step; } }
        public static float fixedDeltaTime { get { return Engine.Step; } }
        public static float realtimeSinceStartup { get { return (float)Engine.now; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        /// <summary>
        /// The fullscreen flag is ignored; only the reported size changes.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public struct Touch
    {
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp, mouseHeld;
        internal static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// Only button 0, the left button, is tracked; buttons 1 and 2 always read false here,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return touchList; } }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && keysHeld.Add(key)) keysDown.Add(key);
            if (!pressed && keysHeld.Remove(key)) keysUp.Add(key);
        }
        internal static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !mouseHeld) mouseDown = true;
            if (!pressed && mouseHeld) mouseUp = true;
            mouseHeld = pressed;
        }
        internal static void EndFrame() { keysDown.Clear(); keysUp.Clear(); mouseDown = mouseUp = false; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
        /// <summary>
        /// Fixed values: the stub always reports an Android player outside the editor with English
        /// as the system language, whatever machine it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>The level loads at the end of the frame.</summary>
        public static void LoadLevel(int index) { Engine.Print("[level] " + index); Engine.pendingLevel = index; }
        public static void OpenURL(string url) { Engine.Print("[url] " + url); }
        public static void Quit() { Engine.Print("[quit]"); }
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;
        public static void Log(object message) { Engine.Print(message?.ToString()); }
        public static void LogError(object message) { Engine.Print("ERROR: " + message); }
        public static void LogWarning(object message) { Engine.Print("WARNING: " + message); }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.assets.TryGetValue(path, out Object asset)) return asset as T;
            string folder = Path.Combine(Root, Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : FromFile(file) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(FromFile).OfType<T>().ToArray();
        }

        static Object FromFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (file.EndsWith(".png"))
            {
                Texture2D texture = new Texture2D(1, 1) { name = name };
                texture.LoadImage(File.ReadAllBytes(file));
                return texture;
            }
            return new TextAsset { name = name, text = File.ReadAllText(file) };
        }

        /// <summary>
        /// Both do nothing here, while Unity frees the asset's memory; UnloadUnusedAssets also
        /// returns void instead of Unity's AsyncOperation.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return prefs;
            }
        }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs));
        }
    }

    /// <summary>A web request started at construction; a coroutine yielding it resumes when it is done.</summary>
    public class WWW : IDisposable
    {
        static HttpClient client = new HttpClient();
        volatile bool done;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            Engine.Print("[www] " + (postData == null ? "GET " : "POST ") + url + (postData == null ? "" : " " + Encoding.UTF8.GetString(postData)));
            if (url.StartsWith("file://"))
            {
                try { data = File.ReadAllBytes(new Uri(url).LocalPath); }
                catch (Exception e) { failure = e.Message; }
                done = true;
            }
            else Fetch(url, postData);
        }

        async void Fetch(string url, byte[] postData)
        {
            try
            {
                using (HttpResponseMessage response = postData == null ? await client.GetAsync(url) : await client.PostAsync(url, new ByteArrayContent(postData)))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.Message; }
            done = true;
        }

        public bool isDone { get { return done; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public string error { get { return failure; } }
        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(data); }
        /// <summary>
        /// Does nothing, so a request still running keeps going; Unity's Dispose aborts the request
        /// and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
