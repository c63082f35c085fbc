/*
 * Fires one pooled bullet from the "Turret" child toward posEnd on every call that IsVibrating
 * does not block. No ammo is spent, reload state is not checked, and ChangeWeapon accepts every
 * switch without resetting any state.
 */
using UnityEngine;
using System;

public class PistolMotobike : WeaponBase {
	public PistolMotobike() : base() { }
	public override void Init (CharacterEntity character, WeaponType weaponType)
	{
		base.Init (character, weaponType);

		if (CurrentCharacterType == CharacterType.ENEMY) {
			Target = CharacterManager.Instance.player.transform;
		}
		
		if (Cartouche != null)
			Cartouche.gameObject.SetActive (false);
		
		Turret = Utilizer.FindChildByName (transform, "Turret");
	}

	public override bool ChangeWeapon ()
	{
		return true;
	}
	
	public override void CreateBullet (Vector2 posEnd)
	{
		base.CreateBullet (posEnd);
		// IsVibrating is the only gate; ammo and IsReloading are not checked.
		if (IsVibrating)
			return;
		
		PlayAttackSound ();
		AnimationShot ();
		CartoucheAction ();
		BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn ();
		bullet.transform.parent = CharacterManager.Instance.transform;
		bullet.transform.position = new Vector3 (Turret.position.x, Turret.position.y, -0.1f);
		bullet.transform.localScale = new Vector3 (1f, 1f, 1f);
		bullet.gameObject.SetActive (true);
		// Aims straight at posEnd; this class does not update the player's aim angle.
		bullet.InitData (Attack, Speed, Range, Penetration, Diffusion, transform, posEnd);
		
		if (bullet != null) {
			BulletManager.Instance.AddBulletList (bullet);
		}
	}
	
	override public void UpdateEulerAngles (Vector3 targetPosPixel)
	{
		base.UpdateEulerAngles (targetPosPixel);
	}
    override public void ReloadAnimation()
	{
		base.ReloadAnimation ();
	}
	
	public override void HandleWhenPlayerDied ()
	{
		base.HandleWhenPlayerDied ();
	}
	
	public override void CartoucheAction ()
	{
		base.CartoucheAction ();
	}
}
