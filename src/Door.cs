/*
 * Mirrors a pressure plate: Start subscribes to the plate's OnPressedChanged event, and each
 * change toggles the blocking collider, plays the door sound and swaps the sprite.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public PressurePlate PressurePlate;
    public GameObject DoorCollider;

    public Sprite OpenSprite;
    public Sprite ClosedSprite;

    private AudioSource audioSource;
    private SpriteRenderer spriteRenderer;

    public void Start()
    {
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        PressurePlate.OnPressedChanged += OnPressurePlateChanged;
    }

    void OnPressurePlateChanged(bool newValue)
    {
        Debug.Log("OnPressurePlateChanged " + newValue);
        // A pressed plate (true) deactivates the collider so the way is open.
        DoorCollider.SetActive(!newValue);
        audioSource.Play();
        spriteRenderer.sprite = newValue ? OpenSprite : ClosedSprite;
    }
}
