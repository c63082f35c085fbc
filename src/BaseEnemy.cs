using UnityEngine;

/// <summary>
/// Class base cho quái.
/// </summary>
public class BaseEnemy : CharacterEntity
{
	// Hp bar content
	private tk2dClippedSprite hpBarContent;
	public tk2dClippedSprite HpBarContent {
		get {
			return this.hpBarContent;
		}
	}
	
	// The information about hp of character
	private Transform hpBar;
	public Transform HpBar {
		get {
			return this.hpBar;
		}
	}
	
	// Min time attack
	public float MinTimeAttack {
		get;
		set;
	}
	
	// Max time attack
	public float MaxTimeAttack {
		get;
		set;
	}

	// Current distance to target
	public float CurrentDistanceToTarget {
		get;
		set;
	}
	
	
	private Transform targetTransform;
	/// <summary>
	/// Gets the nearest target: Player or Hostage.
	/// </summary>
	public Transform TargetTransform {
		// The target is chosen once and cached; it is never re-evaluated while the field stays
		// non-null, even if a closer hostage appears.
		get {
			if (targetTransform == null) {
				BetterList<CharacterEntity> listHostage = CharacterManager.Instance.ListHostage;
				// Starts from the player and swaps to any non-null hostage strictly closer in 2D;
				// on a tie the player is kept.
				targetTransform = CharacterManager.Instance.player.transform;
				for (int i = 0; i < listHostage.size; i++) {
					if (listHostage[i] != null &&
					    Vector2.Distance (MyTransform.position, targetTransform.position) > Vector2.Distance (MyTransform.position, listHostage[i].transform.position)) {
						targetTransform = listHostage[i].transform;
					}
				}
			}
			return targetTransform;
		}
	}
	
	
	// Follow player when hit
	private bool forceFollowPlayer = false;
	
	private float timeToNextShoot = 0;
	/// <summary>
	/// Sets the time to next shoot.
	/// </summary>
	/// <value>The time to next shoot.</value>
	public float TimeToNextShoot {
		get {
			return timeToNextShoot;
		}
		set {
			timeToNextShoot = value;
		}
	}

	private float elapsedTimeToNextShoot = 0;
	/// <summary>
	/// Gets or sets the elapsed time to next shoot.
	/// </summary>
	/// <value>The elapsed time to next shoot.</value>
	public float ElapsedTimeToNextShoot {
		get {
			return elapsedTimeToNextShoot;
		}
		set {
			elapsedTimeToNextShoot = value;
		}
	}

	/// <summary>
	/// Forces the follow player.
	/// </summary>
	/// <value><c>true</c> if force follow player; otherwise, <c>false</c>.</value>
	public bool ForceFollowPlayer {
		get {
			return forceFollowPlayer;
		}
		set {
			forceFollowPlayer = value;
		}
	}
	
	// Force attack flag
	private bool forceAttack;
	public bool ForceAttack {
		get {
			return forceAttack;
		}
		set {
			forceAttack = value;
		}
	}
	
	// Min distance to target can attack
	private float minDistanceCanAttack;
	public float MinDistanceCanAttack {
		get {
			return minDistanceCanAttack;
		}
		set {
			minDistanceCanAttack = value;
		}
	}
	

	// Min distance to obstruction
	private float minDistanceToObstruction;
	public float MinDistanceToObstruction {
		get {
			return minDistanceToObstruction;
		}
		set {
			minDistanceToObstruction = value;
		}
	}
	
	// Wait
	private bool wait = false;
	public bool Wait {
		get {
			return wait;
		}
		set {
			wait = value;
		}
	}
	
	// Enemy type
	private EnemyType enemyType;
	/// <summary>
	/// Gets or Sets the current type of the enemy.
	/// </summary>
	public EnemyType CurrentEnemyType {
		get {
			return enemyType;
		}
		set {
			enemyType = value;
		}
	}

	// Money can get
	private int money;
	/// <summary>
	/// Gets or sets the money can get from this enemy.
	/// </summary>
	/// <value>The money.</value>
	public int Money {
		get {
			return money;
		}
		set {
			money = value;
		}
	}

	private float disToTarget = 0f;
	// distance that Enemy will get to target: Player or Hostage
	public float DistanceToTarget {
		get {
			return disToTarget;
		}
		set {
			disToTarget = value;
		}
	}

