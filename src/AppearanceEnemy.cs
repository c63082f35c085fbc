using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Which enemy appears from which distance, and how strong it is there.
/// </summary>
public static class AppearanceEnemy
{
    /// <summary>
    /// Metres run before each enemy type can appear, indexed by EnemyType: PISTOL, MACHINE_GUN,
    /// SHOT_GUN, SNIPER, BOW, ROCKET, SHIELD, PARACHUTE, ROBOT, TANK, MOTOBIKE.
    /// </summary>
    private static readonly int[] APPEAR_DISTANCE = { 0, 20, 40, 80, 100, 160, 130, 60, 300, 250, 200 };

    /// <summary>
    /// Metres per enemy level. BaseEnemy.Level cuts the shoot delay to nothing at level 9, so that
    /// level should take a long run (800 m) to reach.
    /// </summary>
    private const int DISTANCE_PER_LEVEL = 100;

    /// <summary>
    /// Level 1 at the start, 2 from 100 m, 3 from 200 m, and so on.
    /// </summary>
    public static int GetEnemyLevelByDistance(int distance)
    {
        return 1 + distance / DISTANCE_PER_LEVEL;
    }

    /// <summary>
    /// Any type whose appearance distance is reached, all alike, so the mix widens as the run goes.
    /// </summary>
    public static EnemyType GetRandomEnemyType(int distance)
    {
        List<EnemyType> listType = new List<EnemyType>();
        for (int i = 0; i < APPEAR_DISTANCE.Length; i++)
        {
            if (distance >= APPEAR_DISTANCE[i])
            {
                listType.Add((EnemyType)i);
            }
        }
        return listType[Random.Range(0, listType.Count)];
    }
}
