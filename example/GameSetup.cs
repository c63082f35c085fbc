// The host's part of the scene and prefab files: builds TopScene, GameScene and every prefab the
// scripts load by path, with the scripts of src/, the children they look up by name, the references
// their public fields need, and the names, tags and layers they compare. There is no art: sprites
// and labels are blank until a script fills them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class GameSetup
{
	/// <summary>
	/// Layers of the player and the enemies; the ground a fence settles on is on "Default".
	/// </summary>
	const int PlayerLayer = 8, EnemyLayer = 9;

	static readonly Dictionary<WeaponType, Type> WeaponScripts = new Dictionary<WeaponType, Type> {
		{ WeaponType.PISTOL, typeof(Pistol) }, { WeaponType.BOW, typeof(Bow) }, { WeaponType.SHOTGUN, typeof(ShotGun) },
		{ WeaponType.SNIPER, typeof(Sniper) }, { WeaponType.SHURIKEN, typeof(Shuriken) }, { WeaponType.GRENADE, typeof(Grenade) },
		{ WeaponType.ROCKET, typeof(Rocket) }, { WeaponType.MACHINEGUN, typeof(MachineGun) }, { WeaponType.TANK_ROCKET, typeof(TankRocket) },
		{ WeaponType.SHIELD, typeof(Shield) }, { WeaponType.MOTOBIKE_PISTOL, typeof(PistolMotobike) }, { WeaponType.ROBOT_HAMMER, typeof(RobotHammer) },
		{ WeaponType.ROBOT_LASER, typeof(RobotLaser) }, { WeaponType.CHAINSAW, typeof(Chainsaw) }, { WeaponType.KNIFE, typeof(Knife) } };

	static readonly Type[] EnemyScripts = { typeof(PistolEnemy), typeof(MachineEnemy), typeof(ShotGunEnemy), typeof(SniperEnemy),
		typeof(BowEnemy), typeof(RocketEnemy), typeof(ShieldEnemy), typeof(ParachuteEnemy), typeof(RobotEnemy), typeof(TankEnemy), typeof(MotobikeEnemy) };

	public static void Register()
	{
		LayerMask.SetLayerName(PlayerLayer, "Player");
		LayerMask.SetLayerName(EnemyLayer, "Enemy");
		// The clips the scripts hold as a pose loop: none of them is waited for through
		// AnimationCompleted or IsPlaying. "ReloadWarning" ends, as the player's IDLE state waits for it.
		tk2dSpriteAnimator.LoopingClips.UnionWith(new[] { "Idle", "Run", "RunBack", "Rush", "AvoidUp", "AvoidDown", "Move" });
		// The project's physics setting: enemies, barrels and items, slowed by their drag, land
		// within seconds of being dropped beside the camera, and a jump is over in about a second.
		Physics.gravity = new Vector3(0, -100, 0);
		RouteSounds();
		Engine.RegisterScene("TopScene", TopScene);
		Engine.RegisterScene("GameScene", GameScene);

		foreach (KeyValuePair<WeaponType, Type> w in WeaponScripts)
			Prefab("Object/Weapon/" + w.Key, () => Weapon(w.Key.ToString(), null, w.Value));
		Prefab("Object/Weapon/WeaponBase", WeaponCard);
		foreach (Type t in EnemyScripts)
			Prefab("Object/" + t.Name, () => Enemy(t, null));
		Prefab("Object/FenceEntity", () => Obstruction("FenceEntity", typeof(FenceEntity_Scripts)));
		Prefab("Object/OilEntity", () => Obstruction("OilEntity", typeof(OilEntity)));
		Prefab("Object/Tower", Tower);
		Prefab("Object/Prison", () => Prison(null, null).transform.parent.gameObject);
		Prefab("Object/HpItem", () => Item(typeof(HpItem)));
		Prefab("Object/LevelUpItem", () => Item(typeof(LevelUpItem)));

		// Shots: a rigidbody flies them (with gravity on a ballistic path), a radius makes them
		// blast; the melee "reamer" has no body and hits around where it appears.
		Prefab("Common/Bullet", () => Bullet("Bullet", typeof(BulletBase), false, 0));
		Prefab("Common/RocketBullet", () => Bullet("RocketBullet", typeof(BulletBase), true, 5));
		Prefab("Common/GrenadeBullet", () => Bullet("GrenadeBullet", typeof(BulletBase), true, 6));
		Prefab("Common/TankBullet", () => Bullet("TankBullet", typeof(BulletBase), true, 5));
		Prefab("Common/BowBullet", () => Bullet("BowBullet", typeof(BowBullet), true, 0));
		Prefab("Common/ShurikenBullet", () => Bullet("ShurikenBullet", typeof(ShurikenBullet), false, 0));
		Prefab("Common/LaserBullet", () => Bullet("LaserBullet", typeof(BulletBase), false, 0));
		Prefab("Common/KnifeReamer", () => Bullet("KnifeReamer", typeof(BulletBase), null, 4));
		Prefab("Common/Blood", Blood);
		Prefab("Common/Cartouche", () => Obj("Cartouche", null, typeof(Cartouche), typeof(tk2dSprite), typeof(Rigidbody2D)));
		foreach (string effect in new[] { "ShootToSteelEffect", "ShootLaserEffect", "ExplosionBig" })
			Prefab("Common/" + effect, () => Obj(effect, null, typeof(ParticleSystem)));
		Prefab("Common/Coin", () => Solid(Obj("Coin", null, typeof(CoinEntity), typeof(tk2dSprite), typeof(TweenAlphaTk2d)), 1, 1, 0));
		Prefab("Common/BoxGift", () => Solid(Obj("BoxGift", null, typeof(BoxGift), typeof(tk2dSprite)), 2, 2, 5));
		Prefab("Common/Toys", Toys);
		Prefab("Common/ScoreMap", ScoreMap);
		Prefab("Common/RankingPlayer", RankingPlayer);
		foreach (string atlas in new[] { "Tutorial_Pre", "Tutorialjp_Pre", "Tutorialcn_Pre", "Tutorialvn_Pre" })
			Prefab("HUD/" + atlas, () => Obj(atlas, null, typeof(UIAtlas)));
	}

	/// <summary>
	/// The audio set-up: every sound group AudioManager plays (effects, weapons, explosions, the
	/// characters' actions) is on the "Shot" bus, whose volume the effect sliders set. The vehicles'
	/// engine and death sounds (a second long) don't start again while they still sound.
	/// </summary>
	static void RouteSounds()
	{
		List<string> groups = new List<string> { "bullet_hit" };
		foreach (SoundEffectType effect in Enum.GetValues(typeof(SoundEffectType))) groups.Add(effect.ToString().ToLower());
		foreach (WeaponType weapon in Enum.GetValues(typeof(WeaponType)))
			foreach (string use in new[] { "_shot", "_reload", "_explode" }) groups.Add(AudioManager.WeaponSoundName(weapon) + use);
		List<string> owners = new List<string> { "player" };
		foreach (EnemyType enemy in Enum.GetValues(typeof(EnemyType))) owners.Add(enemy.ToString().ToLower().Replace("_enemy", ""));
		foreach (string owner in owners)
			foreach (string action in new[] { "_run", "_jump_start", "_rush", "_reload_warning", "_died" }) groups.Add(owner + action);
		foreach (string group in groups) MasterAudio.RouteGroupToBus(group, "Shot");
		foreach (string vehicle in new[] { "tank", "robot", "motobike" })
			foreach (string action in new[] { "_run", "_died" }) MasterAudio.LimitGroupRetrigger(vehicle + action, 1f);
	}

	#region Building blocks
	static readonly MethodInfo AddMethod = typeof(GameObject).GetMethod("AddComponent");
	static readonly MethodInfo GetMethod = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes);

	static void Prefab(string path, Func<GameObject> build)
	{
		Engine.RegisterPrefab("Prefabs/" + path, build);
	}

	/// <summary>
	/// A prefab as a scene file refers to it.
	/// </summary>
	static T Load<T>(string path)
	{
		return (Resources.Load("Prefabs/" + path) as GameObject).GetComponent<T>();
	}

	/// <summary>
	/// A new object at the origin of its parent with the components in order. Tweens start
	/// disabled: the scripts play them.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		foreach (Type t in components)
		{
			Behaviour b = AddMethod.MakeGenericMethod(t).Invoke(go, null) as Behaviour;
			if (b is UITweener) b.enabled = false;
		}
		return go;
	}

	/// <summary>
	/// A splash goes back to the pool when its fade ends, through its public OnDestroy.
	/// </summary>
	static GameObject Blood()
	{
		GameObject go = Obj("Blood", null, typeof(Blood), typeof(tk2dSprite), typeof(TweenScale), typeof(TweenAlphaTk2d));
		TweenAlphaTk2d fade = go.GetComponent<TweenAlphaTk2d>();
		fade.eventReceiver = go;
		fade.callWhenFinished = "OnDestroy";
		return go;
	}

	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static Component Get(GameObject go, Type type)
	{
		return (Component)GetMethod.MakeGenericMethod(type).Invoke(go, null);
	}

	public static UILabel Label(string name, GameObject parent)
	{
		return Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
	}

	static void Labels(GameObject parent, params string[] names)
	{
		foreach (string name in names) Label(name, parent);
	}

	/// <summary>
	/// A button whose click sends functionName to target (the button itself when null); "before"
	/// is the scene's own wiring (see Hook), run first.
	/// </summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string functionName, Action before = null)
	{
		GameObject go = Obj(name, parent);
		if (before != null) go.AddComponent<Hook>().onClick = before;
		if (functionName != null)
		{
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = functionName;
		}
		return go;
	}

	static GameObject Click(string name, GameObject parent, Action action)
	{
		return Button(name, parent, null, null, action);
	}

	static UISlider Slider(string name, GameObject parent, GameObject receiver, string functionName)
	{
		UISlider slider = Obj(name, parent).AddComponent<UISlider>();
		slider.eventReceiver = receiver ?? slider.gameObject;
		slider.functionName = functionName;
		return slider;
	}

	/// <summary>
	/// The colour toggles, named by their 1-based index into COLOR_FILTER, as both settings panels
	/// read them; each passes its number to the panel's ChangeColor.
	/// </summary>
	static void ColorToggles(GameObject parent, Action<string> changeColor)
	{
		for (int i = 1; i <= ColorFilterDataTemp.COLOR_FILTER.Length; i++)
		{
			string number = i.ToString();
			Click(number, parent, () => changeColor(number)).AddComponent<UIToggle>().group = 1;
		}
	}

	static Transform Find(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (string.Equals(child.name, name, StringComparison.OrdinalIgnoreCase)) return child;
			Transform found = Find(child, name);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>
	/// Fills the script's empty public references with the children named like the fields (any
	/// case), as the inspector did.
	/// </summary>
	static T Wire<T>(T script) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.GetValue(script) as UnityEngine.Object != null) continue;
			Transform child = Find(script.transform, f.Name);
			if (child == null) continue;
			f.SetValue(script, f.FieldType == typeof(GameObject) ? child.gameObject : f.FieldType == typeof(Transform) ? child : (object)Get(child.gameObject, f.FieldType));
		}
		return script;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return Wire(go.AddComponent<T>());
	}

	/// <summary>
	/// A falling box: a body (with drag to float down, no tipping over) and its collider.
	/// </summary>
	static GameObject Solid(GameObject go, float width, float height, float drag)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.drag = drag;
		body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		return go;
	}

	/// <summary>
	/// A character: sprite, animator and a falling box, tagged and layered for the hit rules.
	/// </summary>
	static GameObject Body(string name, GameObject parent, string tag, int layer, params Type[] scripts)
	{
		GameObject go = Solid(Obj(name, parent, scripts), 2, 4, 0);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<tk2dSpriteAnimator>();
		go.tag = tag;
		go.layer = layer;
		return go;
	}

	static GameObject HpBar(GameObject parent)
	{
		GameObject bar = Obj("HpBar", parent);
		Obj("Hp", bar, typeof(tk2dClippedSprite));
		return bar;
	}
	#endregion

	#region Scenes
	/// <summary>
	/// Music players; the scripts reach them by index (1 is the title and menu music).
	/// </summary>
	static void Playlists()
	{
		Obj("Playlist0", null, typeof(PlaylistController));
		Obj("Playlist1", null, typeof(PlaylistController));
	}

	static void TopScene()
	{
		// Kept across loads by their own Awake.
		Obj("AudioManager", null, typeof(AudioManager));
		Obj("FacebookManager", null, typeof(FacebookManager));
		Obj("LocalizationManager", null, typeof(LocalizationManager));
		Playlists();

		GameObject root = Obj("TopSceneManager", null);
		TopSceneManager top = root.AddComponent<TopSceneManager>();
		Obj("Background", root, typeof(UI2DSprite));
		Labels(root, "lbInfo", "lbVersion", "lbCoppyright");
		top.start = Inactive(Button("BtnStart", root, root, "StartGame"));

		GameObject panel = Obj("PanelSetting", root);
		Button("BtnSetting", root, root, "InitSetting", () => panel.SetActive(true));
		top.mSoundFX = Slider("SliderEffect", panel, null, "OnValue");
		top.mSoundFX.gameObject.AddComponent<Hook>().onValue = v => top.ChangeVolumeEffect(v);
		top.mSoundMusic = Slider("SliderMusic", panel, root, "ChangeVolumeMusic");
		ColorToggles(panel, top.ChangeColor);
		top.toggle = Find(panel.transform, "1").GetComponent<UIToggle>();
		Button("BtnSettingOk", panel, root, "SaveSettingGame", () => panel.SetActive(false));
		Button("BtnSettingCancel", panel, root, "ResetColor", () => panel.SetActive(false));
		Button("BtnReset", panel, root, "ResetSettings");
		panel.SetActive(false);

		top.mPanelExit = ExitDialog(root);
		Wire(top);
	}

	static ExitDialog ExitDialog(GameObject parent)
	{
		GameObject dialog = Obj("ExitDialog", parent);
		Labels(dialog, "lbExitTitle", "lbDoYouExit");
		Label("lbCancel", Click("BtnExitCancel", dialog, () => dialog.SetActive(false)));
		Label("lbQuit", Button("BtnExitQuit", dialog, dialog, "QuitGame"));
		dialog.SetActive(false);
		return Add<ExitDialog>(dialog);
	}

	static void GameScene()
	{
		Playlists();
		GameObject ground = Obj("MeshPiece", null, typeof(BoxCollider));
		// One flat piece, its top at y 0, from well behind the start line to far beyond any run, and
		// deep enough to hold what MapManager places at the camera's depth (z -10): the friends' cages.
		ground.transform.position = new Vector3(499000, -5, 0);
		ground.GetComponent<BoxCollider>().size = new Vector3(1002000, 10, 30);

		GameManager game = Inactive(Obj("GameManager", null)).AddComponent<GameManager>();
		game.gameCamera = Obj("GameCamera", game.gameObject, typeof(Camera)).GetComponent<Camera>();
		// Half the screen is 35 units high and 52.5 wide: the spawns 75-85 units right of the
		// camera start out of view.
		game.gameCamera.orthographicSize = 35;
		game.gameCamera.transform.localPosition = new Vector3(-25, 5, -10);
		CharacterManager characters = Obj("CharacterManager", game.gameObject).AddComponent<CharacterManager>();
		characters.player = Player(characters.gameObject);
		Obj("JumpDust", characters.gameObject, typeof(ParticleSystem));
		Inactive(Obj("Smoke", characters.gameObject, typeof(ParticleSystem)));
		game.gameCamera.gameObject.AddComponent<GameViewCameraManager>().playerTransform = characters.player.transform;
		Obj("MapManager", game.gameObject, typeof(MapManager));
		Obj("BulletManager", game.gameObject, typeof(BulletManager));
		BackgroundManager background = Obj("BackgroundManager", game.gameObject).AddComponent<BackgroundManager>();
		background.layers = new UITexture[3];
		for (int i = 0; i < 3; i++)
			background.layers[i] = Obj("Layer" + (i + 1), background.gameObject, typeof(UITexture)).GetComponent<UITexture>();
		game.bulletPrefab = Load<BulletBase>("Common/Bullet");
		game.bloodPrefab = Load<Blood>("Common/Blood");
		game.cartouchePrefab = Load<Cartouche>("Common/Cartouche");

		GameObject ui = Obj("UI Root", null);
		Obj("Background", ui, typeof(UISpriteWithFilter));
		HUDManager hud = Hud(ui, characters.player, game);
		MenuScreen menu = Menu(ui, Tutorial(ui));
		SelectWeaponManager shop = Shop(ui);
		ExitDialog exit = ExitDialog(ui);

		UIManager manager = ui.AddComponent<UIManager>();
		manager.menuScreen = menu;
		manager.hudManager = hud;
		manager.exitDialog = exit;
		manager.selectWeaponManager = shop;
	}

	static PlayerEntity_Scripts Player(GameObject parent)
	{
		GameObject go = Body("Player", parent, "Player", LayerMask.NameToLayer("Player"), typeof(PlayerEntity_Scripts));
		go.transform.localPosition = new Vector3(-40, 2, 0);
		// The gun is held a little ahead of the body (running towards it is running forward), its
		// muzzle still inside the body, so a shot at a fence held against leaves from outside it.
		Obj("Weapon", go).transform.localPosition = new Vector3(0.1f, 0.5f, 0);
		PlayerEntity_Scripts player = go.GetComponent<PlayerEntity_Scripts>();
		player.mTarget = Inactive(Obj("Target", parent, typeof(tk2dSprite)));
		player.RushEffect = Inactive(Obj("RushEffect", go, typeof(tk2dSprite)));
		player.ReloadWarningEffect = Inactive(Obj("ReloadWarningEffect", go, typeof(tk2dSprite)));
		return player;
	}

	static HUDManager Hud(GameObject ui, PlayerEntity_Scripts player, GameManager game)
	{
		GameObject go = Obj("HUD", ui);
		Labels(go, "TxtDistance", "TxtKillNumber", "TxtCoin");
		Obj("HpBar", go, typeof(UISprite));
		Inactive(Obj("HpUpEffect", go, typeof(UISprite)));
		Button("BtnPause", go, go, "Pause");
		Button("BtnReload", go, player.gameObject, "ReloadManual");
		Button("BtnRush", go, player.gameObject, "Rush");
		// Taps reach the player through the area behind the HUD buttons (see Host.Tap).
		Button("ShootArea", go, player.gameObject, "Target");
		GameObject stick = Obj("Joystick", go, typeof(UIJoystick));
		stick.AddComponent<JoyStickManager>().mStick = Obj("Stick", stick).transform;
		player.mJoystick = stick.GetComponent<UIJoystick>();

		HUDManager hud = go.AddComponent<HUDManager>();
		hud.WeaponSlot = new GameObject[5];
		hud.Gun = new UISprite[5];
		hud.ReloadWarning = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = hud.WeaponSlot[i] = Button("Slot" + (i + 1), go, go, "SelectWeapon");
			Obj("WeaponIcon", slot, typeof(UISprite));
			Label("LblBullet", slot);
			Label("LblLevel", slot);
			Obj("Selected", slot, typeof(UISprite));
			Inactive(Obj("LevelUpEffect", slot, typeof(UISprite)));
			hud.Gun[i] = Obj("Gun", slot, typeof(UISprite)).GetComponent<UISprite>();
			hud.ReloadWarning[i] = Inactive(Obj("ReloadWarning", slot, typeof(UISprite)));
		}

		GameObject pause = Inactive(Obj("PanelPause", go));
		Labels(pause, "LblPauseTitle", "LblPauseMessage");
		Label("LblContinue", Button("BtnContinue", pause, go, "Continue"));
		Label("LblQuit", Button("BtnPauseQuit", pause, go, "Quit"));

		GameObject alert = Obj("DyingAlert", go);
		GameObject cover = Inactive(Obj("DyingCover", alert, typeof(UISprite), typeof(TweenAlpha)));
		TweenAlpha pulse = cover.GetComponent<TweenAlpha>();
		pulse.style = UITweener.Style.PingPong;
		pulse.from = 0;
		pulse.to = 0.8f;
		alert.AddComponent<DyingAlert>().tweenObject = cover;

		GameObject result = Inactive(Obj("Result", go));
		Labels(result, "lbGameOverTitle", "lbDistanceTitle", "lbKillValue", "lbMoneyTitle", "lbTryHarder",
			"lblDistanceValue", "lblKillValue", "lblCoinValue");
		Label("lbRetry", Button("BtnRetry", result, go, "Retry"));
		Label("lbQuit", Button("BtnResultQuit", result, go, "Quit"));
		game.resultManager = Add<ResultManager>(result);
		return Wire(hud);
	}

	static MenuScreen Menu(GameObject ui, GameObject tutorial)
	{
		GameObject go = Inactive(Obj("MenuScreen", ui));
		Labels(go, "LbDistance", "LbKill", "LbMoney", "LbSessionMoney", "LbDistanceTitle", "LbKillTitle",
			"LbSessionMoneyTitle", "LbBestRecord", "lbRankingTitle");
		Obj("MoneyEffect", go, typeof(TweenScale));
		Button("BtnPlay", go, go, "StartGame");
		Label("LbCustomize", Button("BtnCustomize", go, go, "ShowSelectWeapon"));
		Button("BtnSetting", go, go, "OpenSettingDialog");
		Label("LblTutorial_title", Click("BtnTutorial", go, () => tutorial.SetActive(true)));

		GameObject scroll = Obj("ScrollView", go, typeof(UIScrollView), typeof(UIPanel));
		scroll.GetComponent<UIPanel>().clipRect = new Rect(0, 0, 600, 500);
		UIGrid grid = Obj("Grid", scroll, typeof(UIGrid)).GetComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 100;
		RankingTable ranking = grid.gameObject.AddComponent<RankingTable>();
		ranking.btnLoginFB = Button("BtnLoginFB", go, go, "LogInFB").AddComponent<UISprite>();
		Label("lblLoginFbInfo", ranking.btnLoginFB.gameObject);
		ranking.lbInfo = Label("LblRankingInfo", go);
		ranking.btnRefresh = Button("BtnRefresh", go, go, "RefreshRanking");
		GameObject mine = Obj("MyRanking", go);
		Labels(mine, "lbNumber", "lbName", "lbScore");
		Obj("Avatar", mine, typeof(UITexture));
		ranking.myRanking = Add<MyRanking>(mine);

		GameObject panel = Inactive(Obj("SettingDialog", go));
		SettingDialog setting = panel.AddComponent<SettingDialog>();
		Labels(panel, "lbSettingTitle", "lbSoundFX", "lbBgMusic", "lbGameColor");
		setting.mSoundFX = Slider("SliderEffect", panel, null, null);
		setting.mSoundMusic = Slider("SliderMusic", panel, panel, "ChangeVolumeMusic");
		ColorToggles(panel, setting.ChangeColor);
		Label("lbResetTitle", Button("BtnReset", panel, go, "ResetSettings"));
		// Hidden after ResetColor has reached the panel: a hidden panel gets no message.
		GameObject cancel = Button("BtnSettingCancel", panel, panel, "ResetColor");
		cancel.AddComponent<Hook>().onClick = () => panel.SetActive(false);
		Label("lbCancel", cancel);
		Label("lbOk", Button("BtnSettingOk", panel, panel, "SaveSettingGame"));
		Wire(setting);
		MenuScreen menu = go.AddComponent<MenuScreen>();
		menu.rankingTable = ranking;
		return Wire(menu);
	}

	static SelectWeaponManager Shop(GameObject ui)
	{
		GameObject go = Inactive(Obj("SelectWeaponManager", ui));
		Labels(go, "lbTitle", "lbInfo", "LblMoney");
		Label("lbDone", Button("BtnDone", go, go, "SelectDone"));
		Button("BtnPlusMoney", go, go, "PlusMoney");
		// A card finds the manager three levels up: card, grid, scroll view, manager.
		Obj("UIGrid", Obj("ScrollView", go), typeof(UIGrid));
		SelectWeaponManager shop = go.AddComponent<SelectWeaponManager>();
		shop.PanelWeaponUpgrade = WeaponPanel("PanelWeaponUpgrade", go);
		shop.PanelWeaponPurchase = WeaponPanel("PanelWeaponPurchase", go);
		GameObject info = Inactive(Obj("PanelDialogInfo", go));
		Label("ActionName", info);
		Label("LblClose", Button("BtnClose", info, info, "Close"));
		Add<DialogInfoManager>(info);
		return Wire(shop);
	}

	static GameObject WeaponPanel(string name, GameObject parent)
	{
		GameObject go = Inactive(Obj(name, parent));
		Labels(go, "LblTitle", "LblQuestion", "LblPrice");
		Obj("WeaponImage", go, typeof(UISprite));
		Label("LblAccept", Button("BtnAccept", go, go, "Accept"));
		Label("LblCancel", Button("BtnCancel", go, go, "Cancel"));
		Add<WeaponUpgradeManager>(go);
		return go;
	}

	/// <summary>
	/// Shown over the menu from the scene's start; the dialog hides itself once it has been seen.
	/// </summary>
	static GameObject Tutorial(GameObject ui)
	{
		GameObject go = Obj("TutorialDialog", ui);
		Labels(go, "LblTitleDialog", "LblTitle", "LblContent");
		Obj("ImageContent", go, typeof(UISprite));
		Button("BtnLeft", go, go, "LeftTut");
		Button("BtnRight", go, go, "RightTut");
		Label("BtnContent", Button("BtnSkip", go, go, "Skip"));
		Add<TutorialDialog>(go);
		return go;
	}
	#endregion

	#region Prefabs
	/// <summary>
	/// A weapon: its script with the shot Animator, the "Gun" sprite it animates and the "Turret"
	/// the shots leave from, plus the parts a few weapons have.
	/// </summary>
	static GameObject Weapon(string name, GameObject parent, Type script)
	{
		GameObject go = Obj(name, parent, script, typeof(Animator));
		Obj("Gun", go, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		Obj("Turret", go).transform.localPosition = new Vector3(0.8f, 0, 0);
		if (script == typeof(Rocket)) ((Rocket)Get(go, script)).mBulletImage = Obj("BulletImage", go, typeof(tk2dSprite));
		if (script == typeof(RobotLaser)) Obj("Eyes", go);
		if (script == typeof(RobotHammer))
		{
			foreach (string part in new[] { "Arm1", "Arm2", "Hammer" })
				Obj(part, go, typeof(tk2dSprite), typeof(BoxCollider));
			Wire((RobotHammer)Get(go, script));
		}
		return go;
	}

	static GameObject WeaponCard()
	{
		GameObject go = Obj("WeaponBase", null);
		Button("BtnSelect", go, go, "WeaponSelect");
		Label("lbPurchase", Button("BtnPurchase", go, null, "PurchaseCurrentWeapon"));
		Label("LblPrice", Obj("PricePurchase", go));
		Label("lbUpgrade", Button("BtnUpgrade", go, null, "UpgradeCurrentWeapon"));
		Label("LblWeaponNumberSelect", Obj("WeaponSelected", go, typeof(UISprite)));
		Obj("WeaponLimit", go, typeof(UISprite));
		Obj("WeaponLock", go, typeof(UISprite));
		Obj("WeaponImage", go, typeof(UISprite));
		Labels(go, "LblWeaponName", "LblLevelNumber", "LblBulletNumber", "LblDamageNumber", "LblReloadTime",
			"LblShotNumber", "LblSpeedNumber");
		Add<WeaponInfo>(go);
		return go;
	}

	/// <summary>
	/// An enemy: its body, the hidden "HpBar" with its clipped "Hp", the "Weapon" mount its gun
	/// turns on, and the parts each kind looks up.
	/// </summary>
	static GameObject Enemy(Type script, GameObject parent)
	{
		GameObject go = Body(script == typeof(TowerEnemy) ? "MachineEnemy" : script.Name, parent, "Enemy", EnemyLayer, script, typeof(TweenAlphaTk2d));
		HpBar(go);
		GameObject mount = Obj("Weapon", go);
		if (script == typeof(MotobikeEnemy))
		{
			Weapon("MOTOBIKE_PISTOL", mount, typeof(PistolMotobike));
			Obj("Wheels", go, typeof(tk2dSprite));
			Obj("Head", go, typeof(tk2dSprite));
			Inactive(Obj("EnemyAvatar", go, typeof(tk2dSprite)));
		}
		else if (script == typeof(TankEnemy))
		{
			Weapon("TankRocket", mount, typeof(TankRocket));
			Obj("Chain", go, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
			Obj("Body", go, typeof(tk2dSprite));
			Obj("SmokeEffect", go, typeof(ParticleSystem));
		}
		else if (script == typeof(RobotEnemy))
		{
			Weapon("RobotLaser", mount, typeof(RobotLaser));
			Weapon("RobotHammer", go, typeof(RobotHammer));
			Obj("Chain", go, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
			Inactive(Obj("Electric", go, typeof(tk2dSprite)));
			Obj("Face", go, typeof(tk2dSprite));
			Obj("Hand", go, typeof(tk2dSprite));
		}
		else if (script == typeof(ShieldEnemy))
		{
			// Head and body while the shield holds, the body alone once it breaks.
			ShieldEnemy shield = go.GetComponent<ShieldEnemy>();
			shield.bodyAndHeadCollider = go.GetComponent<BoxCollider>();
			shield.bodyCollider = go.AddComponent<BoxCollider>();
			shield.bodyCollider.size = new Vector3(2, 3, 1);
			shield.bodyCollider.enabled = false;
		}
		else if (script == typeof(ParachuteEnemy))
		{
			ParachuteEnemy enemy = go.GetComponent<ParachuteEnemy>();
			enemy.parachute = Obj("Parachute", go, typeof(tk2dSprite));
			// The copy that drops away and fades once the enemy lands.
			enemy.tempParachute = Inactive(Obj("TempParachute", go, typeof(tk2dSprite), typeof(MeshCollider), typeof(TweenAlphaTk2d), typeof(TweenScale), typeof(TweenPosition)));
			enemy.tweenAlpha = enemy.tempParachute.GetComponent<TweenAlphaTk2d>();
			enemy.tweenAlpha.eventReceiver = go;
			enemy.tweenAlpha.callWhenFinished = "InActiveParachute";
			enemy.tweenScale = enemy.tempParachute.GetComponent<TweenScale>();
			enemy.tweenPosition = enemy.tempParachute.GetComponent<TweenPosition>();
		}
		Obj("CenterOfMass", go);
		Wire((Component)Get(go, script));
		return go;
	}

	/// <summary>
	/// Fence or oil barrel: a breakable body the characters run into.
	/// </summary>
	static GameObject Obstruction(string name, Type script)
	{
		GameObject go = Body(name, null, "Enemy", 0, script, typeof(TweenAlphaTk2d));
		go.GetComponent<BoxCollider>().size = new Vector3(2, 6, 1);
		HpBar(go);
		Obj("PosTrigger", go);
		Obj("CenterOfMass", go);
		Wire((Component)Get(go, script));
		return go;
	}

	/// <summary>
	/// The tower carries its gunner "MachineEnemy", switched on by the tower when it is set up.
	/// </summary>
	static GameObject Tower()
	{
		GameObject go = Obstruction("Tower", typeof(TowerEntity));
		Obj("LblLevel", go, typeof(EasyFontTextMesh));
		GameObject gunner = Inactive(Enemy(typeof(TowerEnemy), go));
		gunner.GetComponent<Rigidbody>().useGravity = false;
		return go;
	}

	/// <summary>
	/// A cage and its hostage, side by side under a plain root so that each falls on its own body
	/// (their boxes apart, so the hostage does not open the cage): the player's touch fades the
	/// cage, whose fade ends in RemovePrison. info is the marker over the hostage: a score marker's
	/// own, or a new one.
	/// </summary>
	static Hostage Prison(GameObject parent, GameObject info)
	{
		GameObject root = Obj("Prison", parent);
		GameObject cage = Solid(Obj("Cage", root, typeof(Prison), typeof(tk2dSprite), typeof(TweenAlphaTk2d)), 2, 4, 0);
		// Deep enough that a friend's cage at the camera's depth (z -10) meets the player at z 0.
		cage.GetComponent<BoxCollider>().size = new Vector3(2, 4, 21);
		cage.transform.localPosition = new Vector3(2, 0, 0);
		Prison prison = cage.GetComponent<Prison>();
		prison.alphaEffect = cage.GetComponent<TweenAlphaTk2d>();
		prison.alphaEffect.eventReceiver = cage;
		prison.alphaEffect.callWhenFinished = "RemovePrison";

		GameObject body = Body("Hostage", root, "Player", 0, typeof(Hostage));
		body.transform.localPosition = new Vector3(-1.5f, 0, 0);
		Obj("HpBarContent", Obj("HpBar", body), typeof(tk2dClippedSprite));
		Obj("OrgWeapon", body);
		Obj("HandTransform", body);
		Hostage hostage = body.GetComponent<Hostage>();
		hostage.info = info ?? Marker(body);
		hostage.lbName = Find(hostage.info.transform, "lbName").GetComponent<UILabel>();
		hostage.lbScore = Find(hostage.info.transform, "lbScore").GetComponent<UILabel>();
		return prison.hostage = Wire(hostage);
	}

	/// <summary>
	/// Name, score and a blinking arrow over a hostage; "Avatar" fades out a new record's popup.
	/// </summary>
	static GameObject Marker(GameObject parent)
	{
		GameObject info = Obj("Info", parent);
		Obj("Avatar", info, typeof(UITexture), typeof(TweenAlpha));
		Labels(info, "lbName", "lbScore");
		Obj("Arrow", info, typeof(UISprite), typeof(AnimationBlinking));
		return info;
	}

	/// <summary>
	/// A friend's best distance: the marker rides with the camera until the place is near, then the
	/// caged hostage ("body") appears there.
	/// </summary>
	static GameObject ScoreMap()
	{
		GameObject go = Obj("ScoreMap", null);
		ScoreMap score = go.AddComponent<ScoreMap>();
		score.info = Marker(go);
		score.newScore = Inactive(Obj("NewScore", score.info, typeof(UISprite)));
		score.body = Inactive(Obj("Body", go));
		score.hostage = Prison(score.body, score.info);
		score.avatarTexture = Find(score.info.transform, "Avatar").GetComponent<UITexture>();
		return Wire(score).gameObject;
	}

	/// <summary>
	/// HP or level-up item, floating down on a parachute that shrinks and fades once it lands.
	/// </summary>
	static GameObject Item(Type script)
	{
		GameObject go = Solid(Obj(script.Name, null, script, typeof(tk2dSprite), typeof(TweenAlphaTk2d)), 2, 2, 10);
		Obj("Parachute", go, typeof(tk2dSprite), typeof(TweenAlphaTk2d), typeof(TweenScale), typeof(TweenPosition));
		return go;
	}

	static GameObject Toys()
	{
		GameObject go = Obj("Toys", null, typeof(ToyEntity));
		Obj("Toy", go, typeof(tk2dSprite));
		return go;
	}

	/// <summary>
	/// useGravity null: no body at all (a melee hit).
	/// </summary>
	static GameObject Bullet(string name, Type script, bool? useGravity, float radius)
	{
		GameObject go = Obj(name, null, script);
		((BulletBase)Get(go, script)).radius = radius;
		if (useGravity != null) go.AddComponent<Rigidbody>().useGravity = useGravity.Value;
		return go;
	}

	static GameObject RankingPlayer()
	{
		GameObject go = Obj("RankingPlayer", null);
		GameObject content = Obj("Content", go);
		Label("LblNumber", content);
		Obj("Number", content, typeof(UISprite));
		Label("lbName", content);
		Label("lbScore", content);
		Obj("AvatarTexture", content, typeof(UITexture));
		RankingPlayerEntity row = go.AddComponent<RankingPlayerEntity>();
		row.content = content;
		row.lbLoadMore = Label("LbLoadMore", go);
		Button("BtnLoadMore", row.lbLoadMore.gameObject, go, "LoadMore");
		row.lbLoadMore.gameObject.SetActive(false);
		return go;
	}
	#endregion
}

/// <summary>
/// The scene's own wiring where no script method does the work by itself: a button that shows or
/// hides a panel, and the calls the inspector bound with an argument (a colour toggle passing its
/// number, a slider passing its value to a method of two arguments). Scenes only: a copied prefab
/// would keep the original's delegates.
/// </summary>
public class Hook : MonoBehaviour
{
	public Action onClick;
	public Action<float> onValue;

	void OnClick()
	{
		if (onClick != null) onClick();
	}

	void OnValue(float value)
	{
		if (onValue != null) onValue(value);
	}
}
