/*
 * Holds every registered interactable and returns those within 3 units of a position. Instance is
 * set in Awake, so the manager must be awake before any interactable's Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InteractibleManager : MonoBehaviour
{
    private static InteractibleManager instance;
    public static InteractibleManager Instance => instance;

    private List<InteractableObject> interactableObjects = new List<InteractableObject>();

    public void Awake()
    {
        instance = this;
    }

    public InteractableObject[] GetAvailableInteractables(Vector3 position)
    {
        // Destroyed interactables are dropped before the query.
        interactableObjects.RemoveAll(x => x == null);
        // The test is strict, so an object exactly 3 units away is excluded.
        return interactableObjects.Where(x => (x.transform.position - position).magnitude < 3f).ToArray();
    }

    public void Register(InteractableObject i)
    {
        interactableObjects.Add(i);
    }
}
