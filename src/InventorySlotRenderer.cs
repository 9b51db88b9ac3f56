/*
 * Draws one inventory slot: SetIndex labels it 1-based and places it in a row, and SetItem shows
 * an item's sprite by spawning the item through ItemManager, copying its sprite and destroying the
 * spawned object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlotRenderer : MonoBehaviour
{
    public Image itemPreviewImage;
    public Text IndexText;
    private int index;
    private int itemId;

    private RectTransform rectTransform;
    public RectTransform RectTransform
    {
        get {
            if(rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
            return rectTransform;
        }
    }

    public void SetIndex(int index)
    {
        this.index = index;
        IndexText.text = string.Empty + (index + 1);
        // Slots sit 100 units apart, so index 2 lands at x = 210.
        RectTransform.localPosition = new Vector3(10 + index * 100, -10, 0);
        RectTransform.localScale = Vector3.one;
    }
    
    public void SetItem(int newItemId)
    {
        Debug.Log("InventoryRenderer SetItem " + newItemId);
        if(itemId == 0)
        {
            itemPreviewImage.sprite = null;
            itemPreviewImage.color = new Color(0,0,0,0);
        }
        // Id 0 spawns nothing; any other id copies the spawned item's sprite and shows it at full
        // opacity.
        if(newItemId != 0)
        {
            Item i = ItemManager.Instance.SpawnWeapon(newItemId);
            itemPreviewImage.sprite = i.gameObject.GetComponent<SpriteRenderer>().sprite;
            itemPreviewImage.color = new Color(1,1,1,1);
            Destroy(i.gameObject);
        }
    }
}
