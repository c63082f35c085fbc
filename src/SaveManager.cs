using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved profile and settings. Every value lives in PlayerPrefs and is read from there on each get,
/// so a PlayerPrefs.DeleteAll gives the defaults of a new profile again.
/// </summary>
public static class SaveManager
{
    /// <summary>
    /// Friends' scores, best first. FacebookManager fills it; the ranking, the title screen and the map
    /// markers read it, and the ranking clears it in place on refresh.
    /// </summary>
    private static List<PlayerWithScore> listScore = new List<PlayerWithScore>();
    public static List<PlayerWithScore> ListScore
    {
        get { return listScore; }
    }

    public static class MyProfile
    {
        public static int Money
        {
            get { return PlayerPrefs.GetInt("Money", 0); }
            set { PlayerPrefs.SetInt("Money", value); }
        }

        /// <summary>
        /// The best distance. A run shorter than the record keeps the record, since every finished
        /// run is written here.
        /// </summary>
        public static int Score
        {
            get { return PlayerPrefs.GetInt("Score", 0); }
            set
            {
                if (value > Score)
                {
                    PlayerPrefs.SetInt("Score", value);
                }
            }
        }

        public static int CountKilledEnemy
        {
            get { return PlayerPrefs.GetInt("CountKilledEnemy", 0); }
            set { PlayerPrefs.SetInt("CountKilledEnemy", value); }
        }

        /// <summary>
        /// Money earned in the last run.
        /// </summary>
        public static int SessionMoney
        {
            get { return PlayerPrefs.GetInt("SessionMoney", 0); }
            set { PlayerPrefs.SetInt("SessionMoney", value); }
        }

        /// <summary>
        /// Five slots of weapon type numbers, -1 for an empty slot. A new array is returned on each
        /// get, so a caller's edits count only once it sets the array back.
        /// </summary>
        public static int[] ListActiveWeapon
        {
            get { return GetArray("ListActiveWeapon", "0,-1,-1,-1,-1"); }
            set { SetArray("ListActiveWeapon", value); }
        }

        /// <summary>
        /// One entry per shop weapon, indexed by (int)WeaponType: -1 locked, 1 owned. Only the pistol
        /// is owned in a new profile.
        /// </summary>
        public static int[] ListUnlockWeapon
        {
            get { return GetArray("ListUnlockWeapon", "1,-1,-1,-1,-1,-1,-1,-1"); }
            set { SetArray("ListUnlockWeapon", value); }
        }

        /// <summary>
        /// A weapon never upgraded is level 1, the lowest level with weapon data.
        /// </summary>
        public static int GetLevel(WeaponType weaponType)
        {
            return PlayerPrefs.GetInt("WeaponLevel" + (int)weaponType, 1);
        }

        public static void SetLevel(int level, WeaponType weaponType)
        {
            PlayerPrefs.SetInt("WeaponLevel" + (int)weaponType, level);
        }

        public static bool PlayedTutorial
        {
            get { return PlayerPrefs.GetInt("PlayedTutorial", 0) == 1; }
            set { PlayerPrefs.SetInt("PlayedTutorial", value ? 1 : 0); }
        }

        /// <summary>
        /// Set once the player has signed in to Facebook, so later starts sign in by themselves.
        /// </summary>
        public static bool AllowLogUseFB
        {
            get { return PlayerPrefs.GetInt("AllowLogUseFB", 0) == 1; }
            set { PlayerPrefs.SetInt("AllowLogUseFB", value ? 1 : 0); }
        }

        private static int[] GetArray(string key, string defaultValue)
        {
            string[] items = PlayerPrefs.GetString(key, defaultValue).Split(',');
            int[] result = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                result[i] = int.Parse(items[i]);
            }
            return result;
        }

        private static void SetArray(string key, int[] value)
        {
            PlayerPrefs.SetString(key, string.Join(",", System.Array.ConvertAll(value, x => x.ToString())));
        }
    }

    public static class MySettings
    {
        /// <summary>
        /// Kept as "#RRGGBB" and read back through Util.HexToColor, so a saved colour equals the
        /// COLOR_FILTER entry it came from. White means no filter.
        /// </summary>
        public static Color ColorFilter
        {
            get { return Util.HexToColor(PlayerPrefs.GetString("ColorFilter", "#FFFFFF")); }
            set
            {
                PlayerPrefs.SetString("ColorFilter", "#" + ToHex(value.r) + ToHex(value.g) + ToHex(value.b));
            }
        }

        public static float VolumeEffect
        {
            get { return PlayerPrefs.GetFloat("VolumeEffect", 1); }
            set { PlayerPrefs.SetFloat("VolumeEffect", value); }
        }

        public static float VolumeMusic
        {
            get { return PlayerPrefs.GetFloat("VolumeMusic", 1); }
            set { PlayerPrefs.SetFloat("VolumeMusic", value); }
        }

        private static string ToHex(float channel)
        {
            return ((int)(channel * 255 + 0.5f)).ToString("X2");
        }
    }

    public static class MyDevice
    {
        /// <summary>
        /// Picks the ad network on Android; the desktop player is never a rooted phone.
        /// </summary>
        public static bool IsRootedDevice
        {
            get { return false; }
        }
    }
}
