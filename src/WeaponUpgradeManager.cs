using UnityEngine;
using System.Globalization;

/// <summary>
/// The purchase and the upgrade panels of the weapon shop. Which of the two this is follows from
/// the panel SelectWeaponManager holds as PanelWeaponPurchase.
/// </summary>
public class WeaponUpgradeManager : MonoBehaviour
{
    #region Variables
    public UILabel LblTitle;
    public UILabel LblQuestion;
    public UILabel LblPrice;
    public UILabel LblAccept;
    public UILabel LblCancel;
    public UISprite WeaponImage;

    private WeaponInfo mWeaponInfo;
    private bool mIsPurchase;
    private int mPrice;
    #endregion

    #region Implement
    /// <summary>
    /// Called by the card (or the shop) right after it shows this panel.
    /// </summary>
    public void InitData(WeaponInfo weaponInfo)
    {
        mWeaponInfo = weaponInfo;
        mIsPurchase = gameObject == UIManager.Instance.selectWeaponManager.PanelWeaponPurchase;
        WeaponType weaponType = weaponInfo.WeaponType;
        if (mIsPurchase)
        {
            mPrice = WeaponDataTemp.GetMoneyToUnlockWeapon(weaponType);
            LblTitle.text = LocalizationManager.Instance.TextInGame.purchase_uc;
            LblQuestion.text = LocalizationManager.Instance.TextInGame.do_you_buy;
        }
        else
        {
            mPrice = WeaponDataTemp.GetMoneyToUpgradeWeaponByLevel(SaveManager.MyProfile.GetLevel(weaponType), weaponType);
            LblTitle.text = LocalizationManager.Instance.TextInGame.upgrade_uc_1line;
            LblQuestion.text = LocalizationManager.Instance.TextInGame.do_you_upgrade;
        }
        LblPrice.text = mPrice.ToString("N0", CultureInfo.InvariantCulture);
        LblAccept.text = LocalizationManager.Instance.TextInGame.accept_uc;
        LblCancel.text = LocalizationManager.Instance.TextInGame.cancel_uc;
        // The card's big image, e.g. "wep_big_shotgun".
        WeaponImage.spriteName = "wep_big_" + weaponType.ToString().ToLower();
    }

    /// <summary>
    /// Takes the money and unlocks the weapon or raises its level, then redraws the card; the shop
    /// sees the money change and refreshes its label. A refusal goes through the info dialog.
    /// </summary>
    public void Accept()
    {
        gameObject.SetActive(false);
        WeaponType weaponType = mWeaponInfo.WeaponType;
        int level = SaveManager.MyProfile.GetLevel(weaponType);
        if (!mIsPurchase && level >= WeaponDataTemp.LevelMax)
        {
            ShowInfo(LocalizationManager.Instance.TextInGame.already_max_level);
            return;
        }
        if (SaveManager.MyProfile.Money < mPrice)
        {
            ShowInfo(LocalizationManager.Instance.TextInGame.not_enough_money);
            return;
        }
        SaveManager.MyProfile.Money -= mPrice;
        if (mIsPurchase)
        {
            // 1, as the pistol's; any value above -1 counts as owned.
            int[] listUnlockWeapon = SaveManager.MyProfile.ListUnlockWeapon;
            listUnlockWeapon[(int)weaponType] = 1;
            SaveManager.MyProfile.ListUnlockWeapon = listUnlockWeapon;
            AudioManager.Instance.PlayEffectSound(SoundEffectType.UNLOCK);
        }
        else
        {
            level++;
            SaveManager.MyProfile.SetLevel(level, weaponType);
            AudioManager.Instance.PlayEffectSound(SoundEffectType.UPGRADE);
        }
        // Null panels and buttons keep the card's own; a bought card hides its lock and price and
        // takes a free slot.
        mWeaponInfo.InitData(weaponType, level, 0, null, null, null, null, null);
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }

    private void ShowInfo(string message)
    {
        GameObject panelDialogInfo = UIManager.Instance.selectWeaponManager.PanelDialogInfo;
        panelDialogInfo.SetActive(true);
        AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);
        panelDialogInfo.GetComponent<DialogInfoManager>().ActionName.text = message;
    }
    #endregion
}
