/*
 * Shows an exit popup that slides in from above and slides back out. While visible, it holds
 * promotion input with its own camera; on close, it gives that input back and restores ads and the
 * banner. CanInteract is false during either animation, so Close is ignored until a slide
 * finishes.
 */
using UnityEngine;
using System.Collections;
using PRIDALIN.Ads;
using PRIDALIN.Promotion;


public class PRIDALINExitPopup : MonoBehaviour
{
    public static PRIDALINExitPopup Instance;
    public Transform CommonParent;
    public Camera ThisCamera;
    
    bool CanInteract = true;
    #region gl
    void Start()
    {
        Instance = this;
        PRIDALIN.PRIDALINHandling.MakeChildOfPRIDALIN(transform);
        gameObject.SetActive(false);
		DontDestroyOnLoad(gameObject);
    }

    IEnumerator AnimateToShow()
    {
        CanInteract = false;
        Vector3 Target = new Vector3(0, 0, -1.651632f);
        Vector3 StartPoint = new Vector3(0, 35f, -1.651632f);
        CommonParent.localPosition = StartPoint;
        yield return new WaitForSeconds(0.1f);
        float TimeStarted = Time.time;
        while (Time.time - TimeStarted < 0.5)
        {
            // Each frame moves the panel by a fraction deltaTime*50 of the remaining gap. At 60
            // fps that is about 0.83, so the panel is nearly at rest well before the 0.5 s loop
            // ends.
            CommonParent.localPosition = Vector3.Lerp(CommonParent.localPosition, Target, Time.deltaTime * 50);
            yield return new WaitForEndOfFrame();
        }
        CanInteract = true;
    }
    IEnumerator AnimateToHide()
    {
        CanInteract = false;
        float TimeStarted = Time.realtimeSinceStartup;
        Vector3 StartPoint = new Vector3(0, 0, -1.651632f);
        Vector3 Target = new Vector3(0, 30f, -1.651632f);
        CommonParent.localPosition = StartPoint;
        // The duration is measured in unscaled real time, so the hide loop lasts one second even
        // when Time.timeScale changes; the step size still uses scaled deltaTime.
        while (Time.realtimeSinceStartup - TimeStarted < 1)
        {

            CommonParent.localPosition = Vector3.Lerp(CommonParent.localPosition, Target, Time.deltaTime * 20);
            yield return new WaitForEndOfFrame();
        }
        CanInteract = true;
        PRIDALIN.Promotion.PRIDALINPromotion.Instance.DisablePromotionInteraction();
        PRIDALINAdmanager.Instance.ShowAds(true);
        PRIDALINAdmanager.Instance.ShowBannerAd();
        gameObject.SetActive(false);
    }
    #endregion


    public void Close()
    {
        if (CanInteract)
        {
            StartCoroutine(AnimateToHide());
        }
    }
    public void Show()
    {
        try
        {
            PRIDALINPromotion.Instance.DisablePromotionInteraction();
            if (PRIDALIN.Promotion.PRIDALINPromotion.Instance.IsPromotionalInputDisabled)
            {
                PRIDALIN.Promotion.PRIDALINPromotion.Instance.EnablePromotionalInteraction(ThisCamera);
                gameObject.SetActive(true);
                StartCoroutine(AnimateToShow());
            }
        }
        catch (System.Exception e)
        {
            // Any exception while showing is only logged, so the popup may stay hidden without the
            // caller being told.
            Debug.Log(e.Message + "," + e.StackTrace);
        }

    }
}
