/*
 * Kills everything standing inside the sprite's drawn rectangle. Each physics step it finds the
 * colliders within the SpriteRenderer's world bounds on AttackLayerMask and harms any object that
 * has an Entity.
 */
using UnityEngine;

public class Spikes : MonoBehaviour
{

    public LayerMask AttackLayerMask;

    private SpriteRenderer spriteRenderer;

    public void Awake()
    {
        // Cached once, because FixedUpdate needs a SpriteRenderer on this same GameObject to find
        // its area.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Damage any enemies inside our hitbox every fixed update
    public void FixedUpdate()
    {
        
        // findam o colisor e damageam o player
        Collider2D[] enemiesToDamage = Physics2D.OverlapAreaAll(spriteRenderer.bounds.min, spriteRenderer.bounds.max, AttackLayerMask.value);

        Debug.DrawLine(spriteRenderer.bounds.min, spriteRenderer.bounds.max);
        
        foreach (Collider2D enemy in enemiesToDamage)
        {
            Entity entity = enemy.gameObject.GetComponent<Entity>();

            if (entity != null)
            {
                entity.Harm(100000, null, transform.position);
            }
        }
    }
}
