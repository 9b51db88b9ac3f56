/*
 * Builds a panel of item buttons from the player's inventory and gives the chosen item to a
 * pressure plate. While enabled it listens for inventory changes and rebuilds the whole panel each
 * time. Each button stores its slot and a reference back here, and pressing it calls
 * OnItemPressed. That method gives the slot's item to the plate, calls EquipItem(0, index) and
 * hides the menu.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SacrificeMenu : MonoBehaviour
{
    public PressurePlate PressurePlate;
    public GameObject ItemSelectPrefab;
    private RectTransform panelTransform;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a hidden menu never rebuilds. Awake
    /// has already set panelTransform before this first redraw.
    /// </summary>
    public void OnEnable()
    {
        Player.Instance.Inventory.OnSetItem += OnInventoryItemChanged;
        redraw();
    }

    public void OnDisable()
    {
        Player.Instance.Inventory.OnSetItem -= OnInventoryItemChanged;
    }

    public void Awake()
    {
        panelTransform = GetComponent<RectTransform>();
    }

    public void OnInventoryItemChanged(int slot, int itemId)
    {
        redraw();
    }

    private void redraw()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        var inventory = Player.Instance.Inventory;
        var numItemSelectButtons = 0;
        for (var i = 0; i < inventory.Size; i++)
        {
            var item = inventory.GetItem(i);
            // Item id 0 gets no button, and the next button takes its place with no gap.
            if (item == 0)
            {
                continue;
            }

            var itemSelect = Instantiate(ItemSelectPrefab);
            var rectTransform = itemSelect.GetComponent<RectTransform>();

            rectTransform.SetParent(transform, false);

            // Buttons stack downward 110 units apart, starting at 10,-10.
            rectTransform.anchoredPosition = new Vector2(10, -10 - 110 * numItemSelectButtons);
            var itemSelectButton = itemSelect.GetComponent<ItemSelectButton>();
            itemSelectButton.ItemImage.sprite = ItemManager.Instance.GetSprite(inventory.GetItem(i));
            itemSelectButton.Slot = i;
            itemSelectButton.SacrificeMenu = this;

            numItemSelectButtons++;
        }

        // The height is 20, plus 100 per button, plus 10 per gap. Three buttons give
        // 20+300+20=340, and none give 20.
        panelTransform.sizeDelta = new Vector2(300, 20 + numItemSelectButtons * 100 + Mathf.Clamp(numItemSelectButtons - 1, 0, int.MaxValue) * 10);
    }

    public void OnItemPressed(int index)
    {
        Debug.Log("OnItemPressed " + index);
        PressurePlate.SetItem(Player.Instance.Inventory.GetItem(index));
        Player.Instance.EquipItem(0, index);
        gameObject.SetActive(false);
    }
}
