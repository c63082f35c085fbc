using UnityEngine;

/// <summary>
/// Holds the run's characters: the player, the enemies, the freed hostages, and the map objects it
/// spawns ahead of the camera as the distance grows. The player, bullets, effects and spawned
/// objects all share this transform as parent, so local positions written across them line up
/// (JumpDust, Smoke, the tower's gift box, the enemies' spawn points beside the camera's).
/// </summary>
public class CharacterManager : MonoBehaviour
{
    #region Variables
    public PlayerEntity_Scripts player;

    public float playerMaxHp = 150f;

    /// <summary>
    /// Prefab names under Prefabs/Object/, indexed by EnemyType.
    /// </summary>
    private static readonly string[] ENEMY_PREFABS = { "PistolEnemy", "MachineEnemy", "ShotGunEnemy", "SniperEnemy",
        "BowEnemy", "RocketEnemy", "ShieldEnemy", "ParachuteEnemy", "RobotEnemy", "TankEnemy", "MotobikeEnemy" };

    /// <summary>
    /// Map object prefabs under Prefabs/Object/, one entry per share of the draws: fences and barrels
    /// are met most, towers least.
    /// </summary>
    private static readonly string[] MAP_OBJECT_PREFABS = { "FenceEntity", "FenceEntity", "FenceEntity", "OilEntity",
        "OilEntity", "Prison", "Prison", "HpItem", "HpItem", "LevelUpItem", "Tower" };

    private BetterList<BaseEnemy> listEnemies;
    public BetterList<BaseEnemy> ListEnemies
    {
        get { return listEnemies; }
    }

    private BetterList<CharacterEntity> listHostage;
    public BetterList<CharacterEntity> ListHostage
    {
        get { return listHostage; }
    }

    /// <summary>
    /// Spawned map objects, removed once passed. Prisons and items destroy themselves when used, and
    /// then read as null here.
    /// </summary>
    private BetterList<GameObject> listMapObjects;

    // Distance in metres at which the next enemy and the next map object spawn.
    private int nextEnemyDistance = 3;
    private int nextMapObjectDistance = 12;

    public static CharacterManager Instance { get; private set; }
    #endregion

    #region Implement
    /// <summary>
    /// The player is set up here, as MenuScreen.StartGame builds its weapons right after activating
    /// the GameManager, before any Start has run.
    /// </summary>
    void Awake()
    {
        Instance = this;
        listEnemies = new BetterList<BaseEnemy>();
        listHostage = new BetterList<CharacterEntity>();
        listMapObjects = new BetterList<GameObject>();
        player.Init(playerMaxHp);
    }

    /// <summary>
    /// Called by GameManager each frame of a run with the metres run so far.
    /// </summary>
    public void DoUpdate(int distance)
    {
        player.DoUpdate();
        // Backwards, as an enemy may delete itself from the list in its own DoUpdate.
        for (int i = listEnemies.size - 1; i >= 0; i--)
        {
            if (i < listEnemies.size)
            {
                listEnemies[i].DoUpdate();
            }
        }
        if (distance >= nextEnemyDistance)
        {
            SpawnEnemy(distance);
            nextEnemyDistance = distance + Random.Range(4, 10);
        }
        if (distance >= nextMapObjectDistance)
        {
            SpawnMapObject();
            nextMapObjectDistance = distance + Random.Range(12, 25);
        }
        RemovePassedMapObjects();
    }

    /// <summary>
    /// The enemy places itself beside the camera in Init: inputs[0] the distance as an int (its
    /// level), inputs[1] the parent.
    /// </summary>
    private void SpawnEnemy(int distance)
    {
        EnemyType enemyType = AppearanceEnemy.GetRandomEnemyType(distance);
        GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath(ENEMY_PREFABS[(int)enemyType])) as GameObject;
        go.SetActive(true);
        BaseEnemy enemy = go.GetComponent<BaseEnemy>();
        enemy.Init(distance, transform);
        listEnemies.Add(enemy);
    }

    /// <summary>
    /// Ground objects drop in where the enemies do, 85 units right of the camera; items float down on
    /// their parachutes from above the view for about 4 s, in which a running player covers about 90
    /// units, so they drop 75 to 100 units ahead to land where he arrives. Fences, barrels and towers
    /// set themselves up in OnEnable.
    /// </summary>
    private void SpawnMapObject()
    {
        int index = Random.Range(0, MAP_OBJECT_PREFABS.Length);
        GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath(MAP_OBJECT_PREFABS[index])) as GameObject;
        // Enemies and the player test these names on collision ("Fence", "Oil", "Tower"), so the
        // copy drops its "(Clone)" and the prefab's "Entity".
        go.name = MAP_OBJECT_PREFABS[index].Replace("Entity", "");
        go.transform.parent = transform;
        Vector3 cameraPosition = GameManager.Instance.gameCamera.transform.localPosition;
        BaseItem item = go.GetComponent<BaseItem>();
        if (item != null)
        {
            go.transform.localPosition = new Vector3(cameraPosition.x + Random.Range(75f, 100f), cameraPosition.y + 30, go.transform.localPosition.z);
            go.SetActive(true);
            item.Init(transform);
        }
        else
        {
            go.transform.localPosition = new Vector3(cameraPosition.x + 85, cameraPosition.y + 10, go.transform.localPosition.z);
            go.SetActive(true);
        }
        listMapObjects.Add(go);
    }

    /// <summary>
    /// Drops what lies 100 units behind the camera, as ScoreMap does with the markers. A fence or
    /// barrel left standing is still an obstruction, and a tower's gunner still an enemy, so they
    /// leave those lists first.
    /// </summary>
    private void RemovePassedMapObjects()
    {
        float leftBound = GameManager.Instance.gameCamera.transform.position.x - 100;
        for (int i = listMapObjects.size - 1; i >= 0; i--)
        {
            GameObject go = listMapObjects[i];
            if (go == null)
            {
                listMapObjects.RemoveAt(i);
            }
            else if (go.transform.position.x < leftBound)
            {
                MapManager.Instance.ListObstructions.Remove(go.transform);
                // A tower's gunner is its child "MachineEnemy", as TowerEntity finds it.
                Transform towerEnemy = Utilizer.FindChildByName(go.transform, "MachineEnemy");
                if (towerEnemy != null)
                {
                    listEnemies.Remove(towerEnemy.GetComponent<BaseEnemy>());
                    MapManager.Instance.ListObstructions.Remove(towerEnemy);
                }
                listMapObjects.RemoveAt(i);
                Destroy(go);
            }
        }
    }

    /// <summary>
    /// Called by an enemy when it has died, was passed, or ran into an obstruction it did not fight.
    /// </summary>
    public void DeleteEnemy(BaseEnemy enemy)
    {
        listEnemies.Remove(enemy);
        Destroy(enemy.gameObject);
    }

    public void AddHostage(CharacterEntity hostage)
    {
        listHostage.Add(hostage);
    }

    public void DeleteHostage(CharacterEntity hostage)
    {
        listHostage.Remove(hostage);
    }
    #endregion
}
