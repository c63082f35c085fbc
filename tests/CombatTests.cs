// Weapons, bullets and enemies in a run: enemies spawned by the distance run, shots fired by a tap
// at an enemy in front of the player, and the rules they rest on (weapon data by level, damage, HP,
// enemy level, headshots, coins).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A run with the given weapons in the slots (the tutorial skipped, as a new player does), and
/// enemies spawned as CharacterManager does.
/// </summary>
public abstract class InRunTest : GameTest
{
	protected void Run(params WeaponType[] weapons)
	{
		int[] slots = { 0, -1, -1, -1, -1 };
		for (int i = 0; i < weapons.Length; i++) slots[i] = (int)weapons[i];
		SaveManager.MyProfile.ListActiveWeapon = slots;
		OpenMenu();
		Host.Click("BtnSkip");
		Assert.True(Host.Click("BtnPlay"));
		Host.Frames(120);
	}

	/// <summary>
	/// The player runs on (the stick right) until the metres run reach the given ones; each frame
	/// he is also moved 5 units on, so a long run takes a few hundred frames.
	/// </summary>
	protected void RunOn(int metres, Action eachFrame)
	{
		Host.Joystick(1, 0);
		while (GameManager.Instance.GetDistance() < metres)
		{
			Player.transform.position += new Vector3(5, 0, 0);
			Host.Frames(1);
			eachFrame();
		}
	}

	protected T Spawn<T>(string prefab, int distance) where T : BaseEnemy
	{
		GameObject go = UnityEngine.Object.Instantiate(MyPrefabManager.GetObjectPrefabPath(prefab)) as GameObject;
		go.SetActive(true);
		T enemy = go.GetComponent<T>();
		enemy.Init(distance, CharacterManager.Instance.transform);
		CharacterManager.Instance.ListEnemies.Add(enemy);
		return enemy;
	}

	/// <summary>
	/// Puts the character dx units ahead of the player, standing on the ground as the player.
	/// </summary>
	protected void PlaceAhead(CharacterEntity c, float dx)
	{
		c.transform.position = Player.transform.position + new Vector3(dx, 0, 0);
		c.MyRigidbody.velocity = Vector3.zero;
	}

	/// <summary>
	/// Places the enemy 6 units ahead and taps dy above its centre (the player shoots there).
	/// </summary>
	protected void ShootAt(BaseEnemy enemy, float dy, int frames)
	{
		PlaceAhead(enemy, 6);
		TapAt(enemy.transform.position + new Vector3(0, dy, 0));
		Host.Frames(frames);
	}

	protected static void TapAt(Vector3 world)
	{
		Vector3 p = GameManager.Instance.gameCamera.WorldToScreenPoint(world);
		Host.Tap(p.x, p.y);
	}
}

public class CombatTests : InRunTest
{
	// While the player runs, GameManager hands CharacterManager the metres run, and every 4 to 10 m an
	// enemy spawns right of the camera, of a type whose distance is reached (AppearanceEnemy) and at
	// level 1 + metres/100; passed by 75 units it is removed. The tower's gunner comes with its tower,
	// at the stage's level.
	[Fact]
	public void EnemiesSpawnByTheDistanceRun()
	{
		int[] appear = { 0, 20, 40, 80, 100, 160, 130, 60, 300, 250, 200 };
		Run(WeaponType.PISTOL);
		List<BaseEnemy> spawned = new List<BaseEnemy>();
		HashSet<EnemyType> types = new HashSet<EnemyType>();
		RunOn(150, () => {
			int metres = GameManager.Instance.GetDistance();
			foreach (BaseEnemy enemy in CharacterManager.Instance.ListEnemies)
				if (!(enemy is TowerEnemy) && !spawned.Contains(enemy))
				{
					spawned.Add(enemy);
					types.Add(enemy.CurrentEnemyType);
					Assert.InRange(metres, appear[(int)enemy.CurrentEnemyType], int.MaxValue);
					Assert.Equal(1 + metres / 100, enemy.Level);
					Assert.True(enemy.transform.position.x > GameManager.Instance.gameCamera.transform.position.x);
				}
		});
		Assert.True(types.Count > 1);
		Assert.Contains(spawned, e => e.Level > 1);
		Assert.All(spawned, e => Assert.True(e == null || e.transform.position.x > Player.transform.position.x - 75));
	}

