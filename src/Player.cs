/*
 * Moves the player each frame: gravity and smoothed input build a velocity, wall sliding adjusts
 * it, and Controller2D moves by it. Controller2D reports collisions, which feed back into the
 * velocity and the animation. Update also handles interacting, switching among inventory slots,
 * per-slot cooldowns and firing the held item toward the mouse. PlayerInput supplies the
 * directional and jump input from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class Player : Entity
{

    public float maxJumpHeight = 4;
    public float minJumpHeight = 1;
    public float timeToJumpApex = .4f;

    public Vector2 wallJumpClimb;
    public Vector2 wallJumpOff;
    public Vector2 wallLeap;
    public float wallSlideSpeedMax = 3;
    public float wallStickTime = .25f;
    /// <summary>
    /// Counts down while the player pushes away from a wall. Until it runs out, the player stays
    /// stuck with zero horizontal speed.
    /// </summary>
    float timeToWallUnstick;

    Controller2D controller;

    float gravity;
    float maxJumpVelocity;
    float minJumpVelocity;
    Vector3 velocity;
    float velocityXSmoothing;

    float accelerationTimeAirborne = .2f;
    float accelerationTimeGrounded = .1f;
    float moveSpeed = 6;

    Vector2 directionalInput;
    bool wallSliding;
    int wallDirX;

    public float[] SlotCooldowns = new float[3];

    public Transform rootBone;

    public InventoryRenderer PlayerInventoryRenderer;

    public Transform HandBone_R;
    public Transform HandBone_L;

    public Inventory Inventory;
    public Item SelectedItem;

    int selectedItemIndex = 0;

    public Controller2D Controller { get { return controller; } }

    public static Player Instance;

    public void Awake() {
        Instance = this;
        controller = GetComponent<Controller2D>();
        Inventory = new Inventory(3);
    }

    public override void Start() {
        base.Start();
        PlayerInventoryRenderer.SetInventory(Inventory);
        Inventory.SetItem(1, 1);
        Inventory.SetItem(2, 2);
        SelectItem(0);

        // Gravity and jump speeds follow from jump height and time to apex. With a height of 4 and
        // 0.4 s, gravity is -8 / 0.16 = -50 and the max jump speed is 50 * 0.4 = 20. A 1-unit
        // minimum jump needs sqrt(2 * 50 * 1) = 10.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);
    }

    void Update() {
        if(IsDead)
            return;
        CalculateVelocity();
        HandleWallSliding();

        // Velocity is scaled to this frame's displacement. Move fills controller.collisions, which
        // the following steps read.
        controller.Move(velocity * Time.deltaTime, directionalInput, false);

        // Hitting a ceiling or floor cancels vertical speed. The exception is a slope too steep to
        // stand on, where gravity along the slope normal keeps the player sliding.
        if(controller.collisions.above || controller.collisions.below) {
            if(controller.collisions.slidingDownMaxSlope) {
                velocity.y += controller.collisions.slopeNormal.y * -gravity * Time.deltaTime;
            } else {
                velocity.y = 0;
            }
        }

        HandleInteractables();

        float deltaScroll = Input.GetAxis("Mouse ScrollWheel");

        // Scrolling wraps around the slots: with three slots, scrolling down from 0 gives (0 + 3 -
        // 1) % 3 = 2.
        if(deltaScroll > 0) {
            selectedItemIndex = (selectedItemIndex + 1) % Inventory.Size;
            SelectItem(selectedItemIndex);
        } else if(deltaScroll < 0) {
            selectedItemIndex = (selectedItemIndex + Inventory.Size - 1) % Inventory.Size;
            SelectItem(selectedItemIndex);
        }
        for(int i = 0; i < Inventory.Size; ++i) {
            if(Input.GetKey(string.Empty + (i + 1))) SelectItem(i);
        }

        if(SelectedItem != null) {
            SelectedItem.UpdatePosition(HandBone_R);
        }

        for(int i = 0; i < SlotCooldowns.Length; ++i) {
            SlotCooldowns[i] = Mathf.Clamp(SlotCooldowns[i] - 1f * Time.deltaTime, 0, float.MaxValue);
        }

        if(Input.GetMouseButton(0)) {
            Attack();
        }

        Animator.SetFloat("Speed", controller.collisions.below ? Mathf.Abs(controller.collisions.moveAmountOld.x) : 0);
        Animator.SetBool("Falling", velocity.y < 0.5f && !controller.collisions.below);

        if(controller.collisions.faceDir > 0) {
            rootBone.transform.localScale = Vector3.one;
        } else {
            rootBone.transform.localScale = Vector3.one - 2 * Vector3.up;
        }
        
    }
    
    IEnumerator loadGameOverScreenCoroutine() {
        yield return new WaitForSeconds(3);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameOverScene");
    }

    public override void Die(bool destroyGameObject) {
        // Passing false keeps this GameObject alive, so the coroutine can wait three seconds
        // before loading the game-over scene.
        base.Die(false);
        SpriteRenderer.sprite = null;
        StartCoroutine(loadGameOverScreenCoroutine());
        Destroy(SelectedItem.gameObject);
    }

    void HandleInteractables() {
        if(IsDead)
            return;
        InteractableObject[] interactables = InteractibleManager.Instance.GetAvailableInteractables(transform.position);
        // The interaction prompt shows whenever any interactable is in reach, and pressing E
        // triggers all of them at once.
        UserInterface.Instance.SetShowInteractible(interactables.Length > 0);
        if(Input.GetKeyDown(KeyCode.E)) {
            foreach(InteractableObject i in interactables) {
                i.OnInteract(this);
            }
        }
    }

    public void Attack() {
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 mousePos = new Vector2(mouseWorldPos.x, mouseWorldPos.y);
        // Firing needs the selected slot's cooldown to be spent. A gun also needs the cursor more
        // than 0.1 units to the side the player faces.
        bool fire = SlotCooldowns[selectedItemIndex] <= 0f;
        if(SelectedItem is WeaponGun) {
            if(controller.collisions.faceDir > 0) {
                fire &= mousePos.x > transform.position.x + 0.1f;
            } else {
                fire &= mousePos.x < transform.position.x - 0.1f;
            }
        }
        if(fire) {
            SelectedItem.Use(mousePos);
            SlotCooldowns[selectedItemIndex] = SelectedItem.Cooldown;
        }
    }

    public void SelectItem(int slot) {
        selectedItemIndex = slot;
        // Only one held item object exists at a time. The old one is destroyed before the slot's
        // item id is spawned and given this player as Owner.
        if(SelectedItem != null) Destroy(SelectedItem.gameObject);
        SelectedItem = ItemManager.Instance.SpawnWeapon(Inventory.GetItem(slot));
        SelectedItem.Owner = this;
        Animator.SetBool("Holding_Gun", SelectedItem is WeaponGun);
    }
    
    public void EquipItem(int itemId, int slot) {
        Inventory.SetItem(slot, itemId);
        SelectItem(slot);
    }

    public bool EquipInFreeSlot(int itemId) {
        if(IsDead) return false;
        for(int i = 0; i < Inventory.Size; ++i) {
            // Item id 0 marks a free slot, and the first free one is filled and selected.
            if(Inventory.GetItem(i) == 0) {
                EquipItem(itemId, i);
                return true;
            }
        }
        return false;
    }

    public void SetDirectionalInput(Vector2 input) {
        directionalInput = input;
    }

    public void OnJumpInputDown() {
        if(IsDead)
            return;
        bool jumped = false;
        // Wall jumps push away from the wall (-wallDirX) with one of three vectors. Pressing
        // toward the wall uses wallJumpClimb, no horizontal input uses wallJumpOff, and pressing
        // away uses wallLeap.
        if(wallSliding) {
            if(wallDirX == directionalInput.x) {
                velocity.x = -wallDirX * wallJumpClimb.x;
                velocity.y = wallJumpClimb.y;
            } else if(directionalInput.x == 0) {
                velocity.x = -wallDirX * wallJumpOff.x;
                velocity.y = wallJumpOff.y;
            } else {
                velocity.x = -wallDirX * wallLeap.x;
                velocity.y = wallLeap.y;
            }
            jumped = true;
        }
        if(controller.collisions.below) {
            if(controller.collisions.slidingDownMaxSlope) {
                // On a too-steep slope the jump follows the slope normal. jumped stays false
                // there, so no Jump animation plays.
                if(directionalInput.x != -Mathf.Sign(controller.collisions.slopeNormal.x)) { // not jumping against max slope
                    velocity.y = maxJumpVelocity * controller.collisions.slopeNormal.y;
                    velocity.x = maxJumpVelocity * controller.collisions.slopeNormal.x;
                }
            } else {
                velocity.y = maxJumpVelocity;
                jumped = true;
            }
        }
        if(jumped) Animator.SetTrigger("Jump");
    }

    public void OnJumpInputUp() {
        // Releasing jump early cuts upward speed to minJumpVelocity, which gives the shorter
        // minimum jump.
        if(velocity.y > minJumpVelocity) {
            velocity.y = minJumpVelocity;
        }
    }

    void HandleWallSliding() {
        wallDirX = (controller.collisions.left) ? -1 : 1;
        wallSliding = false;
        if((controller.collisions.left || controller.collisions.right) && !controller.collisions.below && velocity.y < 0) {
            wallSliding = true;

            if(velocity.y < -wallSlideSpeedMax) {
                velocity.y = -wallSlideSpeedMax;
            }

            // While the timer runs, the player is held on the wall. It counts down only while
            // input points away from the wall and resets otherwise. Once it is spent, one frame
            // passes without the hold so the player can move off, and the timer is reset.
            if(timeToWallUnstick > 0) {
                velocityXSmoothing = 0;
                velocity.x = 0;

                if(directionalInput.x != wallDirX && directionalInput.x != 0) {
                    timeToWallUnstick -= Time.deltaTime;
                } else {
                    timeToWallUnstick = wallStickTime;
                }
            } else {
                timeToWallUnstick = wallStickTime;
            }
        }

    }

    void CalculateVelocity() {
        float targetVelocityX = directionalInput.x * moveSpeed;
        // SmoothDamp eases horizontal speed toward input times moveSpeed, taking roughly 0.1 s on
        // the ground and 0.2 s in the air.
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);
        velocity.y += gravity * Time.deltaTime;
    }
    
}
