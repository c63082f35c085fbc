/*
 * Sets up a tower obstacle on top of the fence entity. Init gives it fixed hp and defence, shows
 * the current stage number, readies the child TowerEnemy in IDLE, hides the shared smoke object
 * and locks the body in place. When a hit drops hp to zero or below, the tower enemy is set to
 * DIED, the stage counter advances, and StartAnimation plays an explosion sound, shows smoke and
 * spawns a gift box above the tower.
 */
using UnityEngine;

/// <summary>
/// Tower (A) entity.
/// </summary>
public class TowerEntity : FenceEntity_Scripts
{
	private TowerEnemy mTowerEnemy;
	private Transform smoke;
	private EasyFontTextMesh LblLevelTower;
	public override void Init (params object[] inputs) {
		base.Init (inputs);

		// The level is applied only at the end of Init, after these base stats are set.
		CurrentHp = MaxHP = 280f;
		Defence = 130f;
		// Lay text tu prefab:
		LblLevelTower = Utilizer.FindChildByName(this.transform, "LblLevel").GetComponent<EasyFontTextMesh>();	
		LblLevelTower.Text = GameManager.Instance.LevelStage.ToString();
		LblLevelTower.gameObject.SetActive (true);
		
		mTowerEnemy = Utilizer.FindChildByName (this.transform, "MachineEnemy").GetComponent<TowerEnemy> ();
		// The smoke object is shared under CharacterManager, not owned by the tower, so it is
		// hidden on Init and moved next to the tower when it explodes.
		smoke = Utilizer.FindChildByName (CharacterManager.Instance.transform, "Smoke");
		smoke.gameObject.SetActive (false);

		mTowerEnemy.CurrentActionType = ActionType.IDLE;
		mTowerEnemy.gameObject.SetActive(true);

		// constraint
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ |
								RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
								RigidbodyConstraints.FreezeRotationZ;
		
		// set current level day
		Level = GameManager.Instance.LevelStage;	
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		if (this.CurrentHp <= 0) {
			LblLevelTower.gameObject.SetActive(true);
			mTowerEnemy.CurrentActionType = ActionType.DIED;
			// The stage counter is raised before the gift box is spawned.
			GameManager.Instance.LevelStage++;
			StartAnimation ();
		}
	}
	
	private void StartAnimation () {
		AudioManager.Instance.PlayExplodeSound(WeaponType.TOWER);
		smoke.localPosition = this.transform.localPosition + new Vector3 (-2, 2, 0);
		smoke.gameObject.SetActive (true);

		GameObject boxGiftPrefab = MyPrefabManager.GetCommonPrefabPath ("BoxGift") as GameObject;
		var boxGift = Instantiate (boxGiftPrefab) as GameObject;
		boxGift.transform.parent = this.transform.parent;
		// The box is placed 10 units above the tower in the tower's parent space.
		boxGift.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y + 10, this.transform.localPosition.z);
	}
}
