using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Picks the sound for each game event and plays it through Master Audio. Lives on the title scene
/// and is kept across scene loads, so IsStartGame carries a retry from one game scene to the next.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    /// <summary>
    /// Set before the game scene loads again for a retry: the new scene then starts a run at once
    /// instead of showing the menu.
    /// </summary>
    public bool IsStartGame { get; set; }

    /// <summary>
    /// Action of the last sound per enemy type (IDLE, which has none, before the first). Vehicles
    /// ask for their sound every frame while on screen, so a sound plays again only after another
    /// sound of that type came between.
    /// </summary>
    private ActionType[] lastEnemyAction = new ActionType[System.Enum.GetValues(typeof(EnemyType)).Length];

    void Awake()
    {
        // The title scene holding this object may load again; the first one stays.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Sound groups are named after the effect, e.g. "coin", "button_push".
    /// </summary>
    public void PlayEffectSound(SoundEffectType soundEffectType)
    {
        MasterAudio.PlaySound(soundEffectType.ToString().ToLower());
    }

    /// <summary>
    /// Weapon groups are named after the weapon, e.g. "pistol_shot", the shot the settings preview.
    /// </summary>
    public void PlayWeaponAttackSound(WeaponType weaponType)
    {
        MasterAudio.PlaySound(weaponType.ToString().ToLower() + "_shot");
    }

    public void PlayReloadSound(WeaponType weaponType)
    {
        MasterAudio.PlaySound(weaponType.ToString().ToLower() + "_reload");
    }

    /// <summary>
    /// Blast bullets explode with their weapon's sound; the fence, the tower and the oil barrel (as
    /// ROCKET) with theirs.
    /// </summary>
    public void PlayExplodeSound(WeaponType weaponType)
    {
        MasterAudio.PlaySound(weaponType.ToString().ToLower() + "_explode");
    }

    /// <summary>
    /// A bullet striking steel: vehicles, robots, shields, fences and oil barrels.
    /// </summary>
    public void PlayBulletSound()
    {
        MasterAudio.PlaySound("bullet_hit");
    }

    /// <summary>
    /// The player calls this when its action changes; the tank, robot and motobike call it every
    /// frame while on screen. Only running (their engines), the player's jump, rush and reload
    /// warning, and dying have sounds.
    /// </summary>
    public void PlayActionSound(CharacterType characterType, EnemyType enemyType, ActionType actionType)
    {
        bool isEnemy = characterType == CharacterType.ENEMY;
        switch (actionType)
        {
            case ActionType.RUN_FORWARD:
                if (!isEnemy)
                {
                    return;
                }
                break;
            case ActionType.JUMP_START:
            case ActionType.RUSH:
            case ActionType.RELOAD_WARNING:
            case ActionType.DIED:
                break;
            default:
                return;
        }
        // Checked before any name is built, as the vehicles call this every frame.
        if (isEnemy)
        {
            if (lastEnemyAction[(int)enemyType] == actionType)
            {
                return;
            }
            lastEnemyAction[(int)enemyType] = actionType;
        }
        string owner = isEnemy ? enemyType.ToString().ToLower().Replace("_enemy", "") : characterType.ToString().ToLower();
        string action = actionType == ActionType.RUN_FORWARD ? "run" : actionType.ToString().ToLower();
        MasterAudio.PlaySound(owner + "_" + action);
    }
}
