// Map objects met on the run: obstructions, items, coins, prisons and the friends' score markers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : InRunTest
{
	/// <summary>
	/// A map object as CharacterManager drops it: the copy renamed, under CharacterManager, then
	/// switched on (fences, barrels, towers set up in OnEnable; items in Init). dx, dy from the player.
	/// </summary>
	GameObject Drop(string prefab, string name, float dx, float dy)
	{
		GameObject go = UnityEngine.Object.Instantiate(MyPrefabManager.GetObjectPrefabPath(prefab)) as GameObject;
		go.name = name;
		go.transform.parent = CharacterManager.Instance.transform;
		go.transform.position = Player.transform.position + new Vector3(dx, dy, 0);
		go.SetActive(true);
		if (go.GetComponent<BaseItem>() != null) go.GetComponent<BaseItem>().Init(CharacterManager.Instance.transform);
		return go;
	}

	/// <summary>
	/// Signed in as "me" with that score board (id, name, score), a run from the menu.
	/// </summary>
	void SignedInRun(params object[] scores)
	{
		SignIn("me", scores);
		OpenMenu();
		Assert.True(Host.Click("BtnLoginFB"));
		Host.Frames(30);
		Assert.True(Host.Click("BtnPlay"));
		Host.Frames(120);
	}

	static CoinEntity Coin()
	{
		CoinEntity[] coins = UnityEngine.Object.FindObjectsOfType<CoinEntity>();
		return coins.Length > 0 ? coins[0] : null;
	}

	// While the player runs, CharacterManager drops a map object from 12 m on, every 12 to 25 m, ahead
	// of him (fences, barrels, prisons and towers on the ground right of the view, HP and level-up
	// items from above), and removes what lies 100 units behind the camera.
	[Fact]
	public void MapObjectsComeAheadAndGoWhenPassed()
	{
		string[] names = { "Fence", "Oil", "Prison", "Tower", "HpItem", "LevelUpItem" };
		Run(WeaponType.PISTOL);
		List<GameObject> objects = new List<GameObject>();
		RunOn(150, () => {
			foreach (Transform child in CharacterManager.Instance.transform)
				if (Array.IndexOf(names, child.name) >= 0 && !objects.Contains(child.gameObject))
				{
					objects.Add(child.gameObject);
					Assert.True(child.position.x > Player.transform.position.x);
				}
		});
		Assert.NotEmpty(objects);
		float camera = GameManager.Instance.gameCamera.transform.position.x;
		Assert.All(objects, o => Assert.True(o == null || o.transform.position.x >= camera - 100));
	}

	// Obstructions: a fence, an oil barrel or a tower holds the running player; a rocket
	// breaks it and the way is free. The barrel blows up what stands by it (its attack 500 by the
	// rule attack/2 - defence/4), the tower raises the stage and drops a gift box worth
	// LevelStage * 1000 coins to the player who runs into it.
	[Theory]
	[InlineData("FenceEntity", "Fence", "fence_explode")]
	[InlineData("OilEntity", "Oil", "rocket_explode")]
	[InlineData("Tower", "Tower", "tower_explode")]
	public void ObstructionsHoldTheRunnerUntilBroken(string prefab, string name, string sound)
	{
		SaveManager.MyProfile.SetLevel(30, WeaponType.ROCKET);
		Run(WeaponType.ROCKET);
		GameObject obj = Drop(prefab, name, 15, 5);
		Host.Frames(60);
		Host.Joystick(1, 0);
		Host.Frames(120);
		Host.Joystick(0, 0);
		Assert.True(Player.ForceStop);
		Assert.True(Player.transform.position.x < obj.transform.position.x);
		PistolEnemy enemy = null;
		if (name == "Oil")
		{
			enemy = Spawn<PistolEnemy>("PistolEnemy", 0);
			PlaceAhead(enemy, obj.transform.position.x - Player.transform.position.x + 3);
			enemy.TimeToNextShoot = float.MaxValue;
		}
		string sounds = Output(() => { TapAt(obj.transform.position); Host.Frames(120); });
		Assert.Equal(ActionType.DIED, obj.GetComponent<CharacterEntity>().CurrentActionType);
		Assert.Contains("play " + sound, sounds);
		if (enemy != null) Assert.Equal(95 - (500 / 2f - 10 / 4f), enemy.CurrentHp, 3);
		if (name == "Tower") Assert.Equal(2, GameManager.Instance.LevelStage);
		Host.Joystick(1, 0);
		Host.Frames(200);
		Assert.False(Player.ForceStop);
		Assert.True(Player.transform.position.x > obj.transform.position.x + 10);
		if (name == "Tower")
		{
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<BoxGift>());
			Assert.True(GameManager.Instance.Money >= 2 * 1000);
		}
	}

	// Items and coins: an HP item falling on the player restores 25, 50 or 100% of the
	// maximum; a level-up item raises the weapon's level in the profile and in hand; a killed
	// enemy's coin is picked up by running into it and shows in the coin counter.
	[Fact]
	public void ItemsAndCoinsArePickedUp()
	{
		Run(WeaponType.PISTOL);
		Player.CurrentHp = 50;
		Drop("HpItem", "HpItem", 0, 5);
		Drop("LevelUpItem", "LevelUpItem", 0, 9);
		Host.Frames(150);
		Assert.Contains(Player.CurrentHp, new[] { 50 + 150 * 0.25f, 50 + 150 * 0.5f, 150 });
		Assert.Equal(2, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
		Assert.Equal(2, Player.CurrentWeapon.Level);
		Assert.Contains("LblLevel: lv.2", Host.ScreenText());
		PistolEnemy enemy = Spawn<PistolEnemy>("PistolEnemy", 0);
		PlaceAhead(enemy, 10);
		enemy.GetShootAtContact(1000, enemy.transform.localPosition);
		int value = Coin().Money;
		Host.Joystick(1, 0);
		Host.Frames(100);
		Assert.Equal(value, GameManager.Instance.Money);
		Assert.Contains("TxtCoin: " + value, Host.ScreenText());
	}

	// Prison: running into a cage frees its hostage (the jail sound, 20% of the player's
	// HP back), who follows the player, shoots the enemies and, beaten, runs home.
	[Fact]
	public void PrisonFreesAHostageWhoFightsAndGoesHome()
	{
		Run(WeaponType.PISTOL);
		Player.CurrentHp = 100;
		GameObject prison = Drop("Prison", "Prison", 12, 3);
		Hostage hostage = Utilizer.FindChildByName(prison.transform, "Hostage").GetComponent<Hostage>();
		Host.Frames(30);
		Host.Joystick(1, 0);
		string sounds = Output(() => Host.Frames(200));
		Host.Joystick(0, 0);
		Assert.Contains("play open_jail", sounds);
		Assert.Equal(100 + 150 * 20 / 100f, Player.CurrentHp);
		Assert.Equal(1, CharacterManager.Instance.ListHostage.size);
		float x = hostage.transform.position.x;
		PistolEnemy enemy = Spawn<PistolEnemy>("PistolEnemy", 0);
		PlaceAhead(enemy, 15);
		enemy.TimeToNextShoot = float.MaxValue;
		Host.Frames(240);
		Assert.True(hostage.transform.position.x > x);
		Assert.True(enemy.CurrentHp < enemy.MaxHP);
		hostage.GetShootAtContact(hostage.MaxHP, hostage.transform.localPosition);
		Assert.Equal(0, CharacterManager.Instance.ListHostage.size);
		x = hostage.transform.position.x;
		Host.Frames(30);
		Assert.True(hostage.transform.position.x < x);
	}

	// Score markers: signed in, the friends' and the own best distances ride in as
	// markers with name and "Nm"; passing the own marker shows the new-record popup with its
	// sound and starts fever time, which ends 10 s later.
	[Fact]
	public void ScoreMarkersShowTheNewRecordAndFeverTime()
	{
		SignedInRun("me", "Me", 4, "f1", "Ann", 9);
		ScoreMap[] markers = UnityEngine.Object.FindObjectsOfType<ScoreMap>();
		Assert.Equal(new[] { "Ann 9m", "Me 4m" }, Array.ConvertAll(markers, m => m.lbName.text + " " + m.lbScore.text).OrderBy(t => t));
		Assert.All(markers, m => Assert.Equal(60, m.AvatarTexture.mainTexture.width));
		Assert.False(Player.IsFeverTime);
		Host.Joystick(1, 0);
		string sounds = Output(() => Host.Frames(300));
		Host.Joystick(0, 0);
		Assert.True(Player.IsFeverTime);
		Assert.Contains("play new_score", sounds);
		Assert.Single(markers, m => m.hostage.IsMe && m.newScore.activeSelf);
		Host.Frames((int)(10 / Time.timeScale / Host.FrameTime) + 10);
		Assert.False(Player.IsFeverTime);
	}

	// Friends' cages: a friend's marker puts the cage at the camera's depth where the
	// friend's best distance lies; the running player opens it there and the friend follows.
	[Fact]
	public void AFriendsCageOpensAtTheirDistance()
	{
		SignedInRun("f1", "Ann", 15, "me", "Me", 25);
		Host.Joystick(1, 0);
		int opened = -1;
		for (int i = 0; i < 200 && opened < 0; i++)
			if (Output(() => Host.Frames(10)).Contains("play open_jail")) opened = GameManager.Instance.GetDistance();
		Assert.InRange(opened, 15, 17);
		Hostage ann = (Hostage)CharacterManager.Instance.ListHostage[0];
		Assert.Equal("Ann", ann.lbName.text);
		float x = ann.transform.position.x;
		Host.Frames(60);
		Assert.True(ann.transform.position.x > x + 10);
		Assert.InRange(ann.transform.position.y, 0, 5);
	}

	// Items while running: the run drops an item (with this seed an HP item comes first,
	// at 12 m) high ahead; it lands where the running player arrives, who picks it up.
	[Fact]
	public void ARunningPlayerPicksUpTheItemsThatDrop()
	{
		Run(WeaponType.PISTOL);
		UnityEngine.Random.seed = 6;
		Host.Joystick(1, 0);
		string sounds = Output(() => { for (int i = 0; i < 150 && UnityEngine.Object.FindObjectsOfType<HpItem>().Length == 0; i++) Host.Frames(10); });
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<HpItem>());
		Assert.DoesNotContain("play item", sounds);
		Assert.Contains("play item", Output(() => Host.Frames(700)));
	}

	// The tower's gunner: its coin appears where it died up on the tower, not at its
	// local position read as a world one, and is collected as the player runs on to the gift box.
	[Fact]
	public void TheTowerGunnersCoinDropsWhereItDied()
	{
		SaveManager.MyProfile.SetLevel(30, WeaponType.ROCKET);
		Run(WeaponType.ROCKET);
		GameObject tower = Drop("Tower", "Tower", 40, 5);
		Host.Frames(60);
		TapAt(tower.transform.position);
		// The tower itself leaves a coin of 0 as it falls; the gunner's is the one with money.
		Func<CoinEntity> gunnersCoin = () => UnityEngine.Object.FindObjectsOfType<CoinEntity>().FirstOrDefault(c => c.Money > 0);
		for (int i = 0; i < 120 && gunnersCoin() == null; i++) Host.Frames(1);
		CoinEntity coin = gunnersCoin();
		Assert.Equal(tower.transform.position.x, coin.transform.position.x, 0);
		Host.Joystick(1, 0);
		Host.Frames(200);
		Assert.Equal(2 * 1000 + coin.Money, GameManager.Instance.Money);
	}
}