	private float disForEscape;
	/// <summary>
	/// Distance between player and enemy, when distance at smaller than distance, this enemy will go back
	/// </summary>
	/// <value>The distance for escape.</value>
	public float DistanceForEscape {
		get {
			return disForEscape;
		}
		set {
			disForEscape = value;
		}
	}

	// Level of enemy
	public override int Level {
		get {
			return base.Level;
		}
		set {
			base.Level = value;			
			// Each level adds half the base value: level 3 gives MaxHP 95 + 95 = 190. Level 1
			// leaves all stats unchanged.
			MaxHP += (((float)value - 1) / 2) * MaxHP;
			// HP is refilled after scaling, so setting Level heals to full.
			CurrentHp = MaxHP;
			// Defence grows by a tenth per level: level 11 doubles it.
			Defence += (((float)value - 1) / 10) * Defence;
			// Integer division: money only grows from level 11 on, so level 11 doubles it and
			// levels 1 to 10 leave it unchanged.
			Money += ((value - 1) / 10) * Money;
			// Shoot delay shrinks by an eighth per level and reaches zero at level 9; above that
			// it goes negative and is not clamped.
			TimeToNextShoot -= (((float)value - 1) / 8) * TimeToNextShoot;

			// Same eighth-per-level scaling; clamped at zero just below.
			MinTimeAttack -= (((float)value - 1) / 8) * MinTimeAttack;
			MaxTimeAttack -= (((float)value - 1) / 8) * MaxTimeAttack;

			if (MinTimeAttack < 0) {
				MinTimeAttack = 0;
			}
			if (MaxTimeAttack < 0) {
				MaxTimeAttack = 0;
			}
		}
	}
	
	
	private TweenAlphaTk2d tweenAlphaBody;
	public TweenAlphaTk2d TweenAlphaBody {
		get {
			return this.tweenAlphaBody;
		}
	}
	
	/// <summary>
	/// The previous euler angles.
	/// </summary>
	private Vector3 previousEulerAngles;
	/// <summary>
	/// Gets or sets the previous euler angles.
	/// </summary>
	/// <value>The previous euler angles.</value>
	public Vector3 PreviousEulerAngles {
		get {
			return previousEulerAngles;
		}
		set {
			previousEulerAngles = value;
		}
	}

	// khoang cach den che chan
	float distanceToObstruction;

	// icon hien thi coin can laytarget
	private GameObject iconCoin;

	private RaycastHit[] hitInfoDown;
	private RaycastHit[] hitInfoUp;

	// list obstructions on map
	private BetterList<Transform> listObstructions;


