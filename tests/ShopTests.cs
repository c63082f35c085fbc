// The weapon shop and the level and price rules of WeaponDataTemp its cards show.
using System.Globalization;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	void OpenShop()
	{
		OpenMenu();
		Assert.True(Host.Click("BtnCustomize"));
		Host.Frames(1);
	}

	static string Money(int money)
	{
		return money.ToString("N0", CultureInfo.InvariantCulture);
	}

	[Fact]
	public void Shop_ShowsCards_BuysUpgradesSelectsAndGoesBack()
	{
		OpenShop();
		// Eight cards in WeaponType order with their level-1 data; the locked ones show their price.
		for (int i = 0; i < 8; i++)
		{
			object[] data = WeaponDataTemp.GetWeaponDataByLevel(1, (WeaponType)i);
			Assert.Equal(data[0].ToString(), Label("LblDamageNumber#" + (i + 1)));
			Assert.Equal(data[2] + "/" + data[2], Label("LblBulletNumber#" + (i + 1)));
			Assert.Equal("1", Label("LblLevelNumber#" + (i + 1)));
		}
		Assert.Null(Host.Find("LblWeaponName#9"));
		Assert.Equal(Money(WeaponDataTemp.GetMoneyToUnlockWeapon(WeaponType.BOW)), Label("LblPrice"));

		Assert.True(Host.Click("BtnPlusMoney"));
		Assert.Equal(10000, SaveManager.MyProfile.Money);
		Assert.Equal("10,000", Label("LblMoney"));

		// The bow's card is locked: selecting it offers the purchase; bought, it takes the free slot 2.
		Assert.True(Host.Click("BtnSelect#2"));
		Assert.Equal(Texts.do_you_buy, Label("LblQuestion"));
		Assert.True(Host.Click("BtnAccept"));
		Host.Frames(1);
		int money = 10000 - WeaponDataTemp.GetMoneyToUnlockWeapon(WeaponType.BOW);
		Assert.Equal(money, SaveManager.MyProfile.Money);
		Assert.Equal(Money(money), Label("LblMoney"));
		Assert.Equal(1, SaveManager.MyProfile.ListUnlockWeapon[(int)WeaponType.BOW]);
		Assert.Equal(new[] { 0, 1, -1, -1, -1 }, SaveManager.MyProfile.ListActiveWeapon);
		Assert.Equal("2", Label("LblWeaponNumberSelect#2"));

		// Pistol level 1 to 2: 10% of its unlock price 5000 plus 100 per level = 600.
		Assert.True(Host.Click("BtnUpgrade#1"));
		Assert.Equal("600", UIManager.Instance.selectWeaponManager.PanelWeaponUpgrade.GetComponent<WeaponUpgradeManager>().LblPrice.text);
		Assert.True(Host.Click("BtnAccept"));
		Host.Frames(1);
		money -= 600;
		Assert.Equal(2, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
		Assert.Equal(Money(money), Label("LblMoney"));
		Assert.Equal("2", Label("LblLevelNumber#1"));
		Assert.Equal(WeaponDataTemp.GetWeaponDataByLevel(2, WeaponType.PISTOL)[0].ToString(), Label("LblDamageNumber#1"));

		// A second tap on a selected weapon leaves its slot free; a third takes it again.
		Assert.True(Host.Click("BtnSelect#2"));
		Assert.Equal(new[] { 0, -1, -1, -1, -1 }, SaveManager.MyProfile.ListActiveWeapon);
		Assert.Null(Host.Find("LblWeaponNumberSelect#2"));
		Assert.True(Host.Click("BtnSelect#2"));
		Assert.Equal(new[] { 0, 1, -1, -1, -1 }, SaveManager.MyProfile.ListActiveWeapon);
		// The pistol's card is fixed in the first slot.
		Assert.True(Host.Click("BtnSelect#1"));
		Assert.Equal(new[] { 0, 1, -1, -1, -1 }, SaveManager.MyProfile.ListActiveWeapon);

		Assert.True(Host.Click("BtnDone"));
		Host.Frames(1);
		Assert.Null(Host.Find("SelectWeaponManager"));
		Assert.Equal(Money(money), Label("LbMoney"));
	}

	[Fact]
	public void Shop_RefusesPurchaseWithoutMoney_SixthWeapon_AndUpgradeAtTopLevel()
	{
		// Seven weapons owned (the machine gun saved as 0), five of them taken along, the pistol at the
		// top level; the shotgun is locked.
		SaveManager.MyProfile.ListUnlockWeapon = new[] { 1, 1, -1, 1, 1, 1, 1, 0 };
		SaveManager.MyProfile.ListActiveWeapon = new[] { 0, 1, 3, 4, 5 };
		SaveManager.MyProfile.SetLevel(WeaponDataTemp.LevelMax, WeaponType.PISTOL);
		SaveManager.MyProfile.Money = 5000;
		OpenShop();
		DialogInfoManager info = UIManager.Instance.selectWeaponManager.PanelDialogInfo.GetComponent<DialogInfoManager>();

		// The shotgun, the first card for sale, costs 6000.
		Assert.True(Host.Click("BtnPurchase"));
		Assert.Equal("6,000", UIManager.Instance.selectWeaponManager.PanelWeaponPurchase.GetComponent<WeaponUpgradeManager>().LblPrice.text);
		Assert.True(Host.Click("BtnAccept"));
		Assert.Equal(Texts.not_enough_money, info.ActionName.text);
		Assert.Equal(-1, SaveManager.MyProfile.ListUnlockWeapon[(int)WeaponType.SHOTGUN]);
		Assert.True(Host.Click("BtnClose"));
		Assert.Null(Host.Find("PanelDialogInfo"));

		// The rocket would be a sixth.
		Assert.True(Host.Click("BtnSelect#7"));
		Assert.Equal(Texts.limit_weapon, info.ActionName.text);
		Assert.Equal(WeaponType.ROCKET, Host.Find("WeaponLimit").transform.parent.GetComponent<WeaponInfo>().WeaponType);
		Assert.Equal(new[] { 0, 1, 3, 4, 5 }, SaveManager.MyProfile.ListActiveWeapon);
		Assert.True(Host.Click("BtnClose"));
		// With the bow's slot freed, the machine gun's card takes it.
		Assert.True(Host.Click("BtnSelect#2"));
		Assert.True(Host.Click("BtnSelect#8"));
		Assert.Equal(new[] { 0, 7, 3, 4, 5 }, SaveManager.MyProfile.ListActiveWeapon);

		// The pistol's upgrade at level 30 costs 500 + 3000, which the money covers.
		Assert.True(Host.Click("BtnUpgrade#1"));
		Assert.True(Host.Click("BtnAccept"));
		Assert.Equal(Texts.already_max_level, info.ActionName.text);
		Assert.Equal(WeaponDataTemp.LevelMax, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
		Host.Frames(1);
		Assert.Equal(5000, SaveManager.MyProfile.Money);
		Assert.Equal("5,000", Label("LblMoney"));
	}

	/// <summary>
	/// Level data: damage base + (level-1)*base/20 rounded up; magazine base + (level-1)*base/20 in
	/// whole rounds; slot 4 base - (level-1)*base/40 and slot 5 base - (level-1)*base*3/200, both cut
	/// to one decimal, on a machine with a decimal comma too; levels above 30 count as 30. Upgrade
	/// price: unlock/10 + 100*level.
	/// </summary>
	[Theory]
	[InlineData(WeaponType.PISTOL, 1, 100, 12, 10f, 1.5f, 600)]
	[InlineData(WeaponType.ROCKET, 40, 1225, 2, 13.7f, 2.8f, 6000)] // as level 30: 500+725; 1+1; 50-36.25; 5-2.175
	[InlineData(WeaponType.MACHINEGUN, 10, 109, 46, 6.2f, 2.5f, 4000, true)] // 75+33.75; 32+14; 8-1.8; 3-0.405 cut to 2.5; as a Vietnamese machine writes numbers
	public void WeaponData_ScalesByLevel_AndPricesUpgrades(WeaponType type, int level, int damage, int magazine, float speed, float range, int price, bool decimalComma = false)
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		if (decimalComma)
		{
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			CultureInfo.CurrentCulture = comma;
		}
		object[] data;
		try
		{
			data = WeaponDataTemp.GetWeaponDataByLevel(level, type);
		}
		finally
		{
			CultureInfo.CurrentCulture = old;
		}
		Assert.Equal(damage, (int)data[0]);
		Assert.Equal(magazine, (int)data[2]);
		Assert.Equal(speed, (float)data[4]);
		Assert.Equal(range, (float)data[5]);
		Assert.Equal(price, WeaponDataTemp.GetMoneyToUpgradeWeaponByLevel(level, type));
		Assert.Null(WeaponDataTemp.GetWeaponDataByLevel(0, type));
	}
}
