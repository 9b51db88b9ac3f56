/*
 * Base for enemies that look for a target on a timer: Start launches a coroutine that, every
 * TargetSearchInterval seconds, replaces Target with the first nearby Entity that passes
 * TargetFilter. Subclasses read Target and can override the filter or the search itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Enemy : Entity
{
    public LayerMask TargetLayermask;
    
    private Entity target;
    public Entity Target => target;

    public float TargetSearchRadius = 10;
    public float TargetSearchInterval = 1;

    public override void Start()
    {
        base.Start();
        StartCoroutine(searchTargetCoroutine());
    }

    IEnumerator searchTargetCoroutine()
    {
        while(true)
        {
            yield return new WaitForSeconds(TargetSearchInterval);
            // Target stays null for the first interval, and becomes null again whenever no
            // candidate is in range.
            target = SearchTarget();
        }
    }

    public virtual bool TargetFilter(Entity e)
    {
        return e is Player;
    }

    public virtual Entity SearchTarget()
    {
        Collider2D[] candidates = Physics2D.OverlapCircleAll(transform.position, TargetSearchRadius, TargetLayermask); 
        foreach(Collider2D c in candidates)
        {
            Entity e = c.gameObject.GetComponent<Entity>();
            if(e != null && TargetFilter(e))
            {
                return e;
            }
        }

        return null;
    }
}
