/*
 * Animates a robot's hammer attack as a coroutine. Hit resets the arms and hammer to their
 * recorded starting pose and starts IEHit, which extends the parts and swings the weapon down and
 * back over about one second. Damage is applied only if the target is still within the robot's
 * attack distance at the swing. isHiting blocks overlapping attacks, and the three colliders are
 * enabled only while an attack runs. Init must run before Hit or Reset, because it records the
 * starting pose and fetches the colliders.
 */
using System.Collections;
using UnityEngine;

public class RobotHammer : WeaponBase
{
    /// <summary>
    /// True from the start of IEHit until its last step; Reset also clears it.
    /// </summary>
    private bool isHiting;

    public Transform arm1;
    public Transform arm2;
    public Transform hammer;

    public BoxCollider arm1Col;
    public BoxCollider arm2Col;
    public BoxCollider hammerCol;

    /// <summary>
    /// Starting positions recorded in Init. They are stored as Vector2, so z is not kept.
    /// </summary>
    private Vector2 orgLocalPosArm1;
    private Vector2 orgLocalPosArm2;
    private Vector2 orgLocalPosHammer;
    private Vector3 orgEulerAngles;

    public RobotHammer() : base() { }

    #region Init
        public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);

        if (CurrentCharacterType == CharacterType.ENEMY)
        {
                Target = CharacterManager.Instance.player.transform;
        }

        // Replaces any collider assigned in the inspector with the one on each part.
        arm1Col = arm1.GetComponent<BoxCollider>();
        arm2Col = arm2.GetComponent<BoxCollider>();
        hammerCol = hammer.GetComponent<BoxCollider>();

        arm1Col.enabled = false;
        arm2Col.enabled = false;
        hammerCol.enabled = false;

        orgLocalPosArm1 = arm1.localPosition;
        orgLocalPosArm2 = arm2.localPosition;
        orgLocalPosHammer = hammer.localPosition;
        orgEulerAngles = transform.eulerAngles;
    }
    #endregion

    #region Update
    /// <summary>
    /// Empty override, so the base class's per-frame Update logic does not run.
    /// </summary>
    public override void Update()
    {

    }
    #endregion

    #region Reset
    public override void Reset()
    {
        base.Reset();

        // Restores only the z rotation and the x positions, keeping the current y and z of each
        // part.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, orgEulerAngles.z);
        arm1.localPosition = new Vector3(orgLocalPosArm1.x, arm1.localPosition.y, arm1.localPosition.z);
        arm2.localPosition = new Vector3(orgLocalPosArm2.x, arm2.localPosition.y, arm2.localPosition.z);
        hammer.localPosition = new Vector3(orgLocalPosHammer.x, hammer.localPosition.y, hammer.localPosition.z);

        isHiting = false;

        arm1Col.enabled = false;
        arm2Col.enabled = false;
        hammerCol.enabled = false;
    }
    #endregion

    #region Hit
    public override void Hit(CharacterEntity targetCharacter)
    {
        if (isHiting)
            return;
        // Assigning a Vector2 to localPosition sets z to 0 on each part.
        arm1.localPosition = orgLocalPosArm1;
        arm2.localPosition = orgLocalPosArm2;
        hammer.localPosition = orgLocalPosHammer;
        transform.eulerAngles = orgEulerAngles;

        StartCoroutine(IEHit(targetCharacter));
    }

    private IEnumerator IEHit(CharacterEntity targetCharacter)
    {
        // Timeline: the parts extend from 0 to 0.2 s, the weapon swings down to -90 by 0.4 s with
        // the sound, rebounds to 10 by 0.6 s with the damage check, returns to its original angle
        // by 0.8 s, and retracts and releases at 1.0 s.
        arm1Col.enabled = true;
        arm2Col.enabled = true;
        hammerCol.enabled = true;

        isHiting = true;

        Hashtable optionsArm1 = iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.MoveTo(arm1.gameObject, optionsArm1);

        // These targets come from the positions Hit just restored, so arm2 moves 0.2 and the
        // hammer 0.1 left of their starting x, while arm1 goes to local x 0.
        Hashtable optionsArm2 = iTween.Hash("x", arm2.localPosition.x - 0.2f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.MoveTo(arm2.gameObject, optionsArm2);

        Hashtable optionsHammer = iTween.Hash("x", hammer.localPosition.x - 0.1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.MoveTo(hammer.gameObject, optionsHammer);

        yield return new WaitForSeconds(0.2f);

        Hashtable options = iTween.Hash("z", -90f, "time", 0.2f, "islocal", true);
        iTween.RotateTo(gameObject, options);

        yield return new WaitForSeconds(0.2f);
        AudioManager.Instance.PlayWeaponAttackSound(WeaponType.ROBOT_HAMMER);

        options = iTween.Hash("z", 10f, "time", 0.2f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.RotateTo(gameObject, options);

        yield return new WaitForSeconds(0.2f);
        // Requires CurrentCharacter to be a RobotEnemy. Damage is applied only if the target is
        // nearer than that robot's MinDistanceCanAttack at this point in the swing.
        if (Vector2.Distance(CurrentCharacter.transform.position, Target.position) < ((RobotEnemy)CurrentCharacter).MinDistanceCanAttack)
            base.Hit(targetCharacter);

        options = iTween.Hash("z", orgEulerAngles.z, "time", 0.2f, "easetype", iTween.EaseType.easeOutElastic, "islocal", true);
        iTween.RotateTo(gameObject, options);

        yield return new WaitForSeconds(0.2f);

        optionsArm1 = iTween.Hash("x", orgLocalPosArm1.x, "time", 0.5f, "islocal", true);
        iTween.MoveTo(arm1.gameObject, optionsArm1);

        optionsArm2 = iTween.Hash("x", orgLocalPosArm2.x, "time", 0.5f, "islocal", true);
        iTween.MoveTo(arm2.gameObject, optionsArm2);

        optionsHammer = iTween.Hash("x", orgLocalPosHammer.x, "time", 0.5f, "islocal", true);
        iTween.MoveTo(hammer.gameObject, optionsHammer);

        // The retract tweens last 0.5 s, so the attack is released while the parts are still
        // moving.
        yield return new WaitForSeconds(0.2f);

        isHiting = false;
        arm1Col.enabled = false;
        arm2Col.enabled = false;
        hammerCol.enabled = false;
    }
    #endregion
}
