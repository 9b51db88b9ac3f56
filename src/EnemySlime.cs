/*
 * Hops toward its target and hurts players that overlap it. Update faces the sprite along
 * direction and re-aims it at Target. jumpCoroutine requests a jump every JumpInterval while a
 * target exists, and the stored velocity is applied later by OnJumpAnimationEvent. FixedUpdate
 * counts the attack cooldown down and attacks overlapping colliders when it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySlime : Enemy
{    
    public float JumpInterval = 1;
    public float JumpVelocity = 1;
    public int Damage = 10;
    /// <summary>
    /// Counted in FixedUpdate steps, not seconds.
    /// </summary>
    public int AttackCooldown = 10;
    public Vector2 AttackAreaExtend;

    private Rigidbody2D rigidbody;

    private Vector2 jumpVelocity;

    private Vector2 direction;

    private int currentAttackCooldown;

    public override void Start()
    {
        base.Start();
        rigidbody = GetComponent<Rigidbody2D>();

        direction = transform.right;

        StartCoroutine(jumpCoroutine());
    }

    void TryAttack(Collider2D collision)
    {

        if(Util.IsInLayerMask(collision.gameObject.layer, TargetLayermask))
        {
            // The cooldown resets for any collider on the target layers, whether or not a Player
            // is hit.
            currentAttackCooldown = AttackCooldown;

            Entity attacked = collision.gameObject.GetComponent<Entity>();
            if(attacked != null && attacked is Player)
            {
                attacked.Harm(Damage, this, transform.position);
            }
        }
    }

    public void Update()
    {
        Vector3 scale = transform.localScale;
        // Mathf.Sign returns 1 for zero, so a direction straight up faces right.
        scale.x = Mathf.Sign(direction.x);
        transform.localScale = scale;

        if(Target != null)
        {
            direction = Target.transform.position - transform.position;
        }
    }
    
    public void FixedUpdate()
    {
        currentAttackCooldown = Mathf.Clamp(currentAttackCooldown - 1, 0, int.MaxValue);

        Collider2D[] attackPotentialTargets = Physics2D.OverlapAreaAll((Vector2)transform.position - AttackAreaExtend, (Vector2)transform.position + AttackAreaExtend);
        if(currentAttackCooldown <= 0)
        {
            foreach(Collider2D c in attackPotentialTargets)
            {
                TryAttack(c);
            }
        }
    }

    IEnumerator jumpCoroutine()
    {
        while(true)
        {
            yield return new WaitForSeconds(JumpInterval);
            
            if(Target != null)
            {
                // Adding up tilts the jump upward; for example, direction (3,0) plus (0,1),
                // normalized, gives about (0.95,0.32), which is then scaled by JumpVelocity.
                jump((direction + (Vector2) Vector3.up).normalized * JumpVelocity);
            }
        }
    }

    void jump(Vector2 velocity)
    {
        if(OnGround)
        {
            Animator.SetTrigger("Jump");
            jumpVelocity = velocity;
        }
    }

    public void OnJumpAnimationEvent()
    {
        // The velocity is added when the animation fires this event, not when jump is called, so
        // takeoff follows the animation's timing.
        rigidbody.velocity += jumpVelocity;
    }
}
