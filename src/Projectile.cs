/*
 * Resolves a hit-scan shot entirely in Start. A 100-unit ray along transform.right harms every
 * Entity it crosses, except the Shooter, until the first impenetrable hit. A LineRenderer then
 * draws the shot, and Update fades it out over Seconds before destroying the object.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    public int Damage;
    public Entity Shooter;
    public LayerMask InpenetretableMask;
    public LayerMask EntityLayerMask;
    public float Seconds;

    Vector3 startPos;
    Vector3 endPos;
    Vector3 rayDir;
    LineRenderer lineRenderer;
    float secondsRemaining;

    public void Start() {
        secondsRemaining = Seconds;
        lineRenderer = GetComponent<LineRenderer>();
        startPos = transform.position;
        RaycastHit2D[] rayHits = Physics2D.RaycastAll(transform.position, transform.right, 100);
        foreach(RaycastHit2D hit in rayHits) {
            
            if(hit.collider.gameObject.layer.IsInLayerMask(EntityLayerMask)) {
                Entity e = hit.collider.gameObject.GetComponent<Entity>();
                if(e && Shooter != e) {
                    e.Harm(Damage, Shooter, this.startPos);
                }
            }

            // An object on both masks is harmed before it stops the ray.
            if(hit.collider.gameObject.layer.IsInLayerMask(InpenetretableMask)) {
                endPos = hit.point;
                break;
            }
        }

        // endPos keeps its default of zero when nothing impenetrable was hit, and the line then
        // runs the full 100 units.
        if(endPos == Vector3.zero) {
            endPos = startPos + transform.right * 100;
        }
        rayDir = (endPos - startPos).normalized;
        transform.position = Vector3.zero;
        lineRenderer.enabled = true;
        lineRenderer.SetPosition(0, startPos);
        lineRenderer.SetPosition(1, endPos);
    }

    void Update() {
        secondsRemaining -= Time.deltaTime;
        // Alpha tracks the remaining fraction of time: with Seconds at 0.5, the line is half
        // transparent after 0.25 s.
        float percent = secondsRemaining / Seconds;
        Color c = lineRenderer.material.color;
        c.a = percent;
        lineRenderer.material.color = c;

        if(secondsRemaining <= 0) {
            Destroy(this.gameObject);
        }
    }

}
