/*
 * Supplies hard-coded weapon stats and prices as boxed object arrays. GetWeaponData returns a
 * weapon type's base stats, and GetWeaponDataByLevel scales damage, magazine, time to the next
 * attack and reload time from them by level, capped at LevelMax. The upgrade cost is worked out
 * from the unlock price. The nested EnemyDataTemp builds enemy arrays that borrow slot 5 from the
 * pistol or machine gun data. Callers cast by slot position and boxed type, so changing a slot's
 * type breaks their casts.
 */
using UnityEngine;

/// <summary>
/// Weapon data temporary.
/// </summary>
public static class WeaponDataTemp
{
    /// <summary>
    /// Public and mutable: GetWeaponDataByLevel clamps any higher level to this value.
    /// </summary>
    public static int LevelMax = 30;

	/// <summary>
	/// Slot order: 0 int damage, 1 float speed, 2 int magazine, 3 float range, 4 float time to the
	/// next attack, 5 float reload time, 6..8 bools, 9 the type. Callers cast by position, so types
	/// and order must not change. A new array is built on each call, so callers may change it.
	/// </summary>
	public static object[] GetWeaponData (WeaponType weaponType)
	{
		object[] weaponData;
		
		// Each case builds a new array, so no two callers share one.
		switch (weaponType) {
			
		case WeaponType.KNIFE:
            weaponData = new object[] { 70, 1f, 1, 0f, 10f, 0f, true, false, false, weaponType }; 
			break;
			
		case WeaponType.PISTOL:
            weaponData = new object[] { 100, 5f, 12, 0f, 10f, 1.5f, true, false, false, weaponType }; 
			break;
			
		case WeaponType.MACHINEGUN:
            weaponData = new object[] { 75, 7f, 32, 0f, 8f, 3f, true, false, true, weaponType }; 
			break;
			
		case WeaponType.SHOTGUN:
            weaponData = new object[] { 80, 4f, 5, 0f, 20f, 3f, true, false, true, weaponType };
            break;
			
		case WeaponType.SNIPER:
            weaponData = new object[] { 120, 9f, 6, 0f, 18f, 3f, true, true, false, weaponType };
			break;
			
		case WeaponType.ROCKET:
            weaponData = new object[] { 500, 8f, 1, 0f, 50f, 5f, false, false, false, weaponType };
			break;
			
		case WeaponType.BOW:
            weaponData = new object[] { 100, 5f, 15, 0f, 10f, 3f, false, false, false, weaponType };
			break;
		case WeaponType.GRENADE:
            weaponData = new object[] { 300, 3f, 2, 0f, 30f, 4f, false, true, false, weaponType };
			break;
		case WeaponType.CHAINSAW:
            weaponData = new object[] { 90, 1f, 1, 0f, 15f, 0f, true, false, false, weaponType };
			break;
		case WeaponType.SHURIKEN:
            weaponData = new object[] { 60, 5f, 30, 0f, 0f, 2f, true, false, false, weaponType };
			break;
		case WeaponType.TANK_ROCKET:
            weaponData = new object[] { 500, 5f, 8, 0f, 5f, 1f, true, false, false, weaponType };
			break;
		case WeaponType.MOTOBIKE_PISTOL:
            weaponData = new object[] { 100, 5f, 12, 0f, 7f, 1f, true, false, false, weaponType };
			break;
		case WeaponType.SHIELD:
            weaponData = new object[] { 20, 5f, 8, 0f, 5f, 1f, true, false, false, weaponType };
			break;
		case WeaponType.ROBOT_HAMMER:
            weaponData = new object[] { 500, 5f, 8, 0f, 5f, 1f, true, false, false, weaponType };
			break;
		case WeaponType.ROBOT_LASER:
            weaponData = new object[] { 300, 5f, 8, 0f, 5f, 1f, true, false, false, weaponType };
			break;
		default:
            // Unlike every listed case, the fallback puts 1f in slot 3.
            weaponData = new object[] { 5, 5f, 8, 1f, 5f, 1f, true, false, false, weaponType };
			break;
		}
		return weaponData;
	}
	

	
	public static object[] GetWeaponDataByLevel(int level, WeaponType weaponType)
	{
        // A level of 0 or below gives null instead of an array, and levels above LevelMax are
        // treated as LevelMax.
        if(level <= 0)
        {
            return null;
        }

