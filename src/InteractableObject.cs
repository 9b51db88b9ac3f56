/*
 * Base for interactables; each one registers itself with InteractibleManager.Instance on Start.
 */
using UnityEngine;

public abstract class InteractableObject : MonoBehaviour
{
    public virtual void Start()
    {
        InteractibleManager.Instance.Register(this);
    }

    public abstract void OnInteract(Entity caller);
}
