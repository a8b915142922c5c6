// Stand-in for the Android device behind Unity's Java bridge (AndroidJavaObject, AndroidJavaClass):
// the Java side. UnityPlayer's current activity runs runOnUiThread runnables; the studio's Java plugin
// classes that the game names by string answer the calls it makes, and every call prints one
// "[android] Class.method(args)" line.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        internal string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { AndroidDevice.Call(className, methodName, args); }
        public void CallStatic(string methodName, params object[] args) { AndroidDevice.Call(className, methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return (ReturnType)AndroidDevice.Call(className, methodName, args); }
        public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)AndroidDevice.Get(className, fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    static class AndroidDevice
    {
        internal static object Get(string className, string fieldName)
        {
            return className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity") : null;
        }

        internal static object Call(string className, string method, object[] args)
        {
            if (method == "runOnUiThread") { ((AndroidJavaRunnable)args[0])(); return null; }
            Engine.Print("[android] " + className.Substring(className.LastIndexOf('.') + 1) + "." + method + "(" + string.Join(", ", args) + ")");
            switch (method)
            {
                case "GetDeviceId":
                    byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                    return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
                case "GetAdmobIDs":
                    // Google's published test ad units, as a debug build of the plugin carries them.
                    return "ca-app-pub-3940256099942544/6300978111\nca-app-pub-3940256099942544/1033173712";
                case "ShowInterstitial":
                    // The plugin reports back to the listener object it was given, as UnitySendMessage does.
                    GameObject listener = GameObject.Find((string)args[0]);
                    if (listener != null)
                    {
                        listener.SendMessage("OnInterstitialAdWillShow", SendMessageOptions.DontRequireReceiver);
                        listener.SendMessage("OnInterstitialAdClosed", SendMessageOptions.DontRequireReceiver);
                    }
                    return null;
            }
            return null;
        }
    }
}
