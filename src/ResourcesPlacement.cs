/*
 * Scatters resource prefabs at random points inside a box collider when the scene starts. For each
 * configured entry it draws a count of attempts. Each attempt picks a point and keeps it with a
 * chance that depends on depth. It then flattens the point to z = 0, removes nearby objects on the
 * delete mask, and spawns the prefab with an offset and a random rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesPlacement : MonoBehaviour
{
    [SerializeField] private LayerMask maskToDelete;
    [SerializeField] private BoxCollider spawnCollider;

    [System.Serializable]
    private struct ObjectToSpawn
    { public string name; public GameObject prefab; public int minSpawnQuantity; public int maxSpawnQuantity; public Vector3 randomRot; public Vector3 offset; public float rangeToDelete;
      public AnimationCurve spawnChance;
    }

    [SerializeField] private List<ObjectToSpawn> resourcesPrefabs = new List<ObjectToSpawn>();

    public int numberOfResources = 10;

    // Start is called before the first frame update
    public void Start()
    {
        Generate();
    }

    public void Generate()
    {
        foreach (var obj in resourcesPrefabs)
        {
            // The int overload excludes the maximum: min 2 and max 5 give 2, 3 or 4 attempts.
            int numberOfResources = Random.Range(obj.minSpawnQuantity, obj.maxSpawnQuantity);

            for (int i = 0; i < numberOfResources; i++)
            {
                var posToSpawn = GetRandomPointInsideCollider(spawnCollider);

                var randomNumber = Random.Range(0, 100);

                // The curve value at depth -y acts as a percent: a value of 30 lets the draws 0
                // through 30 pass, which is 31 of 100.
                if (randomNumber > obj.spawnChance.Evaluate(-posToSpawn.y))
                    continue;

                posToSpawn.z = 0;

                DeleteResourcesAround(posToSpawn, obj.rangeToDelete);

                Instantiate(obj.prefab, posToSpawn + obj.offset, Quaternion.Euler(Random.Range(0, obj.randomRot.x), Random.Range(0, obj.randomRot.y), Random.Range(0, obj.randomRot.z)));
            }
        }
    }

    public void DeleteResourcesAround(Vector3 pos, float range)
    {
        Collider[] resourceColliders = Physics.OverlapSphere(pos, range, maskToDelete);

        foreach (Collider col in resourceColliders)
        {
            Destroy(col.gameObject);
        }
    }

    public Vector3 GetRandomPointInsideCollider(BoxCollider boxCollider)
    {
        Vector3 extents = boxCollider.size / 2f;
        Vector3 point = new Vector3(
            Random.Range(-extents.x, extents.x),
            Random.Range(-extents.y, extents.y),
            Random.Range(-extents.z, extents.z)
        ) + boxCollider.center;

        // The point is built in the collider's local space, so its transform's position, rotation
        // and scale all apply.
        return boxCollider.transform.TransformPoint(point);
    }
}
