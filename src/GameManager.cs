using UnityEngine;
using System.Globalization;

/// <summary>
/// Runs a game: the run's counters, the per-frame driving of the characters and the map while it
/// plays, and its end when the player has died. Its object is inactive until MenuScreen.StartGame
/// activates it, and the camera, CharacterManager, MapManager and BackgroundManager live under it.
/// </summary>
public class GameManager : MonoBehaviour
{
    #region Variables
    public Camera gameCamera;
    public BulletBase bulletPrefab;
    public Blood bloodPrefab;
    public Cartouche cartouchePrefab;

    /// <summary>
    /// The result screen, inactive until the run ends; ResultManager.Start copies the HUD labels.
    /// </summary>
    public ResultManager resultManager;

    /// <summary>
    /// Game seconds between the player's death and the result screen, for the death clip to play.
    /// </summary>
    public float timeToShowResult = 1.5f;

    private static GameManager instance;
    /// <summary>
    /// MenuScreen.StartGame reads Instance to activate this object, before Awake has run, so until
    /// then the inactive object is looked up in the scene.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                Object[] list = Resources.FindObjectsOfTypeAll(typeof(GameManager));
                if (list.Length > 0)
                {
                    instance = list[0] as GameManager;
                }
            }
            return instance;
        }
    }

    private bool isPlay;
    /// <summary>
    /// Set by MenuScreen.StartGame once the player's weapons are built. The friends' score markers
    /// start here, as the menu's ranking could not reach the inactive MapManager; a retry's
    /// UIManager.Start makes them once more, which InitData allows by clearing the old ones first.
    /// </summary>
    public bool IsPlay
    {
        get { return isPlay; }
        set
        {
            isPlay = value;
            if (isPlay)
            {
                MapManager.Instance.Init();
                MapManager.Instance.InitData();
            }
        }
    }

    /// <summary>
    /// The player takes no damage while set.
    /// </summary>
    public bool IsDebug { get; set; }

    /// <summary>
    /// Coins picked up in this run.
    /// </summary>
    public int Money { get; set; }

    public int CountEnemyKilled { get; set; }

    /// <summary>
    /// Multiplier on the coins an enemy drops.
    /// </summary>
    public int CoinPercent { get; set; }

    /// <summary>
    /// Level of the towers; each destroyed tower raises it.
    /// </summary>
    public int LevelStage { get; set; }

    // Metres run, the furthest point reached: 10 world units a metre from x = 0, the start line.
    private int distance;
    private bool isEnded;
    #endregion

    #region Implement
    void Awake()
    {
        instance = this;
        CoinPercent = 1;
        LevelStage = 1;
    }

    /// <summary>
    /// Nothing is driven while time stands still (menu, pause), as the camera does.
    /// </summary>
    void Update()
    {
        if (!isPlay || Time.timeScale == 0)
        {
            return;
        }
        PlayerEntity_Scripts player = CharacterManager.Instance.player;
        int metres = (int)(player.transform.position.x / 10f);
        if (metres > distance)
        {
            distance = metres;
        }
        CharacterManager.Instance.DoUpdate(distance);
        MapManager.Instance.DoUpdate();

        HUDManager.Instance.TxtDistance.text = distance.ToString("N0", CultureInfo.InvariantCulture) + "m";
        HUDManager.Instance.TxtKillNumber.text = CountEnemyKilled.ToString("N0", CultureInfo.InvariantCulture);
        HUDManager.Instance.TxtCoin.text = Money.ToString("N0", CultureInfo.InvariantCulture);

        // The player saves the score and posts it in Died; the rest waits for the death clip.
        if (!isEnded && player.CurrentActionType == ActionType.DIED)
        {
            isEnded = true;
            Invoke("EndRun", timeToShowResult);
        }
    }

    public int GetDistance()
    {
        return distance;
    }

    /// <summary>
    /// Called by ScoreMap when the player passes his own record; the player starts fever time.
    /// </summary>
    public void GetNewScore()
    {
        AudioManager.Instance.PlayEffectSound(SoundEffectType.NEW_SCORE);
    }

    /// <summary>
    /// Stops the run, adds its coins and kills to the profile and shows the result.
    /// </summary>
    void EndRun()
    {
        IsPlay = false;
        SaveManager.MyProfile.Money += Money;
        SaveManager.MyProfile.SessionMoney = Money;
        SaveManager.MyProfile.CountKilledEnemy += CountEnemyKilled;
        resultManager.gameObject.SetActive(true);
    }
    #endregion
}
