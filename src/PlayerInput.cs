/// <summary>
/// Reads keyboard input each frame and passes it to the Player on the same GameObject. The raw
/// horizontal and vertical axes become directional input. Pressing Space starts a jump, and
/// releasing it applies the early jump cut.
/// </summary>
[UnityEngine.RequireComponent(typeof(Player))]
public class PlayerInput : UnityEngine.MonoBehaviour
{

    Player player;

    // Use this for initialization
    void Start()
    {
        player = GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        UnityEngine.Vector2 directionalInput = new UnityEngine.Vector2(UnityEngine.Input.GetAxisRaw("Horizontal"), UnityEngine.Input.GetAxisRaw("Vertical"));
        player.SetDirectionalInput(directionalInput);

        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space))
            player.OnJumpInputDown();
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Space))
            player.OnJumpInputUp();
    }

}
