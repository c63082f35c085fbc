using UnityEngine;

/// <summary>
/// Loads prefabs from their Resources folders. Callers cast the result with "as GameObject".
/// </summary>
public static class MyPrefabManager
{
    /// <summary>
    /// Weapons and other objects, e.g. "Weapon/PISTOL".
    /// </summary>
    public static Object GetObjectPrefabPath(string name)
    {
        return Resources.Load("Prefabs/Object/" + name);
    }

    /// <summary>
    /// Bullets, effects, coins, markers and rows shared by both scenes.
    /// </summary>
    public static Object GetCommonPrefabPath(string name)
    {
        return Resources.Load("Prefabs/Common/" + name);
    }

    /// <summary>
    /// HUD pieces such as the tutorial pages of each language.
    /// </summary>
    public static Object GetHUDPrefabPath(string name)
    {
        return Resources.Load("Prefabs/HUD/" + name);
    }
}
