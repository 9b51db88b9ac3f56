/*
 * A gun that spawns a projectile toward a jittered aim point and keeps itself at the player's
 * hand, pointing at the mouse. Use turns the bullet to the aim direction and passes on this
 * weapon's Damage and Owner. UpdatePosition rotates, flips and places the sprite on each call, and
 * it drives the animator's GunAngle value.
 */
using UnityEngine;

class WeaponGun : Weapon
{
    public Transform BulletSpawnTransform;

    public GameObject BulletPrefab;
    public float Accuracy;

    public override void Use(Vector2 aimPos)
    {
        base.Use(aimPos);

        // Accuracy 1 gives no spread. Accuracy 0.8 lets each axis move by up to 0.2 world units
        // either way.
        var inaccuracy = 1 - Accuracy;
        aimPos += new Vector2(Random.Range(-inaccuracy, inaccuracy), Random.Range(-inaccuracy, inaccuracy));
        Vector3 forward = new Vector3(aimPos.x, aimPos.y, 0) - BulletSpawnTransform.position;  /* direction from raycasf emitter to destination point */
        // The bullet's z axis faces -Z, and its turn within the plane follows forward, plus a
        // further -90 degrees about Z.
        Quaternion t = Quaternion.AngleAxis(-90, Vector3.forward) * Quaternion.LookRotation(Vector3.back, forward); /* rotation of bullet with correct LookForward */

        var b = GameObject.Instantiate(BulletPrefab, BulletSpawnTransform.position, t);
        Projectile p = b.GetComponent<Projectile>();
        p.Damage = Damage;
        p.Shooter = Owner;
    }

    public override void UpdatePosition(Transform hand)
    {
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 v = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
        // Turns the gun from the player toward the mouse, with a +Z look and a +90 degree turn
        // about Z.
        transform.rotation = Quaternion.AngleAxis(90, Vector3.forward) * Quaternion.LookRotation(Vector3.forward, (Vector3)v - Player.Instance.transform.position);

        float facing = Player.Instance.Controller.collisions.faceDir;
        Vector3 offsetDirection = (facing > 0) ? hand.right : hand.right;

        Vector3 newPos = hand.position;
        newPos += offsetDirection * 0.05f; //further from center for walk animation

        if (Player.Instance != null && Player.Instance.Controller != null && SpriteRenderer != null)
        {
            SpriteRenderer.flipY = Player.Instance.Controller.collisions.faceDir < 0;
        }

        // dP is the hand grip's offset from the weapon origin. Subtracting it places the grip at
        // newPos, not the pivot.
        dP = HandTransform.position - transform.position;

        transform.position = (newPos - dP);

        Debug.DrawRay(Player.Instance.transform.position, (Vector2)mouseWorldPos - (Vector2)Player.Instance.transform.position);
        // The angle from straight up to the mouse, 0 to 180 degrees, is scaled to 0 to 1, so
        // aiming level gives 0.5.
        Player.Instance.Animator.SetFloat("GunAngle", Vector2.Angle(Vector2.up, (Vector2)mouseWorldPos - (Vector2)Player.Instance.transform.position) / 180);
    }
}
