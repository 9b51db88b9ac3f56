/*
 * A plate counts as pressed while the player stands within one unit of it, or for good once an
 * item is placed on it through SetItem. Every change goes through press, which raises
 * OnPressedChanged for listeners. Interacting reports that the plate is occupied or that there is
 * nothing to sacrifice, or else opens the sacrifice menu.
 */
using System.Linq;
using UnityEngine;

public class PressurePlate : InteractableObject {

    public delegate void PressurePlatePressed(bool val);
    public event PressurePlatePressed OnPressedChanged;

    bool pressed = false;
    public bool Pressed { get { return pressed; } }

    int itemId = 0;

    Vector3 initialScale;
    GameObject preview;

    public void SetItem(int itemId) {
        if(preview != null) Destroy(preview);
        if(itemId != 0) {
            // Once itemId is non-zero, FixedUpdate no longer releases the plate, so a placed item
            // keeps it pressed after the player leaves.
            press(true, Player.Instance);
            this.itemId = itemId;
            Item item = ItemManager.Instance.SpawnWeapon(itemId);
            preview = item.gameObject;
            preview.transform.position = transform.position;
            initialScale = preview.transform.localScale;
            Destroy(item);
        }
    }

    void press(bool value, Entity e) {
        Debug.Log("Press " + value);
        pressed = value;
        if(OnPressedChanged != null) OnPressedChanged(value);
    }

    public void FixedUpdate() {
        if(Player.Instance == null) return;
        if((Player.Instance.transform.position - transform.position).magnitude < 1f) {
            if(!pressed && itemId == 0) {
                press(true, Player.Instance);
            }
        } else {
            if(pressed && itemId == 0) {
                press(false, Player.Instance);
            }
        }
    }

    public override void OnInteract(Entity caller) {
        if(itemId != 0)
            UserInterface.Instance.DisplayMessage("PRESSURE PLATE IS ALREADY OCCUPIED.", 909f, 3f);
        if(itemId == 0) {
            int numItems = Player.Instance.Inventory.GetItems().Where(x => x != 0).Count();
            if(numItems == 0) {
                UserInterface.Instance.DisplayMessage("YOU'VE GOT NOTHING TO SACRIFICE.", 750f, 3f);
            } else {
                // The menu gets this plate only while it is pressed, which here means the player
                // stands on it; otherwise null is passed.
                UserInterface.Instance.SetShowSacrificeMenu(pressed ? this : null);
            }
        }
    }

}
