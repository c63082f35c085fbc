/*
 * Drives the weapon selection screen: it builds eight weapon slots from a prefab, shows which
 * weapons are unlocked and which are picked for play, and lets the player toggle picks. The unlock
 * and active-weapon arrays are read from SaveManager.MyProfile, edited in place and written back
 * through its setters, with weapon index i matching WeaponType i and slot i. Start must run before
 * WeaponSelect or ShowSelected, because it allocates the per-slot object arrays those methods
 * index. Update watches the profile's money, so money changes made from other panels refresh the
 * money label and every slot's texts.
 */
using UnityEngine;

using System.Globalization;

public class SelectWeaponManager : MonoBehaviour {
    public UILabel lbTitle;
    public UILabel lbInfo;
    public UILabel lbDone;
    public GameObject PanelWeaponUpgrade;
    public GameObject PanelWeaponPurchase;
    public GameObject PanelDialogInfo;

    /// <summary>
    /// Holds the last money value shown; Update compares the profile against it to detect changes
    /// made elsewhere.
    /// </summary>
    private int mPlayerMoney;
    private WeaponInfo[] ListWeaponInfo;
    private GameObject[] ListWeaponObj;
    private GameObject[] ListWeaponLimit;
    private GameObject[] ListWeaponLock;

    /// <summary>
    /// Holds the per-weapon unlock state indexed by WeaponType; a value above -1 means the weapon
    /// is unlocked.
    /// </summary>
    private int[] listWeaponUnlock;
    /// <summary>
    /// Holds the ordered pick list: each entry is a WeaponType index or -1 for an empty position,
    /// and position 0 holds the pistol.
    /// </summary>
    private int[] listWeaponSelected;


    void Start() {
        ListWeaponInfo = new WeaponInfo[8];
        ListWeaponObj = new GameObject[8];
        ListWeaponLimit = new GameObject[8];
        ListWeaponLock = new GameObject[8];

        GameObject weaponSlotPrefab = MyPrefabManager.GetObjectPrefabPath("Weapon/WeaponBase") as GameObject;
        if (weaponSlotPrefab == null) {
            Debug.Log(weaponSlotPrefab);
            return;
        }
        UIGrid grid = Utilizer.FindChildByName(transform, "UIGrid").GetComponent<UIGrid>();
        // The grid is kept inactive while the slots are added and is reactivated once they are all
        // filled in.
        grid.gameObject.SetActive(false);
        listWeaponUnlock = SaveManager.MyProfile.ListUnlockWeapon;
        for (int i = 0; i < 8; i++) {
            
            GameObject weaponSlot = Instantiate(weaponSlotPrefab) as GameObject;
            weaponSlot.transform.parent = grid.transform;
            weaponSlot.transform.localScale = Vector3.one;
            weaponSlot.transform.localEulerAngles = Vector3.zero;
            weaponSlot.transform.localPosition = Vector3.zero;
            UIButtonMessage BtnPurchase = Utilizer.FindChildByName(weaponSlot.transform, "BtnPurchase").GetComponent<UIButtonMessage>();
            UIButtonMessage BtnUpgrade = Utilizer.FindChildByName(weaponSlot.transform, "BtnUpgrade").GetComponent<UIButtonMessage>();
            ListWeaponObj[i] = Utilizer.FindChildByName(weaponSlot.transform, "WeaponSelected").gameObject;
            ListWeaponLimit[i] = Utilizer.FindChildByName(weaponSlot.transform, "WeaponLimit").gameObject;
            ListWeaponLock[i] = Utilizer.FindChildByName(weaponSlot.transform, "WeaponLock").gameObject;
            ListWeaponInfo[i] = weaponSlot.GetComponent<WeaponInfo>();
            // Slot 0 counts as owned whatever the profile says. Owned weapons get no purchase
            // panel or button, so only locked slots can open the purchase flow.
            if (listWeaponUnlock[i] > -1 || i == 0) {
                BtnPurchase.gameObject.SetActive(false);
                ListWeaponInfo[i].InitData((WeaponType)i, SaveManager.MyProfile.GetLevel((WeaponType)i), 0, PanelWeaponUpgrade, null, null, BtnUpgrade, ListWeaponLock[i]);
            } else {
                
                ListWeaponInfo[i].InitData((WeaponType)i, SaveManager.MyProfile.GetLevel((WeaponType)i), 0, PanelWeaponUpgrade, PanelWeaponPurchase, BtnPurchase, BtnUpgrade, ListWeaponLock[i]);
            }
        }

        mPlayerMoney = SaveManager.MyProfile.Money;
        ChangeLbl(transform, "LblMoney", mPlayerMoney.ToString());
        
        grid.gameObject.SetActive(true);

        ShowSelected();

        SetLocalText();

        GoogleAnalyticsV3.instance.LogScreen("Select Weapon");
    }

    private void SetLocalText() {
        lbTitle.text = LocalizationManager.Instance.TextInGame.choose_your_weapons;
        lbInfo.text = LocalizationManager.Instance.TextInGame.you_can;
        lbDone.text = LocalizationManager.Instance.TextInGame.done;
    }

    void Update() {
        if (SaveManager.MyProfile.Money != mPlayerMoney) {
            foreach (WeaponInfo item in ListWeaponInfo) {
                item.SetLocalText();
            }
            mPlayerMoney = SaveManager.MyProfile.Money;
            ChangeLbl(transform, "LblMoney", mPlayerMoney.ToString());
        }
    }

