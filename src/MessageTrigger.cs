/*
 * Shows Message once each time the player comes within Distance, checked every physics step. The
 * triggered flag resets only after the player moves out of range again.
 */
using UnityEngine;

class MessageTrigger : MonoBehaviour {

    public float Distance = 1;
    public string Message = string.Empty;
    public float TextWidth = 100;
    public float TextDuration = 3;

    bool triggered = false;

    public void FixedUpdate() {
        if(Player.Instance == null) return;
        if((transform.position - Player.Instance.transform.position).magnitude < Distance) {
            if(!triggered) {
                UserInterface.Instance.DisplayMessage(Message, TextWidth, TextDuration);
                triggered = true;
            }
        } else {
            triggered = false;
        }
    }

}
