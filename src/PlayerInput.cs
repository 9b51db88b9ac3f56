/// <summary>
/// Reads keyboard input each frame and passes it to the Player on the same GameObject. The raw
/// horizontal and vertical axes become directional input. Pressing Space starts a jump, and
/// releasing it applies the early jump cut.
/// </summary>
using UnityEngine;

[RequireComponent(typeof(Player))]
public class PlayerInput : MonoBehaviour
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
        Vector2 directionalInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        player.SetDirectionalInput(directionalInput);

        if (Input.GetKeyDown(KeyCode.Space))
            player.OnJumpInputDown();
        if (Input.GetKeyUp(KeyCode.Space))
            player.OnJumpInputUp();
    }

}
