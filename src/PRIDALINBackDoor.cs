/*
 * Opens a hidden on-screen panel when three fingers swipe down for over 0.7 seconds. Once the
 * right password is typed, the panel shows the ad IDs text from PRIDALINAdmanager.
 */
using UnityEngine;

public class PRIDALINBackDoor : MonoBehaviour
{

    private Vector2 m_lastPosition;
    bool is_backDoorActivated = false;
    private float timeStarted = -1;
    string corrrect_password = "<debug-panel-password>";
    string m_pass = "asasasasasa";



    void Update()
    {
        if (is_backDoorActivated == true)
            return;

        if (Input.touchCount == 3)
        {
            foreach (Touch touch in Input.touches)
            { 
                // Any touch not moving down resets the timer to -1, the not-started marker; the
                // first downward touch afterwards starts it again.
                if (touch.deltaPosition.y < 0)
                {
                    if (timeStarted == -1)
                    {
                        timeStarted = Time.time;
                    }
                    else if (Time.time - timeStarted > 0.7f)
                    {
                        ActivateBackDoor();
                        return;
                    }
                }
                else
                {
                    timeStarted = -1;

                }

            }
        }
    }
    void ActivateBackDoor()
    {
        is_backDoorActivated = true;
        // Kept across scene loads once opened; Update stops checking from then on.
        DontDestroyOnLoad (gameObject);
    }
   void OnGUI()
    {
        if (is_backDoorActivated == false)
            return;

        if (m_pass != corrrect_password)
        {
            // Masks typed characters with '1'; the field stays until its text equals
            // corrrect_password.
            m_pass = GUILayout.PasswordField(m_pass, '1',GUILayout.Height(100));
           
        }
        else
        {
         
            GUILayout.TextArea( PRIDALIN.Ads.PRIDALINAdmanager.Instance.AdmobIDsToString() , GUILayout.Height(300));

        }

    }
}
