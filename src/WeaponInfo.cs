/*
 * Fills one weapon card in the weapon selection UI and routes its buttons. InitData records the
 * weapon type, level and slot number and copies the weapon's stats from WeaponDataTemp into the
 * inherited WeaponStatus properties. It also hides the purchase controls once the weapon is
 * unlocked and stores the upgrade and purchase panels. SetObject then writes the card's image and
 * labels, found by child name, and SetLocalText greys out actions the player cannot afford. The
 * purchase and upgrade methods open their panel's WeaponUpgradeManager with this card.
 */
using UnityEngine;
using System.Globalization;
public class WeaponInfo : WeaponStatus
{
    public UILabel lbUpgrade;
    public UILabel lbPurchase;
    private GameObject mPanelWeaponUpgrade;
    private GameObject mPanelWeaponPurchase;
    private GameObject WeaponLock;
    private Transform PricePurchase;
    private WeaponType mWeaponType;
    private UIButtonMessage BtnUpgrade;
    private UIButtonMessage BtnPurchase;
    /// <summary>
    /// The slot number shown on the card; 0 leaves the selection badge unchanged.
    /// </summary>
    private int mNumberSort;
    private int mLevel;
    public WeaponType WeaponType
    {
        get {
            return this.mWeaponType;
        }
        set{
            this.mWeaponType = value;
        }
    }
    public int NumberSort
    {
        get
        {
            return this.mNumberSort;
        }
        set
        {
            this.mNumberSort = value;
        }
    }
    public int Level
    {
        get
        {
            return this.mLevel;
        }
        set
        {
            this.mLevel = value;
        }
    }
    public void InitData(WeaponType weaponType,int level, int numberSort, GameObject PanelWeaponUpgrade,GameObject PanelWeaponPurchase,UIButtonMessage btnPurchase,UIButtonMessage btnUpgrade,GameObject weaponLock)
    {
        // The PricePurchase child is looked up once and kept for later calls.
        if (PricePurchase == null)
		{
            PricePurchase=Utilizer.FindChildByName(this.transform,"PricePurchase");
		}
        // Null arguments keep the references from an earlier call, so a card can be initialized
        // again without passing its buttons.
        if (btnPurchase != null)
        {
            WeaponLock = weaponLock;
            BtnPurchase = btnPurchase;
        }
        if (BtnPurchase == null && PricePurchase != null)
        {
            PricePurchase.gameObject.SetActive(false);
        }
        if (btnUpgrade != null)
        {
            BtnUpgrade = btnUpgrade;
        }
        int[] listUnlockWeapon = SaveManager.MyProfile.ListUnlockWeapon;
        int[] listActiveWeapon = SaveManager.MyProfile.ListActiveWeapon;

        // ListUnlockWeapon is indexed by the enum value, and anything above -1 marks the weapon
        // unlocked. This branch runs only while the purchase button is still visible, so it hides
        // the lock, button and price once. If ListActiveWeapon has any empty (-1) slot, the weapon
        // is also selected.
        if (listUnlockWeapon[(int)weaponType] > -1 && BtnPurchase != null && BtnPurchase.gameObject.activeSelf)
        {
            WeaponLock.gameObject.SetActive(false);
            // Clearing the parameter keeps this call from storing the purchase panel further down.
            PanelWeaponPurchase = null;
            BtnPurchase.gameObject.SetActive(false);

            PricePurchase.gameObject.SetActive(false);
            for (int i = 0; i < listActiveWeapon.Length; i ++)
            {
                if (listActiveWeapon[i] == -1)
                {
                    WeaponSelect();
                    break;
                }
            }
            
        }
        
        this.mWeaponType = weaponType;
        mLevel = level;
        this.mNumberSort = numberSort;
        // Array positions used: 0 attack, 2 bullet max, 4 time to next attack, 5 reload time. Each
        // cast must match the boxed type stored there, or it throws InvalidCastException.
        object[] weaponData = WeaponDataTemp.GetWeaponDataByLevel(level, weaponType);      
        Attack = (int)weaponData[0];       
        TimeToNextAttack = (float)weaponData[4];
        BulletMax = (int)weaponData[2];
        ReloadTime = (float)weaponData[5];
        if (PanelWeaponUpgrade != null)
        {
            this.mPanelWeaponUpgrade = PanelWeaponUpgrade;
        }
        if (PanelWeaponPurchase != null)
        {
            this.mPanelWeaponPurchase = PanelWeaponPurchase;
        }
        SetObject();
        SetLocalText();
    }

