/*
 * A held item: Start records dR, the item's rotation relative to HandTransform. Each
 * UpdatePosition call re-poses the item so that HandTransform meets the given hand, mirrored by
 * the player's facing. Use plays its sound.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public Transform HandTransform;

    public float Cooldown;
    public AudioClip Sound;
    public float SoundVolume;
    public float SoundPitchChange;
    public Entity Owner;

    [SerializeField]
    public Vector3 dP;

    [SerializeField]
    public Quaternion dR;

    public SpriteRenderer SpriteRenderer => spriteRenderer;

    private AudioSource audioSource;
    private SpriteRenderer spriteRenderer;

    public virtual void Start()
    {
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        dR = transform.rotation * Quaternion.Inverse(HandTransform.rotation);
    }

    public virtual void UpdatePosition(Transform hand)
    {
        float dir = Player.Instance.Controller.collisions.faceDir;

        Vector3 newPos = hand.position + (dir > 0 ? hand.right : hand.right) * 0.05f;

        // When facing left, dR is first turned 180 degrees about the x axis, mirroring the item.
        Quaternion rotFlipped = Quaternion.AngleAxis(180.0f, Vector3.right) * dR;

        this.transform.rotation = hand.rotation * (dir > 0 ? dR : rotFlipped);

        // Measuring the offset after rotating and then subtracting it places HandTransform exactly
        // at newPos.
        this.dP = this.HandTransform.position - this.transform.position;
        this.transform.position = newPos - this.dP;
    }

    public virtual void Use(Vector2 aimPos)
    {
        if(audioSource != null)
        {
            if(SoundPitchChange != 0)
            {
                // For example, a SoundPitchChange of 0.1 gives a pitch between 0.9 and 1.1; with
                // 0, the source keeps its existing pitch.
                audioSource.pitch = 1 + Random.Range(-SoundPitchChange, SoundPitchChange);
            }

            audioSource.PlayOneShot(Sound, SoundVolume);
        }
    }
}
