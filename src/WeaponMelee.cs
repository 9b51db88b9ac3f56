/*
 * Melee weapon that triggers the swing animation and damages entities in a box beside the player.
 */
using UnityEngine;

class WeaponMelee : Weapon
{
    public float Range = 1.0f;
    public float SwingTime = 1.0f;
    public bool Debug;
    public LayerMask AttackLayermask;

    private Vector3 p1, p2;

    public void OnDrawGizmos()
    {
        if (Debug)
        {
            Gizmos.DrawCube((p1 + p2) / 2.0f, p2 - p1);
        }
    }

    public override void Use(Vector2 aimPos)
    {
        base.Use(aimPos);

        Player.Instance.Animator.SetTrigger("Swing");
        Vector2 p01 = Player.Instance.transform.position;
        p01.y += 1;
        Vector2 p02 = Player.Instance.transform.position;
        p02.y -= 1;

        // The box spans 2 units around the player vertically and Range units toward faceDir. With
        // faceDir -1 and Range 1, it runs from x-1 to x.
        p02.x += Player.Instance.Controller.collisions.faceDir * Range;

        // The corners are kept so OnDrawGizmos can outline the last swing.
        p1 = p01;
        p2 = p02;

        var hits = Physics2D.OverlapAreaAll(p01, p02);
        foreach (var h in hits)
        {
            if (Util.IsInLayerMask(h.gameObject.layer, AttackLayermask))
            {
                var e = h.gameObject.GetComponent<Entity>();
                // The owner is skipped, so the wielder never harms itself.
                if (e != null && e != Owner)
                {
                    e.Harm(Damage, Owner, Owner.transform.position);
                }
            }
        }
    }
}
