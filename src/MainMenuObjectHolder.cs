/*
 * Holds the Inspector-assigned CrossPromoPanel object reference.
 */
using UnityEngine;

public class MainMenuObjectHolder : MonoBehaviour {

    public GameObject CrossPromoPanel;
}
