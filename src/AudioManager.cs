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
        MasterAudio.PlaySound(WeaponSoundName(weaponType) + "_shot");
    }

    public void PlayReloadSound(WeaponType weaponType)
    {
        MasterAudio.PlaySound(WeaponSoundName(weaponType) + "_reload");
    }

    /// <summary>
    /// Blast bullets explode with their weapon's sound; the fence, the tower and the oil barrel (as
    /// ROCKET) with theirs.
    /// </summary>
    public void PlayExplodeSound(WeaponType weaponType)
    {
        MasterAudio.PlaySound(WeaponSoundName(weaponType) + "_explode");
    }

    /// <summary>
    /// A weapon's sound name, its type in lower case. TANK_ROCKET shares its value with WEAPON_MAX,
    /// the name ToString gives for it, so the tank's rocket is named here.
    /// </summary>
    public static string WeaponSoundName(WeaponType weaponType)
    {
        return weaponType == WeaponType.TANK_ROCKET ? "tank_rocket" : weaponType.ToString().ToLower();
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
    /// frame while on screen, and their sound groups' retrigger limit in the audio set-up keeps a
    /// sound from starting again while it still sounds. Only running (their engines), the player's
    /// jump, rush and reload warning, and dying have sounds.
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
        string owner = isEnemy ? enemyType.ToString().ToLower().Replace("_enemy", "") : characterType.ToString().ToLower();
        string action = actionType == ActionType.RUN_FORWARD ? "run" : actionType.ToString().ToLower();
        MasterAudio.PlaySound(owner + "_" + action);
    }
}
