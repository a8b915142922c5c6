/*
 * Scales the credits background and a back button from a 1280x720 layout to the current screen
 * size. The button is centred horizontally near the bottom of the screen, and clicking it returns
 * to the intro through UFE.StartIntro.
 */
using UnityEngine;

public class CreditsScript : MonoBehaviour
{
    public GUIStyle backButtonStyle;
    private Rect backButtonRect;

    private void Start(){
        Rect bgrect = GetComponent<GUITexture>().pixelInset;
        bgrect.width *= (Screen.width / 1280f);
        bgrect.height *= (Screen.height / 720f);
        GetComponent<GUITexture>().pixelInset = bgrect;

        backButtonRect = new Rect(0,0,backButtonStyle.normal.background.width,backButtonStyle.normal.background.height);
        backButtonRect = SetResolution(backButtonRect);
    }

    private void OnGUI(){
        if (GUI.Button(backButtonRect,string.Empty,backButtonStyle)){
            UFE.StartIntro(2);
        }
    }

    private Rect SetResolution(Rect rect) {
        rect.width*=Screen.width/1280f;
        rect.height*=Screen.height/720f;
        // Example at 1920x1080: a 200-wide button becomes 300 wide, so x = 960 - 150 = 810 and y =
        // 1080 - 150 = 930.
        rect.x=Screen.width/2f-rect.width/2;
        rect.y=Screen.height-(100*(Screen.height/720f));
        return rect;
    }
}
