/*
 * Component holding one float field, IdealScreenWeight, set to 2000.
 */
using UnityEngine;

public class TextMeshPatcherForAllScreens : MonoBehaviour {

    float IdealScreenWeight = 2000;

    void Start()
    {
    }
}