    public void SetLocalText()
    {
        if (lbUpgrade != null)
        {
            lbUpgrade.text = LocalizationManager.Instance.TextInGame.upgrade_uc_2line;
            // If the upgrade cost for the current level is more than the player's money, the label
            // turns grey; otherwise it gets the RGB 204, 198, 125 tint.
            if (WeaponDataTemp.GetMoneyToUpgradeWeaponByLevel(mLevel, mWeaponType) > SaveManager.MyProfile.Money)
            {
                lbUpgrade.color = Color.gray;
            }
            else
            {
                lbUpgrade.color = new Color32(204, 198, 125, 255);
            }
        }
        if (lbPurchase != null)
        {
            lbPurchase.text = LocalizationManager.Instance.TextInGame.purchase_uc;
            if (WeaponDataTemp.GetMoneyToUnlockWeapon(mWeaponType) > SaveManager.MyProfile.Money)
            {
                lbPurchase.color = Color.gray;
            }
            else
            {
                lbPurchase.color = new Color32(204, 198, 125, 255);
            }
        }
    }
    public void SetObject()
    {
        if (mNumberSort != 0)
        {
            UISprite weaponSelected = Utilizer.FindChildByName(this.transform, "WeaponSelected").GetComponent<UISprite>();
            weaponSelected.gameObject.SetActive(true);
            ChangeLbl("LblWeaponNumberSelect",mNumberSort.ToString());
        }
		UISprite imageWeapon=Utilizer.FindChildByName(this.transform, "WeaponImage").GetComponent<UISprite>();
		// The sprite name comes from the lower-cased enum name, so SHOTGUN becomes
		// "wep_big_shotgun".
		imageWeapon.spriteName="wep_big_"+this.mWeaponType.ToString().ToLower();
		imageWeapon.MakePixelPerfect();
        string weaponName=string.Empty;			
        // A type without a case gets an empty name label.
        switch(mWeaponType)
        {
			case WeaponType.BOW:
				weaponName=LocalizationManager.Instance.TextInGame.bow;
				break;
			case WeaponType.CHAINSAW:
				weaponName=LocalizationManager.Instance.TextInGame.chainsaw;
				break;
			case WeaponType.GRENADE:
				weaponName=LocalizationManager.Instance.TextInGame.grenade;
				break;
			case WeaponType.KNIFE:
				weaponName=LocalizationManager.Instance.TextInGame.knife;
				break;
            case WeaponType.MACHINEGUN:
                weaponName=LocalizationManager.Instance.TextInGame.machinegun;
                break;
            case WeaponType.PISTOL:
                weaponName=LocalizationManager.Instance.TextInGame.pistol;
                break;
			case WeaponType.ROCKET:
				weaponName=LocalizationManager.Instance.TextInGame.rocket;
				break;
			case WeaponType.SHOTGUN:
				weaponName=LocalizationManager.Instance.TextInGame.shotgun;
				break;
			case WeaponType.SHURIKEN:
				weaponName=LocalizationManager.Instance.TextInGame.shuriken;
				break;
			case WeaponType.SNIPER:
				weaponName=LocalizationManager.Instance.TextInGame.sniper;
				break;
        }
		ChangeLbl("LblWeaponName",weaponName);
		
		//if there is 1 Label lv. and lv number then dont have ugrade button
        if(Utilizer.FindChildByName(transform,"LblLevelNumber") == null)
        {
            ChangeLbl("LblLevel", "lv." + mLevel);
        }
        else
        {
            ChangeLbl("LblLevelNumber", mLevel.ToString());
        }

        ChangeLbl("LblBulletNumber", BulletMax + "/" + BulletMax);
        ChangeLbl("LblDamageNumber", Attack.ToString());
        // A reload time of 0 shows as "-" instead of "0s".
        if (ReloadTime == 0) { ChangeLbl("LblReloadTime", "-"); }
        else { ChangeLbl("LblReloadTime", ReloadTime.ToString() + "s"); }
        ChangeLbl("LblShotNumber", BulletMax.ToString());
        ChangeLbl("LblSpeedNumber",TimeToNextAttack.ToString());


        // Points the button at this card so its message reaches this object's methods.
        if (mPanelWeaponUpgrade != null)
        {
            BtnUpgrade.target = this.gameObject;
        }
        if (mPanelWeaponPurchase != null)
		{
            ChangeLbl("LblPrice", WeaponDataTemp.GetMoneyToUnlockWeapon(mWeaponType).ToString());
            BtnPurchase.target = this.gameObject;
		}
		
    }
    private void ChangeLbl(string lblName,string text)
    {
        // Prices get thousands separators, so "15000" becomes "15,000"; the text must parse as an
        // int. Labels not found under the card are skipped.
        if (lblName.Equals("LblPrice"))
        {
            int number = int.Parse(text);
            text = number.ToString("N0",CultureInfo.InvariantCulture);
        }
        Transform labelTransform=Utilizer.FindChildByName(this.transform, lblName);
        if(labelTransform!=null)
        {
            UILabel lbl = labelTransform.GetComponent<UILabel>();
            lbl.text = text;
        }
    }
    public void PurchaseCurrentWeapon()
    {
        mPanelWeaponPurchase.SetActive(true);
        mPanelWeaponPurchase.GetComponent<WeaponUpgradeManager>().InitData(this);
    }

    public void UpgradeCurrentWeapon()
    {     
        mPanelWeaponUpgrade.SetActive(true);
        mPanelWeaponUpgrade.GetComponent<WeaponUpgradeManager>().InitData(this);
    }

    public void WeaponSelect()
    {
        // Relies on the card sitting exactly three levels below the object that holds
        // SelectWeaponManager.
        this.transform.parent.parent.parent.GetComponent<SelectWeaponManager>().WeaponSelect(this.WeaponType);
    }
}
