/*
 * Hides the Arabic language button and moves the Russian button to the midpoint of the two
 * buttons' local positions.
 */
using UnityEngine;

public class PatchUnsupportedLanguages : MonoBehaviour 
{
    public GameObject arabicBtn;
    public GameObject russianBtn;

	void Start () 
    {
	    
	}
	
	public void Patch () 
    {
	    arabicBtn.SetActive(false);
        russianBtn.transform.localPosition = (
             russianBtn.transform.localPosition
            +arabicBtn.transform.localPosition
            )*0.5f;
	}
}
