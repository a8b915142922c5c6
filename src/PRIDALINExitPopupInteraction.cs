/*
 * Turns the Escape key into an exit request while the home view is active. The more popup is tried
 * first, and the exit popup opens only if that one declines.
 */
using UnityEngine;

using PRIDALIN.Promotion;
public class PRIDALINExitPopupInteraction : MonoBehaviour
{
    public static bool wasCallingExitPopup = false;
    int counter = 0;
    #region gl
    static bool enableInput=false;
    public static void HomeViewStarted()
    {
        enableInput = true;
    }
    public static void HomeViewEnded()
    {
        enableInput = false;
    }
    void Update()
    {
        if (enableInput && Input.GetKeyUp(KeyCode.Escape))
        {
            if (PRIDALINSingleton<PRIDALIN.Promotion.PRIDALINPromotionInteraction>.Instance.enabled == false)
            {
                if (!PRIDALINMorePopUp.Instance.Show())
                {
                    PRIDALINExitPopup.Instance.Show();
                }
                else
                {
                    // Records that the more popup opened in place of the exit popup.
                    wasCallingExitPopup = true;
                }
            }
        }
         
    }
    #endregion
}
