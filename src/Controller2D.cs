/*
 * Moves its object through Move, cut short by solid colliders on collisionMask. Rays cast from a
 * thin skin inside the BoxCollider2D's edges find walls, floors, ceilings and slopes: a slope up to
 * maxSlopeAngle is climbed and followed on the way down, a steeper one is slid down. collisions
 * tells what the last Move touched.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Controller2D : MonoBehaviour
{
    const float skinWidth = .015f;
    const int rayCount = 4;

    public LayerMask collisionMask;
    public float maxSlopeAngle = 50;
    public CollisionInfo collisions;

    BoxCollider2D boxCollider;

    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;
        public bool climbingSlope, slidingDownMaxSlope;
        public float slopeAngle;
        public Vector2 slopeNormal;
        public Vector2 moveAmountOld;
        public int faceDir;
    }

    public void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        collisions.faceDir = 1;
    }

    public void Move(Vector2 moveAmount, Vector2 input, bool standingOnPlatform)
    {
        collisions = new CollisionInfo { faceDir = collisions.faceDir, moveAmountOld = moveAmount };
        if(moveAmount.x != 0)
        {
            collisions.faceDir = (int)Mathf.Sign(moveAmount.x);
        }
        if(moveAmount.y < 0)
        {
            DescendSlope(ref moveAmount);
        }
        HorizontalCollisions(ref moveAmount);
        if(moveAmount.y != 0)
        {
            VerticalCollisions(ref moveAmount);
        }
        transform.position += (Vector3)moveAmount;
        if(standingOnPlatform)
        {
            collisions.below = true;
        }
    }

    Bounds InnerBounds()
    {
        Bounds b = boxCollider.bounds;
        b.size -= new Vector3(2 * skinWidth, 2 * skinWidth);
        return b;
    }

    // Walls are looked for on the faceDir side even without horizontal movement, so a player held
    // against a wall keeps touching it.
    void HorizontalCollisions(ref Vector2 moveAmount)
    {
        float dir = collisions.faceDir;
        float rayLength = Mathf.Max(Mathf.Abs(moveAmount.x), skinWidth) + skinWidth;
        Bounds b = InnerBounds();
        for(int i = 0; i < rayCount; i++)
        {
            Vector2 origin = new Vector2(dir < 0 ? b.min.x : b.max.x, b.min.y + b.size.y * i / (rayCount - 1));
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * dir, rayLength, collisionMask);
            if(!hit || hit.distance == 0)
            {
                continue;
            }
            float angle = Vector2.Angle(hit.normal, Vector2.up);
            if(i == 0 && angle <= maxSlopeAngle)
            {
                // Only the part of the move past the foot of the slope is turned along it.
                float toSlope = hit.distance - skinWidth;
                moveAmount.x -= toSlope * dir;
                ClimbSlope(ref moveAmount, angle, hit.normal);
                moveAmount.x += toSlope * dir;
            }
            if(!collisions.climbingSlope || angle > maxSlopeAngle)
            {
                moveAmount.x = (hit.distance - skinWidth) * dir;
                rayLength = hit.distance;
                if(collisions.climbingSlope)
                {
                    moveAmount.y = Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(moveAmount.x);
                }
                collisions.left = dir < 0;
                collisions.right = dir > 0;
            }
        }
    }

    void VerticalCollisions(ref Vector2 moveAmount)
    {
        float dir = Mathf.Sign(moveAmount.y);
        float rayLength = Mathf.Abs(moveAmount.y) + skinWidth;
        Bounds b = InnerBounds();
        for(int i = 0; i < rayCount; i++)
        {
            Vector2 origin = new Vector2(b.min.x + b.size.x * i / (rayCount - 1) + moveAmount.x, dir < 0 ? b.min.y : b.max.y);
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.up * dir, rayLength, collisionMask);
            if(!hit || hit.distance == 0)
            {
                continue;
            }
            moveAmount.y = (hit.distance - skinWidth) * dir;
            rayLength = hit.distance;
            if(collisions.climbingSlope)
            {
                moveAmount.x = moveAmount.y / Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad) * Mathf.Sign(moveAmount.x);
            }
            collisions.below = dir < 0;
            collisions.above = dir > 0;
        }
    }

    void ClimbSlope(ref Vector2 moveAmount, float angle, Vector2 normal)
    {
        float distance = Mathf.Abs(moveAmount.x);
        float climbY = Mathf.Sin(angle * Mathf.Deg2Rad) * distance;
        // A jump that rises faster than the slope leaves it.
        if(moveAmount.y <= climbY)
        {
            moveAmount.y = climbY;
            moveAmount.x = Mathf.Cos(angle * Mathf.Deg2Rad) * distance * Mathf.Sign(moveAmount.x);
            collisions.below = true;
            collisions.climbingSlope = true;
            collisions.slopeAngle = angle;
            collisions.slopeNormal = normal;
        }
    }

    // Slides down a slope steeper than maxSlopeAngle under either bottom corner; otherwise keeps a
    // body walking down a walkable slope on it instead of leaving it in the air.
    void DescendSlope(ref Vector2 moveAmount)
    {
        Bounds b = InnerBounds();
        RaycastHit2D left = Physics2D.Raycast(b.min, -Vector2.up, Mathf.Abs(moveAmount.y) + skinWidth, collisionMask);
        RaycastHit2D right = Physics2D.Raycast(new Vector2(b.max.x, b.min.y), -Vector2.up, Mathf.Abs(moveAmount.y) + skinWidth, collisionMask);
        if(left ^ right)
        {
            SlideDownMaxSlope(left ? left : right, ref moveAmount);
        }
        if(collisions.slidingDownMaxSlope || moveAmount.x == 0)
        {
            return;
        }
        float dir = Mathf.Sign(moveAmount.x);
        RaycastHit2D hit = Physics2D.Raycast(dir < 0 ? new Vector2(b.max.x, b.min.y) : (Vector2)b.min, -Vector2.up, float.PositiveInfinity, collisionMask);
        if(!hit)
        {
            return;
        }
        float angle = Vector2.Angle(hit.normal, Vector2.up);
        if(angle != 0 && angle <= maxSlopeAngle && Mathf.Sign(hit.normal.x) == dir
            && hit.distance - skinWidth <= Mathf.Tan(angle * Mathf.Deg2Rad) * Mathf.Abs(moveAmount.x))
        {
            float distance = Mathf.Abs(moveAmount.x);
            moveAmount.x = Mathf.Cos(angle * Mathf.Deg2Rad) * distance * dir;
            moveAmount.y -= Mathf.Sin(angle * Mathf.Deg2Rad) * distance;
            collisions.slopeAngle = angle;
            collisions.slopeNormal = hit.normal;
            collisions.below = true;
        }
    }

    void SlideDownMaxSlope(RaycastHit2D hit, ref Vector2 moveAmount)
    {
        float angle = Vector2.Angle(hit.normal, Vector2.up);
        if(angle > maxSlopeAngle)
        {
            moveAmount.x = Mathf.Sign(hit.normal.x) * (Mathf.Abs(moveAmount.y) - hit.distance + skinWidth) / Mathf.Tan(angle * Mathf.Deg2Rad);
            collisions.slopeAngle = angle;
            collisions.slopeNormal = hit.normal;
            collisions.slidingDownMaxSlope = true;
        }
    }
}