        if (level > LevelMax)
        {
            level = LevelMax;
        }

        object[] weaponData = GetWeaponData(weaponType);

        // Damage rises 5% of its base per level and is rounded up: a knife at base 70 gives 84 at
        // level 5, and a pistol at base 100 gives 245 at level 30.
        int damage = Mathf.CeilToInt((int)weaponData[0] + (level - 1) * (int)weaponData[0] / 20.0f);

        // Integer division truncates before CeilToInt sees the value: a pistol magazine of 12
        // stays 12 at level 2 (12/20 is 0) and becomes 14 at level 5 (48/20 is 2).
        int magazine = Mathf.CeilToInt((int)weaponData[2] + (level - 1) * (int)weaponData[2] / 20);

        // A boxed float cannot be unboxed straight to double, so the slot is round-tripped through
        // its string form first.
        weaponData[4] = double.Parse(weaponData[4].ToString());
        // Slot 4 drops 2.5% of its base per level and is cut, not rounded, to one decimal: 10 at
        // level 5 gives 9.0.
        string timeToNextAttackText = ((double)weaponData[4] - (level - 1) * (double)weaponData[4] / 40).ToString(System.Globalization.CultureInfo.InvariantCulture);
        // Keeps at most one digit after the point, so level 2 with base 10 turns 9.75 into "9.7".
        if(timeToNextAttackText.IndexOf(".") > 0 && timeToNextAttackText.Length > (timeToNextAttackText.IndexOf(".") + 2))
        {
            timeToNextAttackText = timeToNextAttackText.Remove(timeToNextAttackText.IndexOf(".") + 2);
        }

        double timeToNextAttack = double.Parse(timeToNextAttackText, System.Globalization.CultureInfo.InvariantCulture);
        // At LevelMax 30 the time to the next attack reaches 27.5% of its base, so this floor at 0
        // only matters if the rate changes.
        if(timeToNextAttack < 0)
        {
            timeToNextAttack = 0;
        }

        // Same string round trip as slot 4, so the unboxing cast to double below works.
        weaponData[5] = double.Parse(weaponData[5].ToString());
        // The reload time drops 1.5% of its base per level: 3 at level 11 gives 2.55, cut to 2.5.
        string reloadTimeText = ((double)weaponData[5] - (level - 1) * (double)weaponData[5] / 200 * 3).ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (reloadTimeText.IndexOf(".") > 0 && reloadTimeText.Length > (reloadTimeText.IndexOf(".") + 2))
        {
            reloadTimeText = reloadTimeText.Remove(reloadTimeText.IndexOf(".") + 2);
        }
        double reloadTime = double.Parse(reloadTimeText, System.Globalization.CultureInfo.InvariantCulture);
        // At level 30 the reload time is still 56.5% of its base, so this floor is only reached if
        // the rate changes.
        if (reloadTime < 0)
        {
            reloadTime = 0;
        }

        weaponData[0] = damage;
        weaponData[2] = magazine;
        // Slots 4 and 5 go back to boxed floats, so callers can cast them exactly as they cast
        // GetWeaponData's result.
        weaponData[4] = float.Parse(timeToNextAttack.ToString());
        weaponData[5] = float.Parse(reloadTime.ToString());

		return weaponData;
	}
	
    /// <summary>
    /// Gets the money to upgrade weapon by level.
    /// </summary>
    /// <returns>The money to upgrade weapon by level.</returns>
    /// <param name="level">Level.</param>
    /// <param name="weaponType">Weapon type.</param>
	public static int GetMoneyToUpgradeWeaponByLevel (int level, WeaponType weaponType)
	{
        int money = GetMoneyToUnlockWeapon(weaponType);

        // The upgrade costs 10% of the unlock price plus 100 per level, truncated to int: a pistol
        // at level 3 costs 500 + 300 = 800.
        money = (int)(money * 0.1f + level * 100);
		
		return money;
	}

