/*
 * Base class for players and enemies. It holds stats, action state, facing and physics handles,
 * and it shows blood or steel sparks when hit. Init caches the animator, sprite, spark prefab,
 * transform and rigidbody, and subclasses call it before anything that reads MyTransform or
 * MyRigidbody. DoUpdate returns at once until IsInited is set. GetShootAtContact mirrors the blood
 * by the direction last passed to DetectDirectionOfAttack.
 */
using UnityEngine;

public class CharacterEntity : MonoBehaviour {
	private float defence;//giap
	private float currentHp;
	private float maxHp;
	private float speed;
	private float orgSpeed;
	private int level;
	private bool diffusion;//lang tan

	private Vector3 nearestIdlePosition;

	private ActionType currentActionType;
	private CharacterType currentCharacterType;
	
	private tk2dSpriteAnimator animator;	
	private tk2dSprite sprtAvatar;
    //asset
    private GameObject bloodAsset;

	private WeaponBase mWeaponEntity;

	private BulletDirection directionEnemyAttack;
		
	private GameObject shootToSteelEffect;

	private Transform myTransform;

	private bool isInited;
	
	private bool isHeadShot;
    private Rigidbody myRigidbody;


	public bool IsHeadShot{
		get{return isHeadShot;}
		set{isHeadShot = value;}
		}


	public bool forceStop;
	public bool ForceStop{
		get{return forceStop;}
		set{forceStop = value;}
	}
	
	public bool Diffusion{
		get{return diffusion;}
		set{diffusion = value;}
	}
	
	public float Defence{
		get{return defence;}
		set{defence = value;}
	}
	
	public float CurrentHp{
		get{return currentHp;}
		// Only the upper bound is clamped, so negative HP is stored as is. MaxHP must be set
		// first, as the subclasses' CurrentHp = MaxHP = 120 does; otherwise the value is clamped
		// to the old maximum.
		set{if(value >= maxHp)
				currentHp = maxHp;
			else 
				currentHp = value;}
	}
	
	public float MaxHP{
		get{return maxHp;}
		set{maxHp = value;}
	}
	
	public float Speed{
		get{return speed;}
		set{speed = value;}
	}
	
	public float OrgSpeed{
		get{return orgSpeed;}
		set{orgSpeed = value;}
	}

	public virtual int Level{
		get{return level;}
		set{level = value;}
	}
	
	public Vector3 NearestIdlePosition {
		get {
			return nearestIdlePosition;
		}
		set {
			nearestIdlePosition = value;
		}
	}

    public CharacterType CurrentCharacterType
    {
        get { return currentCharacterType; }
        set { currentCharacterType = value; }
    }
	
	
	public tk2dSpriteAnimator CurrentAnimator{
		get{return animator;}
		set{animator = value;}
	}

	public tk2dSprite AvatarSprite{
		get{return sprtAvatar;}
	}
	
	public WeaponBase CurrentWeapon{
		get{return mWeaponEntity;}
		set{mWeaponEntity = value;}
	}

	public GameObject ShootToSteelEffect {
		get {
			return shootToSteelEffect;
		}
	}

	public Transform MyTransform {
		get {
			return myTransform;
		}
	}

	public bool IsHit{
		get;
		set;
	}

	public bool IsInited {
		get {
			return isInited;
		}
		set {
			isInited = value;
		}
	}

	public Rigidbody MyRigidbody {
		get {
			return myRigidbody;
		}

	}