	// Each weapon fired by one tap at an enemy just ahead (which holds its fire). Ammo per
	// tap: one round, a burst of 4 for the machine gun (countBullet < 4), none for the melee
	// weapons; the shotgun leaves 5 pellets at once (i = -2..2), the bow 3, 4 or 5 arrows below
	// level 10, 20 and from 20; guns drop a casing (CartoucheAction). Every hit takes
	// attack/2 - defence/4 off the enemy's HP and the weapon's own sound plays.
	[Theory]
	[InlineData(WeaponType.PISTOL, 1, 1, 1, true)]
	[InlineData(WeaponType.MACHINEGUN, 1, 4, 1, true)]
	[InlineData(WeaponType.SHOTGUN, 1, 1, 5, true)]
	[InlineData(WeaponType.SNIPER, 1, 1, 1, true)]
	[InlineData(WeaponType.ROCKET, 1, 1, 1, false)]
	[InlineData(WeaponType.GRENADE, 1, 1, 1, false)]
	[InlineData(WeaponType.BOW, 1, 1, 3, false)]
	[InlineData(WeaponType.BOW, 10, 1, 4, false)]
	[InlineData(WeaponType.BOW, 20, 1, 5, false)]
	[InlineData(WeaponType.KNIFE, 1, 0, 0, false)]
	[InlineData(WeaponType.CHAINSAW, 1, 0, 0, false)]
	[InlineData(WeaponType.SHURIKEN, 1, 1, 1, false)]
	public void WeaponsHitAnEnemyAhead(WeaponType type, int level, int ammo, int shots, bool casing)
	{
		SaveManager.MyProfile.SetLevel(level, type);
		Run(type);
		PistolEnemy enemy = Spawn<PistolEnemy>("PistolEnemy", 0);
		PlaceAhead(enemy, 4);
		enemy.TimeToNextShoot = float.MaxValue;
		float hp = enemy.CurrentHp;
		int inFlight = 0;
		bool casings = false;
		string sounds = Output(() => {
			TapAt(enemy.transform.position);
			for (int i = 0; i < 90; i++)
			{
				Host.Frames(1);
				inFlight = Math.Max(inFlight, UnityEngine.Object.FindObjectsOfType<BulletBase>().Length);
				casings |= UnityEngine.Object.FindObjectsOfType<Cartouche>().Length > 0;
			}
		});
		WeaponBase weapon = Player.CurrentWeapon;
		Assert.Equal(weapon.BulletMax - ammo, weapon.BulletCurrent);
		Assert.True(inFlight >= shots);
		Assert.Equal(casing, casings);
		float hits = (hp - enemy.CurrentHp) / (weapon.Attack / 2f - enemy.Defence / 4f);
		Assert.True(hits >= 1);
		Assert.Equal(Math.Round(hits), hits, 3);
		Assert.Contains("play " + type.ToString().ToLower() + "_shot", sounds);
	}

