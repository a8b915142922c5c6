/*
 * Shows the processing HUD with a loading message when the scene starts, then switches it to the
 * success state on every left mouse click.
 */
using UnityEngine;

public class Demo_HUD : MonoBehaviour {

    void Start()
    {
        PRIDALIN.AISHUD.Instance.ShowProcessingHud("Loading...");
    }

    void hideSucess()
    {
        PRIDALIN.AISHUD.Instance.HideProcessingWithSuccess("Success..!!");
    }
    void hideFail()
    {
        PRIDALIN.AISHUD.Instance.HideProcessingWithError("Failed..!!");
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            hideSucess();

        }
    }
}
