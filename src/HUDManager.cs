using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// In-run HUD: the five weapon slots with their bullets and reload gauges, the player's HP bar, the
/// distance, kill and coin labels, the time scale, pause, and the result screen's retry and quit.
/// The object stays active from the scene's start, as the menu reaches it through Instance before
/// a run begins.
/// </summary>
public class HUDManager : MonoBehaviour
{
    #region Variables
    public UILabel TxtDistance;
    public UILabel TxtKillNumber;
    public UILabel TxtCoin;

    /// <summary>
    /// Filled sprite whose fillAmount is the share of HP left.
    /// </summary>
    public UISprite HpBar;
    /// <summary>
    /// Re-enabled on every HP recovery so its own tween or animation replays.
    /// </summary>
    public GameObject HpUpEffect;

    /// <summary>
    /// Slot buttons, indexed like the player's WeaponList. Each holds the children "WeaponIcon"
    /// (UISprite), "LblBullet" and "LblLevel" (UILabel), "Selected" and "LevelUpEffect".
    /// </summary>
    public GameObject[] WeaponSlot;
    /// <summary>
    /// Per slot, a cover over the weapon whose fillAmount is the spent share of the clip; a reload
    /// drives it back to 0.
    /// </summary>
    public UISprite[] Gun;
    /// <summary>
    /// Per slot, shown while the clip is empty and no reload runs.
    /// </summary>
    public GameObject[] ReloadWarning;

    public GameObject PanelPause;
    public UILabel LblPauseTitle;
    public UILabel LblPauseMessage;
    public UILabel LblContinue;
    public UILabel LblQuit;

    /// <summary>
    /// Slot of the weapon in the player's hand.
    /// </summary>
    public int mCurrentWeapon = 0;
    /// <summary>
    /// Slots whose reload tween is running.
    /// </summary>
    public List<int> mReloadList = new List<int>();

    private int[] mBulletMax = new int[5];
    private float mTimeScaleBeforePause = 1f;

    public static HUDManager Instance { get; private set; }
    #endregion

    #region Implement
    void Awake()
    {
        Instance = this;
    }

