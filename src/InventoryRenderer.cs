/*
 * Builds one slot display per inventory slot under this panel, sizes the panel to fit them, and
 * redraws a slot when the inventory reports an item change. The panel stops listening while
 * disabled and listens again when enabled. Start must run before SetInventory, because
 * SetInventory resizes the cached RectTransform.
 */
using UnityEngine;

public class InventoryRenderer : MonoBehaviour {

    public GameObject InventorySlotRendererPrefab;
    private InventorySlotRenderer[] inventorySlotRenderers;
    private RectTransform rectTransform;
    private Inventory inventory;

    public void Start() {
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnDisable()
    {
        if (inventory != null) {
            inventory.OnSetItem -= OnInventoryItemSet;
        }
    }

    public void OnEnable()
    {
        if (inventory != null) {
            inventory.OnSetItem += OnInventoryItemSet;
        }
    }
    public void SetInventory(Inventory inventory)
    {
        this.inventory = inventory;
        inventorySlotRenderers = new InventorySlotRenderer[inventory.Size];
        // Each slot takes 100 units of width, so a 4-slot inventory gives a 400 by 100 panel.
        rectTransform.sizeDelta = new Vector3(inventory.Size * 100, 100);
        for (int i = 0; i < inventory.Size; i++) {
            GameObject obj = Instantiate(InventorySlotRendererPrefab);
            InventorySlotRenderer sr = obj.GetComponent<InventorySlotRenderer>();
            inventorySlotRenderers[i] = sr;
            // Passing false keeps the prefab's local layout instead of its world position.
            sr.gameObject.transform.SetParent(transform, false);
            inventorySlotRenderers[i].SetIndex(i);
        }

        // OnEnable only subscribes once an inventory exists, so the first subscription happens
        // here.
        inventory.OnSetItem += OnInventoryItemSet;
    }

    private void OnInventoryItemSet(int slot, int itemId)
    {
        Debug.Log("OnInventoryItemSet " + slot + " " + itemId);
        // The slot must be from 0 to Size-1 of the inventory given to SetInventory.
        inventorySlotRenderers[slot].SetItem(itemId);
    }

}