	FaceDirection faceDirection = FaceDirection.LEFT;
	public FaceDirection CurrentFaceDirection{
		get{return faceDirection;}
		// The scale only changes when the facing actually changes. LEFT sets x scale to 1 and
		// RIGHT sets it to -1, keeping y and z.
		set{if(faceDirection != value){
				faceDirection = value;
				if(faceDirection == FaceDirection.LEFT)
					MyTransform.localScale = new Vector3(1, MyTransform.localScale.y, MyTransform.localScale.z);
				else MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y, MyTransform.localScale.z);
				}
			}
	}
	
	public RigidbodyConstraints CurrentPhysicConstraints{
		get{return MyRigidbody.constraints ;}
		set{
			if(MyRigidbody.constraints != value){
				MyRigidbody.constraints  = value;
			}
		}
	}



    public virtual void Init(params object[] inputs)
    {
		if(animator == null){
			animator = GetComponent<tk2dSpriteAnimator>();
			}
		if(sprtAvatar == null){
			sprtAvatar = GetComponent<tk2dSprite>();
			}
		if(shootToSteelEffect == null){
			shootToSteelEffect = MyPrefabManager.GetCommonPrefabPath("ShootToSteelEffect") as GameObject;
		}

		myTransform = this.transform;
		myRigidbody = rigidbody;


	}
	

	public virtual void DoUpdate(){
		if(!isInited)
			return;
		// While moving, the stored idle x is zeroed. This makes the first non-moving call capture
		// a fresh position, and later calls pin x to it. Example: after a run the first idle call
		// stores x = 12, and every following call snaps x back to 12 even if physics pushed the
		// body.
		if(CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK || CurrentActionType == ActionType.RUSH)
			NearestIdlePosition = new Vector3(0, MyTransform.position.y, MyTransform.position.z);
		else
			if(NearestIdlePosition.x != 0)
				MyTransform.position = new Vector3(NearestIdlePosition.x, MyTransform.position.y, MyTransform.position.z);
			else NearestIdlePosition = MyTransform.position;
	}

	public virtual ActionType CurrentActionType{
		get{return currentActionType;}
		set{
			if(currentActionType != value)
			{
				currentActionType = value;
			}
		}
	}
	
	public virtual void Attack(){
		
	}
	
	public virtual void Died(){
		
	}
	
	public void DetectDirectionOfAttack(BulletDirection direction){
		directionEnemyAttack = direction;
	}

	public virtual void GetShootAtContact(float damage, Vector3 contactPoint){
		// Zero or negative damage shows no effect at all.
		if(damage <= 0)
			return;
		// Players and fleshy enemies bleed; robot, tank and motobike enemies spark instead. Any
		// character typed ENEMY must be a BaseEnemy here, because the cast result is dereferenced.
		if(CurrentCharacterType == CharacterType.PLAYER 
		   || (CurrentCharacterType == CharacterType.ENEMY 
		    && (this as BaseEnemy).CurrentEnemyType != EnemyType.ROBOT_ENEMY 
		    && (this as BaseEnemy).CurrentEnemyType != EnemyType.TANK_ENEMY 
	        && (this as BaseEnemy).CurrentEnemyType != EnemyType.MOTOBIKE_ENEMY)){
			Blood blood = GameManager.Instance.bloodPrefab.Spawn();
			blood.transform.parent = transform.parent;
			// Blood goes at the character's own x but at the y of the bullet contact.
			blood.transform.localPosition = new Vector2(transform.localPosition.x, contactPoint.y);
			// LEFT_TO_RIGHT keeps scale (1,1); every other direction mirrors the splash to (-1,1).
			if(directionEnemyAttack == BulletDirection.LEFT_TO_RIGHT)
				blood.Init(Vector2.one);
			else blood.Init(new Vector2(-1, 1));
		}else if(CurrentCharacterType == CharacterType.ENEMY)
			if((this as BaseEnemy).CurrentEnemyType == EnemyType.ROBOT_ENEMY 
	      			|| (this as BaseEnemy).CurrentEnemyType == EnemyType.TANK_ENEMY 
	         			|| (this as BaseEnemy).CurrentEnemyType == EnemyType.MOTOBIKE_ENEMY){
			// The spark is parented to the character so it moves with it, and it plays the bullet
			// impact sound.
			GameObject hitEffect = Instantiate(shootToSteelEffect) as GameObject;
			hitEffect.transform.parent = transform;
			hitEffect.transform.position = new Vector2(contactPoint.x, contactPoint.y);
			hitEffect.SetActive(true);
			hitEffect.GetComponent<ParticleSystem>().Play();
			AudioManager.Instance.PlayBulletSound();
		}
	}

	public virtual void GetHit(float damage){
		if(damage <= 0)
			return;
		Blood blood = GameManager.Instance.bloodPrefab.Spawn();
		blood.transform.parent = transform.parent;
		blood.transform.localPosition = transform.localPosition;
		// No attack direction is known here, so Random.Range(0,2), which returns 0 or 1, picks the
		// mirror side at random.
		if(Random.Range(0,2) == 0)
			blood.Init(Vector2.one);
		else blood.Init(new Vector2(-1, 1));
			
	}

    public virtual void OnCollisionEnter(Collision coll)
    {
        // Drag is cleared on the first contact with a MeshPiece and stays zero afterwards.
        if (myRigidbody.drag != 0 && coll.transform.name.Equals("MeshPiece"))
        {
            myRigidbody.drag = 0;
        }
    }

    public void RecoverySpeed()
    {
        // Only meaningful after OrgSpeed has been set; otherwise Speed becomes 0.
        Speed = orgSpeed;
    }
}