    public void ChangeTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }

    public void ShowSelectWeapon()
    {
        UIManager.Instance.selectWeaponManager.gameObject.SetActive(true);
    }

    #region Weapon slots
    /// <summary>
    /// NONE hides the slot. A run starts with slot 0 in hand (PlayerEntity_Scripts.InitListWeapon),
    /// which is mCurrentWeapon on a freshly loaded scene.
    /// </summary>
    public void ChangeListWeapon(WeaponType weaponType, int level, int bulletMax, int slot)
    {
        if (weaponType == WeaponType.NONE)
        {
            WeaponSlot[slot].SetActive(false);
            return;
        }
        WeaponSlot[slot].SetActive(true);
        // For example, MACHINEGUN gives "wep_machinegun".
        FindInSlot(slot, "WeaponIcon").GetComponent<UISprite>().spriteName = "wep_" + weaponType.ToString().ToLower();
        FindInSlot(slot, "LblLevel").GetComponent<UILabel>().text = "lv." + level;
        FindInSlot(slot, "Selected").gameObject.SetActive(slot == mCurrentWeapon);
        mBulletMax[slot] = bulletMax;
        SetBullet(slot, bulletMax);
    }

    /// <summary>
    /// Slot button handler; UIButtonMessage passes the slot's own object. The player refuses the
    /// switch once dead.
    /// </summary>
    public void SelectWeapon(GameObject slotObject)
    {
        int slot = System.Array.IndexOf(WeaponSlot, slotObject);
        if (slot == mCurrentWeapon || !CharacterManager.Instance.player.ChangeWeapon(slot))
        {
            return;
        }
        FindInSlot(mCurrentWeapon, "Selected").gameObject.SetActive(false);
        mCurrentWeapon = slot;
        FindInSlot(slot, "Selected").gameObject.SetActive(true);
    }

    /// <summary>
    /// Called by the player's weapons after each shot, and with 0 when a manual reload starts.
    /// </summary>
    public void SetBulletCurrent(int bullet)
    {
        SetBullet(mCurrentWeapon, bullet);
    }

    /// <summary>
    /// Ends the reload of a slot when its gauge tween is done: clearing IsReloading refills the
    /// weapon's clip.
    /// </summary>
    public void BulletReset(int slot)
    {
        mReloadList.Remove(slot);
        WeaponBase weapon = (WeaponBase)CharacterManager.Instance.player.WeaponList[slot];
        weapon.IsReloading = false;
        SetBullet(slot, weapon.BulletCurrent);
    }

    /// <summary>
    /// The weapon has already taken its new level's data (and a full clip); a running reload keeps
    /// its gauge until BulletReset.
    /// </summary>
    public void PlayLevelUpWeaponEffect(int slot, WeaponBase weapon)
    {
        FindInSlot(slot, "LblLevel").GetComponent<UILabel>().text = "lv." + weapon.Level;
        mBulletMax[slot] = weapon.BulletMax;
        if (!mReloadList.Contains(slot))
        {
            SetBullet(slot, weapon.BulletCurrent);
        }
        GameObject effect = FindInSlot(slot, "LevelUpEffect").gameObject;
        effect.SetActive(false);
        effect.SetActive(true);
    }

    private void SetBullet(int slot, int bullet)
    {
        FindInSlot(slot, "LblBullet").GetComponent<UILabel>().text = bullet.ToString();
        Gun[slot].fillAmount = 1f - (float)bullet / mBulletMax[slot];
        ReloadWarning[slot].SetActive(bullet < 1 && !mReloadList.Contains(slot));
    }

    private Transform FindInSlot(int slot, string childName)
    {
        return Utilizer.FindChildByName(WeaponSlot[slot].transform, childName);
    }
    #endregion

    #region HP bar
    /// <summary>
    /// Clamped because a recovery may lift HP above its max.
    /// </summary>
    public void SetHpPlayerBar(float currentHp, float maxHp)
    {
        HpBar.fillAmount = Mathf.Clamp01(currentHp / maxHp);
    }

    public void SetHpPlayerBarUp(float currentHp, float maxHp)
    {
        SetHpPlayerBar(currentHp, maxHp);
        HpUpEffect.SetActive(false);
        HpUpEffect.SetActive(true);
    }

    public void ClearHpBar()
    {
        HpBar.fillAmount = 0f;
    }
    #endregion

    #region Pause and result
    /// <summary>
    /// Escape in a run. A second Escape while paused keeps the time scale saved by the first.
    /// </summary>
    public void Pause()
    {
        if (PanelPause.activeSelf)
        {
            return;
        }
        mTimeScaleBeforePause = Time.timeScale;
        ChangeTimeScale(0f);
        PanelPause.SetActive(true);
        LblPauseTitle.text = LocalizationManager.Instance.TextInGame.pause_uc;
        LblPauseMessage.text = LocalizationManager.Instance.TextInGame.do_you_quit;
        LblContinue.text = LocalizationManager.Instance.TextInGame.continue_uc;
        LblQuit.text = LocalizationManager.Instance.TextInGame.quit_uc;
    }

    /// <summary>
    /// The run goes on at the time scale it had, which is 0.55 in play and 0.4 after death.
    /// </summary>
    public void Continue()
    {
        PanelPause.SetActive(false);
        ChangeTimeScale(mTimeScaleBeforePause);
    }

    /// <summary>
    /// Reloads the scene with IsStartGame set, so UIManager.Start skips the menu and starts a run.
    /// </summary>
    public void Retry()
    {
        AudioManager.Instance.IsStartGame = true;
        Application.LoadLevel("GameScene");
    }

    /// <summary>
    /// From the pause or the result screen: the reloaded scene opens on the menu.
    /// </summary>
    public void Quit()
    {
        Application.LoadLevel("GameScene");
    }
    #endregion
    #endregion
}
