/*
 * Creates the platform manager objects at startup by cloning serialized prefab references. Awake
 * clones only the GOG Galaxy manager.
 */
using UnityEngine;

public class LauncherPlatformManager : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private SteamManager steamManager = null;
    [SerializeField]
    private GogGalaxyManager gogGalaxyManager = null;

    #endregion

    #region Properties

    private SteamManager SteamManager
    {
        get
        {
            return steamManager;
        }

        set
        {
            steamManager = value;
        }
    }

    private GogGalaxyManager GogGalaxyManager
    {
        get
        {
            return gogGalaxyManager;
        }

        set
        {
            gogGalaxyManager = value;
        }
    }

    #endregion

    #region Methods

    private void Awake()
    {
        SpawnGogGalaxyManager();
    }

    private void SpawnSteamManager()
    {
        Debug.Log("Spawning SteamManager");
        SpawnManager(SteamManager);
    }

    private void SpawnGogGalaxyManager()
    {
        Debug.Log("Spawning GogGalaxyManager");
        SpawnManager(GogGalaxyManager);
    }

    private void SpawnManager<T>(T manager) where T : MonoBehaviour
    {
        // The clone is created without a parent, so the local values set below are world values.
        // It ends up at the origin with unit scale and no rotation, whatever this object's
        // transform is.
        T localClone = (T)Instantiate(manager, transform.position, transform.rotation);
        // Copying the prefab name drops the suffix Unity appends to cloned objects.
        localClone.name = manager.name;
        localClone.transform.localPosition = Vector3.zero;
        localClone.transform.localScale = Vector3.one;
        localClone.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    #endregion
}