    /// <summary>
    /// Gets the money to unlock weapon.
    /// </summary>
    /// <returns>The money to unlock weapon.</returns>
    /// <param name="weaponType">Weapon type.</param>
    public static int GetMoneyToUnlockWeapon(WeaponType weaponType)
    {
        int money = 0;

        // Types without a case here, such as TANK_ROCKET, SHIELD and the robot weapons, cost the
        // default 5000.
        switch (weaponType)
        {

            case WeaponType.KNIFE:
                money = 3000;
                break;

            case WeaponType.PISTOL:
                money = 5000;
                break;

            case WeaponType.MACHINEGUN:
                money = 30000;
                break;

            case WeaponType.SHOTGUN:
                money = 6000;
                break;

            case WeaponType.SNIPER:
                money = 8500;
                break;

            case WeaponType.ROCKET:
                money = 20000;
                break;

            case WeaponType.BOW:
                money = 3000;
                break;

            case WeaponType.GRENADE:
                money = 13000;
                break;

            case WeaponType.CHAINSAW:
                money = 4000;
                break;

            case WeaponType.SHURIKEN:
                money = 10000;
                break;

            default:
                money = 5000;
                break;
        }
        return money;
    }

    /// <summary>
    /// Enemy arrays have nine slots and no type slot. They differ only in slot 2, except the
    /// machine gun enemy, which also has its own values in slots 4 to 6; shot gun, parachute and
    /// unlisted enemies match the pistol enemy.
    /// </summary>
    public static class EnemyDataTemp
    {
        public static object[] GetWeaponData(EnemyType enemyType)
        {
            object[] weaponData;
            // Slot 5 of the pistol data, the boxed 1.5f, is reused as the seventh enemy slot; the
            // cast to float only works while that slot holds a boxed float.
            float range = (float)WeaponDataTemp.GetWeaponData(WeaponType.PISTOL)[5];
            switch (enemyType)
            {
                case EnemyType.PISTOL_ENEMY:
                    weaponData = new object[] { 15f,90f, 0 ,0.5f, 1f, 5f, range, true, false };
                    break;
                case EnemyType.MACHINE_GUN_ENEMY:
                    {
                        // The machine gun's slot 5 is 3f.
                        float machineGunRange = (float)WeaponDataTemp.GetWeaponData(WeaponType.MACHINEGUN)[5];
                        weaponData = new object[] { 15f,90f, 0 ,0.5f, 1.5f, 3f, machineGunRange, true, false };
                        break;
                    }
                case EnemyType.SHOT_GUN_ENEMY:
                    {
                        weaponData = new object[] { 15f,90f, 0 ,0.5f, 1f, 5f, range, true, false };
                        break;
                    }
                case EnemyType.SHIELD_ENEMY:
                    {
                        weaponData = new object[] { 15f, 90f, 5, 0.5f, 1f, 5f, range, true, false };
                        break;
                    }
                case EnemyType.PARACHUTE_ENEMY:
                    {
                        weaponData = new object[] { 15f,90f, 0 ,0.5f, 1f, 5f, range, true, false };
                        break;
                    }
                case EnemyType.ROBOT_ENEMY:
                    {
                        weaponData = new object[] { 15f, 90f, 10, 0.5f, 1f, 5f, range, true, false };
                        break;
                    }
                case EnemyType.TANK_ENEMY:
                    {
                        weaponData = new object[] {15f, 90f, 8, 0.5f, 1f, 5f, range, true, false };
                        break;
                    }
                case EnemyType.MOTOBIKE_ENEMY:
                    {
                        weaponData = new object[] {15f, 90f, 3, 0.5f, 1f, 5f, range, true, false };
                        break;
                    }
                default:
                    {
                        weaponData = new object[] { 15f,90f, 0 ,0.5f, 1f, 5f, range, true, false };
                        break;
                    }
            }

            return weaponData;
        }
    }
}
