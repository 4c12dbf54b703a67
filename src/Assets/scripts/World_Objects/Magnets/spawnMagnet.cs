/*
 * Spawns a simple or switcher magnet prefab at this object's local position and rotation when the
 * scene starts. It can be called again to spawn another, and each new magnet gets a reference back
 * to this spawner.
 */
using UnityEngine;

public class spawnMagnet : MonoBehaviour //created so spawning the magnet is completely controlled by external forces
{

    [SerializeField] MagnetState.Type spawnThisMagnet;
    [SerializeField] GameObject simpleMagnetPrefab, switcherMagnetPrefab;
    GameObject newMagnet;

    void Start()
    {
        spawnNewMagnet();
    }

    void Update()
    {

    }

    public void spawnNewMagnet()
    {
        if (spawnThisMagnet == MagnetState.Type.Simple)
        {
            newMagnet = Instantiate(simpleMagnetPrefab, transform.localPosition, transform.rotation);
        }
        else if (spawnThisMagnet == MagnetState.Type.Switcher)
        {
            newMagnet = Instantiate(switcherMagnetPrefab, transform.localPosition, transform.rotation);
        }
        // The prefab must carry a MagnetDestroy component, whose spawnPoint receives this spawner.
        newMagnet.GetComponent<MagnetDestroy>().spawnPoint = this;
    }
}
