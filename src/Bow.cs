/*
 * Implements a bow that fires a fan of arrows after a quarter-second draw. CreateBullet checks
 * that the bow is free and loaded, then starts the WaitForShot coroutine. That coroutine spends
 * one round, aims the player's bow and spawns GetNumArrows() bullets spread sideways around the
 * tap point. mStartTime is set when the shot starts and again when it ends, and Update uses it to
 * stop aiming for two seconds after each shot.
 */
using System;
using System.Collections;
using UnityEngine;

public class Bow : WeaponBase
{
	/// <summary>
	/// Time of the last shot's start or end. Update does nothing until two seconds after it; while
	/// it is still 0, that covers the first two seconds of play.
	/// </summary>
	private float mStartTime;

	public override void Init(CharacterEntity character, WeaponType weaponType)
	{
		base.Init(character, weaponType);
		if (base.CurrentCharacterType == CharacterType.ENEMY)
		{
			this.Target = CharacterManager.Instance.player.transform;
		}
		if (this.Cartouche != null)
		{
			this.Cartouche.gameObject.SetActive(false);
		}
		this.Turret = base.transform.FindChildByName("Turret");
        BulletAsset = MyPrefabManager.GetCommonPrefabPath("BowBullet") as GameObject;
	}

	public override bool ChangeWeapon()
	{
		this.IsVibrating = false;
		this.ChangeWeaponFinish();
		// Returns false only when the count is negative. An empty bow (0) still counts as a
		// successful switch.
		if (this.BulletCurrent < 0)
		{
			return false;
		}
		this.CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("bow_shoot0001");
		return true;
	}

	public override void Update()
	{
		// Returning here also skips base.Update, not only the aiming below.
		if (this.mStartTime + 2f > Time.time)
		{
			return;
		}
		base.Update();
        if (this.Target != null)
        {
            if (base.transform.parent.position.x > this.Target.position.x)
            {
                // The 30 degree offset tilts the bow toward the player.
                base.transform.parent.eulerAngles = new Vector3(0f, 180f, -Mathf.Atan2(base.transform.parent.position.y - CharacterManager.Instance.player.transform.position.y, base.transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 30f);
            }
            else
            {
                base.transform.parent.eulerAngles = new Vector3(0f, 180f, Mathf.Atan2(base.transform.parent.position.y - CharacterManager.Instance.player.transform.position.y, base.transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 180f + 30f);
            }
        }
	}

	public override void CreateBullet(Vector2 posEnd)
	{
		base.CreateBullet(posEnd);
		// base.CreateBullet has already run even when this check stops the bow from firing.
		if (this.IsVibrating || this.IsReloading || this.BulletCurrent < 1)
		{
			return;
		}
		this.IsVibrating = true;
        iTween.Stop(base.gameObject);
		base.StartCoroutine(this.WaitForShot(posEnd));
	}

	private IEnumerator WaitForShot(Vector2 posEnd)
	{
		this.mStartTime = Time.time;
		this.CurrentAnimator.Play("Shot");
		yield return new WaitForSeconds(0.25f);
		// If the weapon was switched during the draw, nothing is fired and no round is spent, but
		// the cooldown below still runs.
		if (!this.IsChange)
		{
			if (this.BulletCurrent >= 1)
			{
				// One round is spent per volley, however many arrows it holds.
				this.BulletCurrent--;
			}
			if (this.CurrentCharacterType == CharacterType.PLAYER)
			{
				HUDManager.Instance.SetBulletCurrent(this.BulletCurrent);
                this.UpdateEulerAngles(Util.BallisticVel(posEnd, this.transform.position));
			}
            PlayAttackSound();
            for (int index = 0; index < GetNumArrows(); index++)
            {
                GameObject bulletObject = Instantiate(BulletAsset) as GameObject;
                bulletObject.transform.parent = CharacterManager.Instance.transform;
                bulletObject.transform.position = new Vector3(Turret.position.x, Turret.position.y, -.1f);
                bulletObject.transform.localScale = new Vector3(1, 1, 1);
                BulletBase bullet = bulletObject.GetComponent<BulletBase>();
                // Offsets are in steps of 2 units along x. For 3 arrows the integer 3/2 = 1 gives
                // -2, 0 and 2. For 4 arrows, 4/2 = 2 with the 0.5 shift gives -3, -1, 1 and 3. For
                // 5 arrows they are -4, -2, 0, 2 and 4.
                bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, base.transform, posEnd + (index - GetNumArrows() / 2 + ((GetNumArrows() % 2 == 0)?.5f:0)) * Vector2.right*2);
                bulletObject.SetActive(true);
                // Both velocity parts are taken as absolute values, so the arrow's tilt always
                // falls between 0 and 90 degrees.
                bulletObject.transform.localEulerAngles = new Vector3(bulletObject.transform.eulerAngles.x, bulletObject.transform.eulerAngles.y, Mathf.Atan2(Mathf.Abs(bulletObject.rigidbody.velocity.y), Mathf.Abs(bulletObject.rigidbody.velocity.x)) * Mathf.Rad2Deg);
            }
		}
		yield return new WaitForSeconds(0.25f);
		this.mStartTime = Time.time;
		this.IsVibrating = false;
		yield break;
	}

	/// <summary>
	/// Volley size by level: below 10 gives 3 arrows, below 20 gives 4, and 5 from level 20 on.
	/// </summary>
	private int GetNumArrows()
	{
		if(this.mLevel < 10)
		{
			return 3;
		}
		else if (this.mLevel < 20)
		{
			return 4;
		}
		return 5;
	}

	public override void UpdateEulerAngles(Vector3 targetPosPixel)
	{
        // For leftward aims both parts are taken as absolute values, so the angle stays between 0
        // and 90 degrees on the mirrored side.
        if (targetPosPixel.x < 0)
        {
            base.transform.parent.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(Mathf.Abs(targetPosPixel.y), Mathf.Abs(targetPosPixel.x)) * Mathf.Rad2Deg);
        }
        else
        {
            base.transform.parent.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(targetPosPixel.y, targetPosPixel.x) * Mathf.Rad2Deg);
        }  
	}

	public override void ReloadAnimation()
	{
		base.ReloadAnimation();
	}

	public override void HandleWhenPlayerDied()
	{
		base.HandleWhenPlayerDied();
	}

	public override void ReloadAnimationFinish()
	{
		// Leaves the bow on the first frame of its Shot clip, which is the resting pose after a
		// reload.
		this.CurrentAnimator.Play("Shot");
		this.CurrentAnimator.StopAndResetFrame();
	}
}
