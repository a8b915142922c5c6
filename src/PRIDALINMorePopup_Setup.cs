/*
 * Picks the popup layout at wake-up: screens narrower than tall get 2 columns and the portrait
 * object, all others, square included, get 3 columns and landscape.
 */
using UnityEngine;

public class PRIDALINMorePopup_Setup : MonoBehaviour {

    public GameObject portrait;
    public GameObject landscape;

	// Use this for initialization
	void Awake () {
        if (Screen.width < Screen.height)
        {
            PRIDALIN.Promotion.PRIDALINMorePopUp.Columns = 2;

            portrait.SetActive(true);
            landscape.SetActive(false);
        }
        else
        {
            PRIDALIN.Promotion.PRIDALINMorePopUp.Columns = 3;

            portrait.SetActive(false);
            landscape.SetActive(true);
        }
	}
}
