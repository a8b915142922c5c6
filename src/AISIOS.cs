/*
 * Bridges Unity to native iOS code: it renders a camera view into a texture, writes it as a PNG
 * under the persistent data path, and passes that path to native routines that save it to the
 * photo album or attach it to an email. It also reads the screen height from native code.
 */
using UnityEngine;



 using System.Runtime.InteropServices;
 using System.IO;

 

public class AISIOS 
{
    /// <summary>
    /// Holds the last value read by GetHeightFromNative and stays 0 until that method runs.
    /// </summary>
    public static float NativeHeightDPI=0;

    [DllImport("__Internal")]
    private static extern bool saveToPhotoAlbum(string path);
    [DllImport("__Internal")]
    private static extern void sendEmail(string subject, string message, string path);
    [DllImport("__Internal")]
    private static extern float getScreenHeight();

  

     

     /// <summary>
     /// Renders the camera once into a screen-sized render texture and copies the pixels into a new
     /// RGB24 texture. Resetting targetTexture and RenderTexture.active afterwards puts the camera
     /// and later pixel reads back on the screen.
     /// </summary>
     public static Texture2D TakeScreenShot(Camera _camera)
    {
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        _camera.targetTexture = rt;
        _camera.Render();
        _camera.targetTexture = null;
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();
        RenderTexture.active = null;
        Object.Destroy(rt); 
        return screenShot;
    }

     public static void SavePhotoToGallery(Texture2D imgToShare)
     {
         
         byte[] bytes = imgToShare.EncodeToPNG();
        // Both sharing methods write the same file, so each call replaces the previous PNG before
        // the native side reads it.
        string filePath = Application.persistentDataPath + "/screenshot.png";
         File.WriteAllBytes(filePath, bytes);
         saveToPhotoAlbum(filePath);
         
     }

     public static void SendEmail(string subject, string message, Texture2D imgToShare)
     {
         
         byte[] bytes = imgToShare.EncodeToPNG();
        string filePath = Application.persistentDataPath + "/screenshot.png";
         File.WriteAllBytes(filePath, bytes);
         sendEmail(subject, message, filePath);
     }

     public static float GetHeightFromNative()
     {
         NativeHeightDPI = getScreenHeight();
         return getScreenHeight();
     }
}