    private void ChangeLbl(Transform target, string lblName, string text) {
        // Money is reformatted with invariant thousands separators, for example "1234567" becomes
        // "1,234,567", so the text for this label must be a plain integer string.
        if (lblName.Equals("LblMoney")) {
            
            int value=int.Parse(text);
            text = value.ToString("N0", CultureInfo.InvariantCulture);
        }
        Transform lblTransform = Utilizer.FindChildByName(target, lblName);
        if (lblTransform != null) {
            UILabel label = lblTransform.GetComponent<UILabel>();
            label.text = text;
        }
    }

    public void WeaponSelect(WeaponType weaponType) {
        // The pistol is fixed in the first slot and cannot be toggled.
        if (weaponType == WeaponType.PISTOL) return;
        listWeaponSelected = SaveManager.MyProfile.ListActiveWeapon;
        listWeaponUnlock = SaveManager.MyProfile.ListUnlockWeapon;
        // A stored value below 0 opens the purchase panel; as in the grid, -1 is locked.
        if (listWeaponUnlock[(int)weaponType] < 0) {
            PanelWeaponPurchase.SetActive(true);
            PanelWeaponPurchase.GetComponent<WeaponUpgradeManager>().InitData(ListWeaponInfo[(int)weaponType]);
            AudioManager.Instance.PlayEffectSound(SoundEffectType.BUTTON_PUSH);
        } else {
            
            // First pass: if the weapon is already picked, its position is cleared to -1, which
            // toggles it off, and the markers are redrawn.
            for (int i = 0; i < listWeaponSelected.Length; i++) {
                if ((int)weaponType == listWeaponSelected[i]) {
                    listWeaponSelected[i] = -1;
                    SaveManager.MyProfile.ListActiveWeapon = listWeaponSelected;

                    AudioManager.Instance.PlayEffectSound(SoundEffectType.WEAPON_SELECT);
                    ShowSelected();
                    return;
                }
            }
            // Second pass: the weapon fills the first empty position, so picks take the lowest
            // free position; for example, with [0,3,-1,-1], picking weapon 5 gives [0,3,5,-1].
            for (int i = 0; i < listWeaponSelected.Length; i++) {
                if (listWeaponSelected[i] == -1) {
                    listWeaponSelected[i] = (int)weaponType;
                    SaveManager.MyProfile.ListActiveWeapon = listWeaponSelected;

                    AudioManager.Instance.PlayEffectSound(SoundEffectType.WEAPON_SELECT);
                    ShowSelected();
                    return;
                }
            }
                    
           
            // No empty position remains, so an info dialog with the limit text opens and this
            // slot's limit marker is shown; nothing is written to the profile.
            PanelDialogInfo.SetActive(true);
            AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);
             
            PanelDialogInfo.GetComponent<DialogInfoManager>().ActionName.text = LocalizationManager.Instance.TextInGame.limit_weapon;
            ListWeaponLimit[(int)weaponType].SetActive(true);
        }
    }

    /// <summary>
    /// Redraws the selection markers from the profile and normalises both arrays before writing
    /// them back.
    /// </summary>
    private void ShowSelected() {
        
        listWeaponUnlock = SaveManager.MyProfile.ListUnlockWeapon;

        listWeaponSelected = SaveManager.MyProfile.ListActiveWeapon;
         
        // Every selection and limit marker is hidden first; lock markers are only cleared for
        // unlocked weapons and are never re-shown here.
        for (int i = 0; i < ListWeaponObj.Length; i++) {

            ListWeaponObj[i].SetActive(false);

            ListWeaponLimit[i].SetActive(false);

            if (listWeaponUnlock[i] > -1) {

                ListWeaponLock[i].SetActive(false);
            }
        }
        // Position 0 is forced to the pistol and the pistol is marked unlocked, so whatever the
        // stored data holds, the first pick is always weapon 0.
        listWeaponSelected[0] = 0;
        listWeaponUnlock[0] = 1;
        SaveManager.MyProfile.ListActiveWeapon = listWeaponSelected;
        
        ListWeaponObj[listWeaponSelected[0]].SetActive(true);

        ListWeaponLimit[listWeaponSelected[0]].SetActive(false);

        ListWeaponLock[listWeaponSelected[0]].SetActive(false);

        ChangeLbl(ListWeaponObj[listWeaponSelected[0]].transform, "LblWeaponNumberSelect", 1.ToString());

        // Each remaining pick shows its marker numbered by its position plus one, and a pick that
        // points to a locked weapon is cleared to -1. For example, [0,4,2] with weapon 4 locked
        // leaves [0,-1,2], with weapon 2 labelled 3.
        for (int i = 0; i < listWeaponSelected.Length; i++) {

            if ((listWeaponSelected[i] > -1) && (listWeaponUnlock[listWeaponSelected[i]] > -1)) {
                ListWeaponObj[listWeaponSelected[i]].SetActive(true);
                ChangeLbl(ListWeaponObj[listWeaponSelected[i]].transform, "LblWeaponNumberSelect", (i+ 1).ToString());
            }
            else {
                listWeaponSelected[i]=-1;
            }
        }
        SaveManager.MyProfile.ListActiveWeapon = listWeaponSelected;
        SaveManager.MyProfile.ListUnlockWeapon = listWeaponUnlock;
    }
    
    public void SelectDone() {
        gameObject.SetActive(false);
        UIManager.Instance.menuScreen.gameObject.SetActive(true);
    }

    public void InitListWeapon() {
        gameObject.SetActive(false);
        CharacterManager.Instance.player.InitListWeapon();
    }

    /// <summary>
    /// Adds a fixed 10000 to the profile money and updates the label at once, so Update sees no
    /// change and does not refresh the slot texts.
    /// </summary>
    public void PlusMoney() {
        SaveManager.MyProfile.Money += 10000;
        mPlayerMoney = SaveManager.MyProfile.Money;
        ChangeLbl(transform, "LblMoney", mPlayerMoney.ToString());
    }
}
