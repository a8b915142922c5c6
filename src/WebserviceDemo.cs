/*
 * Shows the More button once the promotion singleton says it can, rechecking whenever the button
 * textures finish loading.
 */
using UnityEngine;
using PRIDALIN.Promotion;

public class WebserviceDemo : MonoBehaviour
{
    public Renderer moreBtnRenderr;
    public GameObject MoreBtn;

    void Start()
    {
        // Without the promotion singleton, scene 0 is loaded and setup stops.
        if (!PRIDALINPromotion.Instance)
        {
            Application.LoadLevel(0);
            return;
        }
        PRIDALINPromotion.Instance.SetMoreBtnRenderer(moreBtnRenderr);
    }

    void OnEnable()
    {
        MoreBtn.SetActive(false);
        if (PRIDALINPromotion.Instance)
        {
            ShowMoreBtn();
            PRIDALINPromotion.Instance.onLoadedMoreButtonTextures += ShowMoreBtn;
        }
    }



    void OnDisable()
    {
        if (PRIDALINPromotion.Instance)
        {
            // Unsubscribing keeps the event from calling into a disabled object.
            PRIDALINPromotion.Instance.onLoadedMoreButtonTextures -= ShowMoreBtn;
        }
    }


    void ShowMoreBtn()
    {
        if (PRIDALINPromotion.Instance.CanShowMoreBtn())
        {
            MoreBtn.SetActive(true);
        }
    }
}
