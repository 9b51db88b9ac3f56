/// <summary>
/// Fixed array of item ids, one per slot; SetItem stores an id and raises OnSetItem so a renderer
/// can redraw that slot.
/// </summary>
public class Inventory
{
    private int[] items;
    public int Size => items.Length;

    public delegate void InventorySetItem(int slot, int itemId);
    public event InventorySetItem OnSetItem;

    public Inventory(int numSlots)
    {
        items = new int[numSlots];
    }

    public void SetItem(int slot, int itemId)
    {
        items[slot] = itemId;
        if(OnSetItem != null)
        {
            OnSetItem(slot, itemId);
        }
    }

    public int GetItem(int slot)
    {
        return items[slot];
    }

    public int[] GetItems()
    {
        // Returns the live array, so writes to it bypass OnSetItem.
        return items;
    }
}
