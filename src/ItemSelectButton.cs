/*
 * Wires a UI button so that a click tells the SacrificeMenu which inventory Slot it stands for.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSelectButton : MonoBehaviour {

    public UnityEngine.UI.Image ItemImage;
    public int Slot;
    public SacrificeMenu SacrificeMenu;

    // Use this for initialization
    void Start() {
        GetComponent<Button>().onClick.AddListener(delegate { SacrificeMenu.OnItemPressed(Slot); });
    }
}
