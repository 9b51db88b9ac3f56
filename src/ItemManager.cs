/*
 * Holds the item prefabs by id and spawns them, reached through Instance, which is set in Awake.
 * NumItems leaves out index 0, and a spawned item is returned as its Weapon component.
 */
using UnityEngine;

class ItemManager : MonoBehaviour {
    
    public GameObject[] ItemPrefabs;

    public static ItemManager Instance;

    public int NumItems { get { return ItemPrefabs.Length - 1; } }

    public void Awake() {
        Instance = this;
    }

    public Item SpawnWeapon(int id) {
        GameObject iGO = Instantiate(ItemPrefabs[id]);
        // Returns null when the prefab has no Weapon component.
        return iGO.GetComponent<Weapon>();
    }

    public Sprite GetSprite(int id) {
        SpriteRenderer r = ItemPrefabs[id].GetComponent<SpriteRenderer>();
        if(r != null) return r.sprite;
        return null;
    }

}
