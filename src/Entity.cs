/*
 * Gives players and enemies shared health, hurt feedback and death. Start fills health and caches
 * components. Harm lowers health through SetHealth, plays the hurt sound and restarts a red flash.
 * SetHealth calls Die when health reaches zero, and Die spawns debris through
 * CorpseSpawner.Instance. OnGround is only what SetIsOnGround was last told.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Entity : MonoBehaviour
{
    public int MaxHealth = 100;
    public AudioClip HurtSound;
    public float HurtSoundVolume = 1;

    private Coroutine currentHurtCoroutine;

    private Color initialColor;

    private AudioSource audioSource;
    private Animator animator;
    private SpriteRenderer spriteRenderer;
    private bool onGround;
    private int health;

    public AudioSource AudioSource => audioSource;
    public Animator Animator => animator;
    public SpriteRenderer SpriteRenderer => spriteRenderer;

    public bool OnGround => onGround;

    public int Health => health;

    public virtual void Die(bool destroyGameObject = true)
    {
        Rigidbody2D r = GetComponent<Rigidbody2D>();
        // Without a Rigidbody2D, the debris gets an upward velocity of (0,1).
        Vector2 vel = r != null ? r.velocity : Vector2.up;
        // The integer Random.Range excludes its upper bound, so 3 or 4 pieces are spawned, lasting
        // 20 to 40 seconds.
        CorpseSpawner.Instance.SpawnCorpse(transform.position, vel, Random.Range(3, 5), Random.Range(20.0f, 40.0f));
        if(destroyGameObject)
        {
            Destroy(gameObject);
        }
    }

    public bool IsDead => health <= 0;

    public virtual void Start()
    {
        health = MaxHealth;
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
    }

    public void SetIsOnGround(bool value)
    {
        onGround = value;
    }

    IEnumerator HurtCoroutine(int damage)
    {
        initialColor = SpriteRenderer.color;
        for(int i = 1; i <= 10; i++)
        {
            // The sine of i/10 of a half turn rises to 1 at i=5 and falls back to about 0 at i=10,
            // so green and blue dip and return, tinting the sprite red for ten frames.
            float distortion = Mathf.Abs(Mathf.Sin(i / 10.0f * Mathf.PI));
            SpriteRenderer.color = new Color(initialColor.r, initialColor.g - distortion, initialColor.b - distortion, initialColor.a);
            yield return new WaitForEndOfFrame();
        }
        SpriteRenderer.color = initialColor;
        currentHurtCoroutine = null;

    }

    public void Harm(int damage, Entity attacker, Vector3 fromPosition)
    {
        if(!IsDead)
        {
            SetHealth(health - damage);
            if(HurtSound != null && audioSource != null)
            {
                audioSource.PlayOneShot(HurtSound, HurtSoundVolume);
            }
            if(currentHurtCoroutine != null)
            {
                // Stopping a running flash and restoring initialColor first keeps the new flash
                // from capturing an already tinted color as its base.
                StopCoroutine(currentHurtCoroutine);
                SpriteRenderer.color = initialColor;
            }
            currentHurtCoroutine = StartCoroutine(HurtCoroutine(damage));
        }
    }

    public void SetHealth(int newHealth)
    {
        int oldHealth = health;
        health = Mathf.Clamp(newHealth, 0, MaxHealth);

        // Only the drop from positive to zero triggers Die, so later SetHealth(0) calls do nothing
        // more.
        if(health <= 0 && oldHealth > 0)
        {
            Die(true);
        }
    }
}
