/*
 * Runs the same lethal area check as the plain spikes, but each hit also starts a timer that opens
 * the victory scene two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinSpikes : MonoBehaviour
{

    public LayerMask AttackLayerMask;

    private SpriteRenderer spriteRenderer;



    public void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    System.Collections.IEnumerator loadWinScreenCoroutine()
    {
        // WaitForSeconds counts scaled time, so a zero Time.timeScale holds back the scene change
        // until time runs again.
        yield return new WaitForSeconds(2f);
        // Loading by name needs Win_Scene listed in the build settings.
        SceneManager.LoadScene("Win_Scene");
    }

    // Damage any enemies inside our hitbox every fixed update
    public void FixedUpdate()
    {

        // findam o colisor e damageam o player
        Collider2D[] collidersToDamage = Physics2D.OverlapAreaAll(spriteRenderer.bounds.min, spriteRenderer.bounds.max, AttackLayerMask.value);

        Debug.DrawLine(spriteRenderer.bounds.min, spriteRenderer.bounds.max);

        foreach (Collider2D hit in collidersToDamage)
        {
            Entity entity = hit.gameObject.GetComponent<Entity>();

            if (entity != null)
            {
                entity.Harm(100000, null, transform.position);
                
                // Execute the coroutine we defined above
                StartCoroutine(loadWinScreenCoroutine());
            }
        }
    }
}
