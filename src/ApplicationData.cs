/*
 * Plain serializable structs and one enum that describe an application, its version text, players
 * and their scores, the language choice and the game's localized display strings.
 */
using UnityEngine;

[System.Serializable]
public struct ApplicationData
{
    /// <summary>
    /// With System.Serializable, Unity serializes these public fields by name, so renaming a field
    /// changes its serialized key in every struct here.
    /// </summary>
    public string name;
    public string id;

}

[System.Serializable]
public struct Config
{
    public string version_name;
    public string copyright;

}

[System.Serializable]
public struct Player
{
    public string id;
    public string name;
}


[System.Serializable]
public enum LanguageType
{
    /// <summary>
    /// No values are given, so the members take 0 to 3 in declaration order, and reordering them
    /// changes any stored numeric value.
    /// </summary>
    VIETNAMESE,
    ENGLISH,
    JAPANESE,
    CHINESE
}

[System.Serializable]
public struct PlayerWithScore
{
    /// <summary>
    /// Player and ApplicationData are structs, so each score entry holds its own copies of both
    /// rather than shared references.
    /// </summary>
    public Player user;
    public float score;
    public ApplicationData application;
}

[System.Serializable]
public struct ListScores
{
    /// <summary>
    /// The list is wrapped in a named field rather than being the struct itself; in a default
    /// ListScores this field is null until it is assigned.
    /// </summary>
    public System.Collections.Generic.List<PlayerWithScore> data;
    
}

[System.Serializable]
public struct TextGame
{
    // title menu
    public string press_to_start;
    /// <summary>
    /// Each field holds one piece of display text, grouped by screen as the inline comments mark;
    /// in a default TextGame every field is null until filled.
    /// </summary>
    public string setting;
    public string ranking;
    
    //setting game
    public string btnTutorial_title;
    public string reset;
    public string sound_effect;
    public string sound_background;
    public string game_color;

    public string ok;
	public string cancel;
    public string close;
    
    public string choose_your_weapons;
    
    public string you_can;
    //weapon name
    public string pistol;
    public string machinegun;
    public string shotgun;
    public string sniper;
    public string rocket;
    public string grenade;
    public string bow;
    public string knife;
    public string chainsaw;
    public string shuriken;
    //upgrade
    public string damage;
    public string reload;
    public string shots;
    public string speed;
    
    //dialog
    public string action_uc;
    public string purchase;
    public string purchase_uc;
    public string do_you_buy;
    public string accept_uc;
    public string cancel_uc;
    public string upgrade;
    public string upgrade_uc_2line;
    public string upgrade_uc_1line;
    public string do_you_upgrade;
    public string back_uc;
    
    // in game           
    public string pause_uc;
    public string continue_uc;
    public string quit_title_uc;
    public string quit_uc;
    public string game_over_uc;
    public string distance;
    public string kill;
    public string money;
    public string try_harder;
    public string retry_uc;
    public string done;
    public string customize_weapon_uc;
    public string my_best_record_uc;
    public string loading;

    public string not_enough_money;
    public string already_max_level;
    public string limit_weapon;
    public string do_you_quit;

    //tutorial
    public string tut_btn_skip;
    public string tut_btn_done;
    public string tut_title_dialog;
    public string tut_title_1;

    public string tut_content_1;
    public string tut_title_2;
    public string tut_content_2;

    public string tut_title_3;
    public string tut_content_3;
    public string tut_title_4;
    public string tut_content_4;

    public string tut_title_5;
    public string tut_content_5;

    // in ranking loading
    public string loading_ranking;

    // fb login
    public string disconnet_network;
    public string loginFbInfo;



  

        
}
