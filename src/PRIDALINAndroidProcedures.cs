using UnityEngine;
/// <summary>
/// !!! Add the package(com.eltetix.aisplugin.StaticProcedures) to AndroidManifest.xml to make compiled apk work.
/// </summary>
public class PRIDALINAndroidProcedures : MonoBehaviour
{
    #region Global variables
    private static PRIDALINAndroidProcedures _instance = null;

    public static PRIDALINAndroidProcedures Instance
    {
        get
        {
           
                // Lazily creates a persistent GameObject that holds the component, so the first
                // access from any scene sets up the Java handles.
                if (_instance == null)
                {
                    GameObject GO = new GameObject("PRIDALINAndroidProcedures");
					DontDestroyOnLoad(GO);
                    _instance = GO.AddComponent<PRIDALINAndroidProcedures>();
                    PRIDALIN.PRIDALINHandling.MakeChildOfPRIDALIN(GO.transform);
                    _instance.Init();
                }
                return _instance;
            
           
        }
    }


    //these two are for store values
    private AndroidJavaClass pluginClass;
    private AndroidJavaClass unityPlayer;
    /// <summary>
    /// Main Activity
    /// To access functions in the main class
    /// Only for access in local Plugin class
    /// </summary>
    private AndroidJavaObject mainActivity;

    private static bool isInited = false;
    private bool m_setupedCall = false;
    #endregion

    public AndroidJavaObject GetMainActivity()
    {
        return mainActivity;
    }

    public void Init()
    {
        // The flag is static, so even a second component instance would skip Init and leave its
        // own Java handles null.
        if (!isInited)
        {
            isInited = true;
            pluginClass = new AndroidJavaClass("com.eltetix.aisplugin.StaticProcedures");

            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            mainActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// Returns android's Device ID as string
    /// For use changing it to any other string form, please check the java code
    /// </summary>
    public string GetDeviceID()
    {
        // Requires Init to have run; pluginClass is null before it.
        string Ret = pluginClass.CallStatic<string>("GetDeviceId");
        Debug.Log("--------------Returned Device ID: " + Ret);
        return Ret;
    }

	public void SetUpPauseOnCall()
	{
        // Guards against registering the call listener more than once per instance.
        if (m_setupedCall) return;
        m_setupedCall = true;
        CallFunction("SetUpPauseOnCall");
	}

    /// <summary>
    /// Calls a method on android side
    /// </summary>
    void CallFunction(string funcName, params object[] arg)
    {
        // The plugin calls are posted to the Android UI thread through the activity, so they run
        // asynchronously and return nothing to the caller.
        mainActivity.Call("runOnUiThread", new AndroidJavaRunnable(
         () =>
         {
             pluginClass.CallStatic(funcName, arg);
         }
         ));
    }

    public void CallFunction(AndroidJavaObject classObject, string funcName, params object[] arg)
    {
        mainActivity.Call("runOnUiThread", new AndroidJavaRunnable(
 () =>
 {
     // Only static Java methods are invoked here, even though an object is passed in.
     classObject.CallStatic(funcName, arg);
 }
 ));

    }

    public void RefreshMedia(string path)
    {
        CallFunction(pluginClass, "RefreshMedia",path);
    }

   
}
