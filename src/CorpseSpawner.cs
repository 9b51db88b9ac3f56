/*
 * Scatters short-lived debris pieces picked at random from parts, each with a random rotation and
 * the given velocity plus a random x offset. Entity.Die reaches it through the static Instance
 * that Awake sets, so a spawner must be awake before anything dies.
 */
using UnityEngine;

public class CorpseSpawner : MonoBehaviour
{
    public static CorpseSpawner Instance;

    public GameObject[] parts;
    public float PartVelocityRandomFactor = 1;

    public void Awake()
    {
        Instance = this;
    }

    public void SpawnCorpse(Vector2 position, Vector2 velocity, int pieces, float duration)
    {
        for (int i = 0; i < pieces; i++)
        {
            Quaternion rot = Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.forward);
            GameObject piece = GameObject.Instantiate(parts[Random.Range(0, parts.Length)], position, rot);
            piece.GetComponent<Rigidbody2D>().velocity = velocity + new Vector2(Random.Range(-PartVelocityRandomFactor, PartVelocityRandomFactor), Random.Range(PartVelocityRandomFactor, PartVelocityRandomFactor));
            GameObject.Destroy(piece, duration);
        }
    }
}