	// A tap while the weapon switched back to is still coming out (IsChange until the change
	// ends) fires nothing and spends nothing: the rocket reloaded while away goes with the next tap.
	[Fact]
	public void ATapWhileTheRocketComesBackSpendsNoRocket()
	{
		Run(WeaponType.ROCKET, WeaponType.MACHINEGUN);
		WeaponBase rocket = Player.CurrentWeapon;
		Host.Tap(900, 300);
		Assert.True(Host.Click("BtnReload"));
		Assert.True(Host.Click("Slot2"));
		Host.Frames(600);
		Assert.True(Host.Click("Slot1"));
		Host.Tap(900, 300);
		Assert.Equal(1, rocket.BulletCurrent);
		Host.Frames(30);
		Host.Tap(900, 300);
		Assert.Equal(0, rocket.BulletCurrent);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<BulletBase>());
	}

	// WeaponBase.InitData: attack and clip grow by (level-1)*base/20 (int division), the fire
	// delay is (d - (level-1)*d/20)/40 and the reload r - (level-1)*r/40, both rounded to 0.1 and
	// not below 0; the player's weapon takes the saved level, an enemy's pistol stays at level 1.
	[Theory]
	[InlineData(WeaponType.MACHINEGUN, 11)]
	[InlineData(WeaponType.SHOTGUN, 30)]
	public void WeaponDataScalesWithTheSavedLevel(WeaponType type, int level)
	{
		SaveManager.MyProfile.SetLevel(level, type);
		SaveManager.MyProfile.SetLevel(level, WeaponType.PISTOL);
		Run(type);
		object[] data = WeaponDataTemp.GetWeaponData(type);
		int attack = (int)data[0], clip = (int)data[2];
		double delay = Convert.ToDouble(data[4]), reload = Convert.ToDouble(data[5]);
		WeaponBase weapon = Player.CurrentWeapon;
		Assert.Equal(level, weapon.Level);
		Assert.Equal(attack + (level - 1) * attack / 20, weapon.Attack);
		Assert.Equal(clip + (level - 1) * clip / 20, weapon.BulletMax);
		Assert.Equal(Math.Max(0, Math.Round((delay - (level - 1) * delay / 20) / 40, 1)), weapon.TimeToNextAttack, 4);
		Assert.Equal(Math.Max(0, Math.Round(reload - (level - 1) * reload / 40, 1)), weapon.ReloadTime, 4);
		Assert.Equal(1, Spawn<PistolEnemy>("PistolEnemy", 0).CurrentWeapon.Level);
	}

	// WeaponBase.Hit (the robot's hammer): a player loses (attack/2 - defence/4)/5; nothing when
	// defence outweighs the attack or the target is already dead.
	[Theory]
	[InlineData(20, 8, 150, 1.6f)]
	[InlineData(20, 80, 150, 0f)]
	[InlineData(20, 0, 0, 0f)]
	public void HammerHitTakesAFifthOfTheRuleFromThePlayer(int attack, float defence, float hp, float loss)
	{
		Run(WeaponType.PISTOL);
		RobotEnemy robot = Spawn<RobotEnemy>("RobotEnemy", 0);
		WeaponBase hammer = Utilizer.FindChildByName(robot.transform, "RobotHammer").GetComponent<RobotHammer>();
		hammer.Attack = attack;
		Player.Defence = defence;
		Player.CurrentHp = hp;
		robot.TimeToNextShoot = float.MaxValue;
		PlaceAhead(robot, 6);
		hammer.Hit(Player);
		Host.Frames(120);
		Assert.Equal(hp - loss, Player.CurrentHp, 3);
	}

	// BaseEnemy.Level (level 1 + distance/100): HP +(level-1)/2 of the base and refilled, defence
	// +(level-1)/10, money doubled only from level 11 ((level-1)/10 in integers), the attack
	// delays -(level-1)/8 and never below 0. A pistol soldier's base: 95 HP, defence 10, 10 coins,
	// attack every 0.5 to 2 s.
	[Theory]
	[InlineData(250)]
	[InlineData(1250)]
	public void EnemyLevelByDistanceScalesItsStats(int distance)
	{
		Run(WeaponType.PISTOL);
		PistolEnemy enemy = Spawn<PistolEnemy>("PistolEnemy", distance);
		int level = 1 + distance / 100;
		Assert.Equal(level, enemy.Level);
		Assert.Equal(95 + (level - 1) / 2f * 95, enemy.MaxHP, 3);
		Assert.Equal(enemy.MaxHP, enemy.CurrentHp);
		Assert.Equal(10 + (level - 1) / 10f * 10, enemy.Defence, 3);
		Assert.Equal(10 + (level - 1) / 10 * 10, enemy.Money);
		Assert.Equal(Math.Max(0, 0.5f - (level - 1) / 8f * 0.5f), enemy.MinTimeAttack, 3);
		Assert.Equal(Math.Max(0, 2f - (level - 1) / 8f * 2f), enemy.MaxTimeAttack, 3);
	}

	// CharacterEntity: HP set above the maximum stops at it, damage may take it below zero; a hit
	// with damage bleeds on flesh and sparks with a bullet sound on steel (robot, tank, motobike);
	// a hit without damage shows nothing.
	[Theory]
	[InlineData("Player", 10f, true, false)]
	[InlineData("PistolEnemy", 10f, true, false)]
	[InlineData("TankEnemy", 10f, false, true)]
	[InlineData("PistolEnemy", 0f, false, false)]
	public void HpClampsAndHitsBleedOrSpark(string who, float damage, bool blood, bool spark)
	{
		Run(WeaponType.PISTOL);
		CharacterEntity target = who == "Player" ? Player : Spawn<BaseEnemy>(who, 0);
		target.CurrentHp = target.MaxHP + 50;
		Assert.Equal(target.MaxHP, target.CurrentHp);
		string sounds = Output(() => target.GetShootAtContact(damage, target.transform.localPosition));
		Assert.Equal(blood, UnityEngine.Object.FindObjectsOfType<Blood>().Length > 0);
		Assert.Equal(spark, Utilizer.FindChildByName(target.transform, "ShootToSteelEffect(Clone)") != null);
		Assert.Equal(spark, sounds.Contains("play bullet_hit"));
		target.CurrentHp = -target.MaxHP;
		Assert.Equal(-target.MaxHP, target.CurrentHp);
	}

	// Every enemy type (and the tower's gunner) appears well right of the camera at the
	// level of the distance run (1 + distance/100; the tower's: the stage), comes on, hurts the player from
	// where it is placed (the shield strikes closer than 4), and is removed 75 units behind.
	[Theory]
	[InlineData("PistolEnemy", 15)]
	[InlineData("MachineEnemy", 15)]
	[InlineData("ShotGunEnemy", 15)]
	[InlineData("SniperEnemy", 15)]
	[InlineData("BowEnemy", 15)]
	[InlineData("RocketEnemy", 15)]
	[InlineData("ShieldEnemy", 3)]
	[InlineData("ParachuteEnemy", 15)]
	[InlineData("RobotEnemy", 15)]
	[InlineData("TankEnemy", 15)]
	[InlineData("MotobikeEnemy", 15)]
	[InlineData("Tower", 30)]
	public void EnemiesComeFireAndGo(string type, float range)
	{
		Run(WeaponType.PISTOL);
		BaseEnemy enemy;
		CharacterEntity body;
		if (type == "Tower")
		{
			GameObject tower = UnityEngine.Object.Instantiate(MyPrefabManager.GetObjectPrefabPath("Tower")) as GameObject;
			tower.name = "Tower";
			tower.transform.parent = CharacterManager.Instance.transform;
			tower.transform.localPosition = GameManager.Instance.gameCamera.transform.localPosition + new Vector3(85, 10, 0);
			tower.SetActive(true);
			body = tower.GetComponent<TowerEntity>();
			enemy = Utilizer.FindChildByName(tower.transform, "MachineEnemy").GetComponent<BaseEnemy>();
			Assert.Equal(GameManager.Instance.LevelStage, enemy.Level);
		}
		else
		{
			body = enemy = Spawn<BaseEnemy>(type, 250);
			Assert.Equal(1 + 250 / 100, enemy.Level);
		}
		Vector3 start = enemy.transform.position;
		Assert.True(start.x > GameManager.Instance.gameCamera.transform.position.x + 30);
		Host.Frames(400);
		Assert.True(type == "Tower" || (type == "ParachuteEnemy" ? enemy.transform.position.y < start.y : enemy.transform.position.x < start.x));
		PlaceAhead(body, range);
		Host.Frames(600);
		Assert.True(Player.CurrentHp < Player.MaxHP);
		// Each hit of the enemy's weapon takes (attack/2 - defence/4)/5 from the player (defence 0).
		float hits = (Player.MaxHP - Player.CurrentHp) / (enemy.CurrentWeapon.Attack / 2f / 5f);
		Assert.Equal(Math.Round(hits), hits, 3);
		// The tower leaves with CharacterManager's map objects, which this test does not spawn.
		if (type == "Tower") return;
		body.transform.position = body.NearestIdlePosition = Player.transform.position - new Vector3(80, 0, 0);
		Host.Frames(1);
		Assert.Equal(0, CharacterManager.Instance.ListEnemies.size);
	}

	// Headshot and death of every enemy type: a sniper shot above the centre is a headshot (the
	// contact more than 0.06 over the enemy), below it is not; a dying enemy counts a kill, drops
	// its coins and is removed.
	[Theory]
	[InlineData("PistolEnemy")]
	[InlineData("MachineEnemy")]
	[InlineData("ShotGunEnemy")]
	[InlineData("SniperEnemy")]
	[InlineData("BowEnemy")]
	[InlineData("RocketEnemy")]
	[InlineData("ShieldEnemy")]
	[InlineData("ParachuteEnemy")]
	[InlineData("RobotEnemy")]
	[InlineData("TankEnemy")]
	[InlineData("MotobikeEnemy")]
	public void EnemiesTakeHeadshotsAndDie(string type)
	{
		Run(WeaponType.SNIPER);
		BaseEnemy enemy = Spawn<BaseEnemy>(type, 0);
		enemy.TimeToNextShoot = float.MaxValue;
		enemy.IsHeadShot = true;
		ShootAt(enemy, -1.5f, 30);
		Assert.False(enemy.IsHeadShot);
		enemy.CurrentHp = 1;
		for (int i = 0; i < 5 && enemy.CurrentActionType != ActionType.DIED; i++) ShootAt(enemy, 1f, 30);
		Assert.True(enemy.IsHeadShot);
		Assert.Equal(ActionType.DIED, enemy.CurrentActionType);
		Assert.Equal(1, GameManager.Instance.CountEnemyKilled);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<CoinEntity>());
		Host.Frames(300);
		Assert.Equal(0, CharacterManager.Instance.ListEnemies.size);
		Assert.True(enemy == null);
	}

	// A parachutist hit in the air takes 250 HP a second of its fall when it lands; one hit after
	// it landed costs the shot alone, even when the player then runs into it.
	[Fact]
	public void AParachutistTakesFallDamageOnlyForAHitInTheAir()
	{
		Run(WeaponType.PISTOL);
		ParachuteEnemy enemy = Spawn<ParachuteEnemy>("ParachuteEnemy", 0);
		float shot = Player.CurrentWeapon.Attack / 2f - enemy.Defence / 4f;
		enemy.TimeToNextShoot = float.MaxValue;
		Host.Frames(200);
		TapAt(enemy.transform.position);
		Host.Frames(400);
		Assert.Equal(ActionType.DIED, enemy.CurrentActionType);
		Assert.True(enemy.CurrentHp < enemy.MaxHP - shot - 100);

		Host.Frames(200);
		enemy = Spawn<ParachuteEnemy>("ParachuteEnemy", 0);
		enemy.TimeToNextShoot = float.MaxValue;
		Host.Frames(1000);
		Assert.True(enemy.ForceFollowPlayer);
		ShootAt(enemy, 0, 10);
		Assert.Equal(enemy.MaxHP - shot, enemy.CurrentHp);
		Host.Frames(60);
		Host.Joystick(1, 0);
		Host.Frames(60);
		Assert.Equal(enemy.MaxHP - shot, enemy.CurrentHp);
	}

	// Coins of a killed enemy: its money +-20% (Random.Range(-20, 20) percent, integers) times
	// CoinPercent, doubled for a headshot; in fever time a second coin of the same value drops.
	[Theory]
	[InlineData(false, false)]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void CoinsDoubleForHeadshotsAndFeverTime(bool headshot, bool fever)
	{
		Run(WeaponType.PISTOL);
		PistolEnemy enemy = Spawn<PistolEnemy>("PistolEnemy", 0);
		GameManager.Instance.CoinPercent = 3;
		enemy.IsHeadShot = headshot;
		Player.IsFeverTime = fever;
		UnityEngine.Random.seed = 7;
		int roll = UnityEngine.Random.Range(-20, 20);
		int value = (enemy.Money + enemy.Money * roll / 100) * 3 * (headshot ? 2 : 1);
		UnityEngine.Random.seed = 7;
		enemy.GetShootAtContact(enemy.MaxHP, enemy.transform.localPosition);
		CoinEntity[] coins = UnityEngine.Object.FindObjectsOfType<CoinEntity>();
		Assert.Equal(fever ? 2 : 1, coins.Length);
		Assert.All(coins, c => Assert.Equal(value, c.Money));
	}
}