	public virtual void MoveByAI ()
	{
		// Neu bi hit se khong thuc hien di chuyen
		if (IsHit) {
			return;
		}
		// Neu dang bi bang cung ko di chuyen
		// hoặc đang freeze
		if (CurrentActionType == ActionType.FREEZE)
		{
			return;
		}

		// The obstruction margin is added once when a stop begins and removed once when it ends;
		// the wait flag keeps the two steps paired.
		if (ForceStop)
		{
			// đang bị che rồi thì 
			// hãy tăng thêm cái đoạn che này
			if (!wait) {
				DistanceToTarget += minDistanceToObstruction;
				wait = true;
			}
		}
		else
		{
			if (wait)
			{

				DistanceToTarget -= minDistanceToObstruction;
				wait = false;
			}

		}
		
		// Chua bi hit
		// Kiem tra khoang cach den Player
		CurrentDistanceToTarget = Vector3.Distance (MyTransform.position, TargetTransform.position);
		// Movement only happens beyond the hold distance; within it, velocity is left as it was.
		if (CurrentDistanceToTarget > DistanceToTarget) {
			
			if (this.MyTransform.position.x > TargetTransform.position.x) {
				// Speed is scaled by the fixed timestep, and the existing vertical velocity is
				// kept so gravity still acts.
				MyRigidbody.velocity = (new Vector3 (-1, 0, 0) * Time.fixedDeltaTime * Speed) + Vector3.up * MyRigidbody.velocity.y;
				CurrentActionType = ActionType.RUN_FORWARD;
			} else {
				// Bow, rocket and sniper enemies never advance to the right; they only approach
				// from the right side.
				if (CurrentEnemyType != EnemyType.BOW_ENEMY && 
				    CurrentEnemyType != EnemyType.ROCKET_ENEMY && 
				    CurrentEnemyType != EnemyType.SNIPER_ENEMY) {
				
					MyRigidbody.velocity = (new Vector3 (1, 0, 0) * Time.fixedDeltaTime * Speed) + Vector3.up * MyRigidbody.velocity.y;

					CurrentActionType = ActionType.RUN_FORWARD;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Reset
	/// </summary>
	public virtual void Reset ()
	{
		// Constraints are cleared here; subclasses set their own after calling base.Reset.
		rigidbody.constraints = RigidbodyConstraints.None;
	
		TweenAlphaBody.ResetToBeginning ();
		// off tween: ko cho hieu ung mo dan hien ra
		TweenAlphaBody.enabled = false;
		if (CurrentWeapon != null) 
			CurrentWeapon.gameObject.SetActive (true);

		IsHit = false;
		// init weapon
		if (CurrentWeapon != null) {
			CurrentWeapon.Reset ();
		}
	}
	// Init weapon to enemy
	public virtual void InitWeapon ()
	{
	}

	public override void Init (params object[] inputs)
	{
		base.Init (inputs);
		CurrentCharacterType = CharacterType.ENEMY;
		// Check and assign data
		// hp bar
		if (hpBar == null) {
			hpBar = Utilizer.FindChildByName (MyTransform, "HpBar");
		}
		if (hpBarContent == null) {
			hpBarContent = Utilizer.FindChildByName (hpBar, "Hp").GetComponent<tk2dClippedSprite> ();
		}
		// tween alpha body
		if (tweenAlphaBody == null) {
			tweenAlphaBody = GetComponent<TweenAlphaTk2d> ();
		}

		// icon coin
		if (iconCoin == null) {
			iconCoin = MyPrefabManager.GetCommonPrefabPath ("Coin") as GameObject;
		}

		hpBar.gameObject.SetActive (false);
		
		// Don't follow player
		forceFollowPlayer = false;
		// Chosse a random distance to obstruction
		minDistanceToObstruction = Random.Range (20f, 80f);
		// NOT WAIT
		wait = false;
		// chose a random distance to obstruction
		distanceToObstruction = Random.Range (5f, 15f);

		// Init weapon
		InitWeapon ();
		if (CurrentWeapon != null && CurrentWeapon.CurrentAnimator != null) {
			CurrentWeapon.CurrentAnimator.transform.localEulerAngles = Vector3.zero;
		}
		// lay list Obstructions trong mapmanager
		this.listObstructions = MapManager.Instance.ListObstructions;

		// kiem tra param [Check and assign data]
		if (inputs.Length > 1) {
			Transform parent = (Transform)inputs [1];
			this.transform.parent = parent;
		}

		
		// Reset runs last so it acts on the weapon created by InitWeapon.
		Reset ();
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate();
		if(CurrentActionType!=ActionType.DIED && CurrentActionType!=ActionType.FREEZE)	
		{
			Vector3 screenPoint=GameManager.Instance.gameCamera.WorldToScreenPoint(this.MyTransform.position);
			// Attacks only while on screen horizontally; off the left edge, the hold distance
			// shrinks by 0.1 per update down to a floor of 10.
			if(screenPoint.x>0 && screenPoint.x<Screen.width)
				Attack();
			else if(screenPoint.x<=0 && DistanceToTarget>10) DistanceToTarget -= 0.1f;
		}
		// kiem tra neu enemy di qua player thi xoa di
		if (this.MyTransform.position.x < TargetTransform.position.x - 75) {
			CharacterManager.Instance.DeleteEnemy (this);
		}

		// Runs after the movement and attack logic, so ForceStop takes effect on the next
		// MoveByAI.
		DetectObstruction ();
		
	}
	
	// Detect obstruction
	private void DetectObstruction ()
	{
		// enemy's moving in right to left direction
		// child of BaseEnemy
		if (CurrentEnemyType == EnemyType.MOTOBIKE_ENEMY) {

			// enemy is motobike enemy enemy and he moving in right-to-left
			if ((this as MotobikeEnemy).RightToLeftDirection) {
				// searching obstructions
				// obstruction is that enemy is going to acrobatic on the road
				foreach (Transform obstruction in listObstructions) {
					// if Enemy is closed to obstruction at less than distanceToObstruction
					// and Enemy is going to obstruction
					// yeah, i see obstruction 
					// so, be carefully, slow down and stop.
					if (distanceToObstruction
						> base.transform.position.x - obstruction.position.x) {
						if(base.transform.position.x > obstruction.position.x) {
							ForceStop = true;
							return;
						}
					}
				}
			}
			else {
				// searching obstructions
				// obstruction is that enemy is going to acrobatic on the road
				foreach (Transform obstruction in listObstructions) {
					// if Enemy is closed to obstruction at less than distanceToObstruction
					// and Enemy is going to obstruction
					// yeah, i see obstruction
					// so, be carefully, slow down and stop.
					if (distanceToObstruction
						> obstruction.position.x - base.transform.position.x) {
						if(base.transform.position.x < obstruction.position.x) {
							ForceStop = true;
							return;
						}
					}
				}
			}
		}
		else {
			// searching obstructions
			// obstruction is that enemy is going to acrobatic on the road
			foreach (Transform obstruction in listObstructions) {
			
				// if Enemy is closed to obstruction at less than distanceToObstruction
				// and Enemy is going to obstruction
				// yeah, i see obstruction
				// so, be carefully, slow down and stop.
				if (distanceToObstruction
					> base.transform.position.x - obstruction.position.x) {
					if(base.transform.position.x > obstruction.position.x) {
						ForceStop = true;
						return;
					}
				}
			}
		}
		
		
		// Reached only when no obstruction qualifies, which clears a previous stop.
		ForceStop = false;
	}
	
	public override ActionType CurrentActionType {
		get {
			return base.CurrentActionType;
		}
		set {
			base.CurrentActionType = value;
			
				// The base setter has no change check; setting DIED twice would pay coins twice.
				switch (base.CurrentActionType) {
				case ActionType.DIED:
					// Integer maths: a ±20% swing, so Money 10 with a roll of -15 becomes 10 - 1 =
					// 9.
					Money += Money * Random.Range (-20, 20) / 100;
					Money *= GameManager.Instance.CoinPercent;
					// if enemy die by headshot, double coin.
					if (this.IsHeadShot) {
						Money *= 2;
					}

					
					// create coin like coin in aim
					// to shoot to character and get money
					CreateCoin (Money);
					// khi an coin trong Fever Time thi bat tren random và x2
					if (CharacterManager.Instance.player.IsFeverTime) {
						// During fever time a second coin object with the same value is spawned,
						// doubling the payout.
						CreateCoin (Money);
					}

					GameManager.Instance.CountEnemyKilled++;
					break;
				}
		}
	}
	
	private void CreateCoin (int money)
	{
		GameObject go = Instantiate (iconCoin) as GameObject;
		go.transform.position = MyTransform.position;
		go.GetComponent<CoinEntity>().Money = money;
		go.SetActive (true);
	}

	public override void OnCollisionEnter (Collision coll)
	{
		base.OnCollisionEnter (coll);
		
		// Being hit by a MeshPiece makes this enemy follow the player from then on.
		if (!forceFollowPlayer && coll.transform.name.Equals ("MeshPiece")) {
			// set flag
			forceFollowPlayer = true;
		}
		// tiep can voi toi bo hoac hang rao hoac dau loang
		else if (coll.gameObject.name.Equals ("Fence") 
			|| coll.gameObject.name.Equals ("Oil")
			|| coll.gameObject.name.Equals ("Tower")) {
			// Neu ma ko forceFollowplayer
			// coi nhu  vat can (xoa no)
			if (!forceFollowPlayer) {
				// A non-following enemy that touches a fence, oil or tower is removed instead of
				// stopping.
				CharacterManager.Instance.DeleteEnemy (this);
			}
			// Neu dang bi bat follow player 
			// thi dung lai de danh
			else {
				CurrentActionType = ActionType.IDLE;
			}
		}
	}

	
	
	/// <summary>
	/// Hits the complete delegate.
	/// </summary>
	/// <param name="sprite">Sprite.</param>
	/// <param name="clip">Clip.</param>
	public void HitCompleteDelegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// The callback is cleared first so it fires only once per hit animation.
		CurrentAnimator.AnimationCompleted = null;
		IsHit = false;
	}
}
