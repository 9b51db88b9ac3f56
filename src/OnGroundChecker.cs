/*
 * Forwards trigger contacts with colliders on CollisionMask layers to the parent Entity as its
 * grounded state: true while it touches at least one such collider.
 */
using UnityEngine;

public class OnGroundChecker : MonoBehaviour
{

    public LayerMask CollisionMask;
    
    Entity entity;
    int groundContacts;

    // Use this for initialization
    public void Start()
    {
        entity = GetComponentInParent<Entity>();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsInLayerMask(CollisionMask)) entity.SetIsOnGround(++groundContacts > 0);
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsInLayerMask(CollisionMask)) entity.SetIsOnGround(--groundContacts > 0);
    }

}
