/*
 * Sound effect kinds, numbered from ITEM at 0 up to OPEN_JAIL at 10.
 */
using UnityEngine;
public enum SoundEffectType
{
	ITEM = 0,
	UPGRADE,
	UNLOCK,
	PLAYER_HIT,
	START_GAME,
	CONFIRM_ERROR,
	WEAPON_SELECT,
	NEW_SCORE,
	COIN,
	BUTTON_PUSH,
	OPEN_JAIL
};
