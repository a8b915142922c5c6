/*
 * Declares an empty subclass of MonoBehaviourGUI with no members of its own.
 */
using Prime31;


public class StoreKitGUIManager : MonoBehaviourGUI
{
}
