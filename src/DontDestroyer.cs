/*
 * Keeps the assigned promotion object alive across scene loads from Awake onward.
 */
using UnityEngine;

public class DontDestroyer : MonoBehaviour
{

    public GameObject PRIDALIN_Promotion_X2;
    void Awake()
    {
        DontDestroyOnLoad(PRIDALIN_Promotion_X2);
    }

}
