/*
 * Shows a spinning, pulsing preview of the crate's item and hands that item to a player who
 * interacts with the crate. Start picks the item, and SetItem sets it and spawns its preview.
 * Update animates the preview, and a successful pickup empties the crate through SetItem(0).
 */
using UnityEngine;

public class ItemCrate : InteractableObject {

    public int ItemIndex;
    public Vector2 PreviewDistance;

    GameObject preview;
    Vector3 initialScale;
    float previewAngle;

    public float RotationSpeed = 1f;
    public float SizeAnimSpeed = 1f;
    public float PreviewSize = 1f;
    
    public override void OnInteract(Entity caller) {
        if(caller is Player) {
            Player player = (Player)caller;
            // An empty crate, a dead player or a full inventory gets the message, and the crate
            // keeps its item.
            if(ItemIndex != 0 && player.EquipInFreeSlot(ItemIndex)) {
                SetItem(0);
            } else {
                UserInterface.Instance.DisplayMessage("CANNOT EQUIP ITEM.", 500f, 3f);
            }
            
        }
    }

    public void SetItem(int id) {
        if(preview != null) Destroy(preview);
        ItemIndex = id;
        if(id != 0) {
            Item item = ItemManager.Instance.SpawnWeapon(ItemIndex);
            preview = item.gameObject;
            // Destroying only the Item component leaves the spawned object behind as a plain
            // visual preview.
            initialScale = preview.transform.localScale;
            Destroy(item);
        }
    }

    public override void Start() {
        base.Start();
        if(ItemIndex == 0) {
            // Random.Range on ints excludes its upper bound. With five prefabs NumItems is 4, so
            // Range(0, 4) yields 0 to 3 and the index becomes 1 to 4.
            ItemIndex = Random.Range(0, ItemManager.Instance.NumItems) + 1;
        }
        SetItem(ItemIndex);
    }

    // Update is called once per frame
    public void Update() {
        if(preview != null) {
            preview.transform.position = (Vector2)transform.position + PreviewDistance;
            preview.transform.rotation = Quaternion.AngleAxis(previewAngle, Vector3.up);
            previewAngle += RotationSpeed * Time.deltaTime;
            preview.transform.localScale = initialScale * PreviewSize * (1 + Mathf.Sin(previewAngle / SizeAnimSpeed) * 0.1f);
        }
    }
}
