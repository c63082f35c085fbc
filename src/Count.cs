/// <summary>
/// Enums for character actions, bullet and facing directions, character and enemy kinds, and weapon
/// kinds, some with explicit numeric codes.
/// </summary>
public enum ActionType
{
	IDLE,
	RUN_FORWARD,
	RUN_BACK,
	AVOID_UP,
	AVOID_DOWN,
	JUMP,
	JUMP_START,
	JUMP_END,
	DIED,
	RUSH,
	RELOAD_WARNING,
	FREEZE,
	TURNING
};

public enum BulletDirection
{
	RIGHT_TO_LEFT,
	LEFT_TO_RIGHT
};

public enum CharacterType
{
	PLAYER,
	ENEMY,
	HOSTAGE
};

public enum EnemyType
{
	PISTOL_ENEMY,
	MACHINE_GUN_ENEMY,
	SHOT_GUN_ENEMY,
	SNIPER_ENEMY,
	BOW_ENEMY,
	ROCKET_ENEMY,
	SHIELD_ENEMY,
	PARACHUTE_ENEMY,
	ROBOT_ENEMY,
	TANK_ENEMY,
	MOTOBIKE_ENEMY
};

public enum FaceDirection
{
	RIGHT_TO_LEFT,
	LEFT_TO_RIGHT,
	LEFT
};

public enum WeaponType
{
	PISTOL = 0,
	BOW = 1,
	SHOTGUN = 2,
	SNIPER = 3,
	SHURIKEN = 4,
	GRENADE = 5,
	ROCKET = 6,
	MACHINEGUN = 7,
	TANK_ROCKET = 8, 
	/// <summary>
	/// Members after TANK_ROCKET count up from it, so SHIELD is 9 and FENCE is 14, while WEAPON_MAX
	/// equals TANK_ROCKET, which is 8.
	/// </summary>
	SHIELD,
	MOTOBIKE_PISTOL,
	ROBOT_HAMMER,
	ROBOT_LASER,
	TOWER, 
	FENCE, 
	CHAINSAW = 98,
	KNIFE = 99,
	NONE = 100,

	WEAPON_MAX = TANK_ROCKET
};
