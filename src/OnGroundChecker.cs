/*
 * Forwards trigger contacts with colliders on CollisionMask layers to the parent Entity as its
 * grounded state. Entering a collider sets it to true and leaving one sets it to false.
 */
using UnityEngine;

public class OnGroundChecker : MonoBehaviour
{

    public LayerMask CollisionMask;
    
    Entity entity;

    // Use this for initialization
    public void Start()
    {
        entity = GetComponentInParent<Entity>();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsInLayerMask(CollisionMask)) entity.SetIsOnGround(true);
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsInLayerMask(CollisionMask)) entity.SetIsOnGround(false);
    }

}
