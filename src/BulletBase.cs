using UnityEngine;
using System.Collections;

/// <summary>
/// A shot of any weapon. The weapon puts it at its turret and calls InitData; the prefab decides
/// how it travels. Without a Rigidbody it hits around itself once, where it was put (the knife,
/// chainsaw and shield "KnifeReamer"). With one it flies: straight at the weapon's speed, or on a
/// ballistic path when the body uses gravity; a radius makes a flying shot explode.
/// </summary>
public class BulletBase : MonoBehaviour
{
    /// <summary>
    /// World units a second for each point of the weapon's Speed: a pistol's 5 flies 100 units a
    /// second, about five times the player's run.
    /// </summary>
    private const float SPEED_UNIT = 20f;

    /// <summary>
    /// The reach at the blade for a shot without a Rigidbody, the blast for a flying one (0: no
    /// blast).
    /// </summary>
    public float radius;

    private int mAttack;
    private bool mPenetration;
    private bool mIsEnemyShot;
    private WeaponType mWeaponType;
    private Rigidbody mRigidbody;
    private Vector3 mLastPosition;
    // Characters already hit, so that a penetrating shot or a blast hurts each one once.
    private ArrayList mHitList;

    /// <summary>
    /// Arrows and shurikens stay stuck in the fence or barrel they hit.
    /// </summary>
    protected virtual bool SticksInObstruction
    {
        get { return false; }
    }

    /// <summary>
    /// owner is the weapon's transform, whose holder tells the side. Range and diffusion are taken
    /// for the weapons' common call but change nothing in flight.
    /// </summary>
    public void InitData(int attack, float speed, float range, bool penetration, bool diffusion, Transform owner, Vector2 target)
    {
        WeaponBase weapon = owner.GetComponent<WeaponBase>();
        mAttack = attack;
        mPenetration = penetration;
        mIsEnemyShot = weapon.CurrentCharacterType == CharacterType.ENEMY;
        mWeaponType = weapon.CurrentWeaponType;
        mHitList = new ArrayList();
        mLastPosition = transform.position;
        // Read here rather than in Awake, because rockets and arrows get their data while still
        // inactive.
        mRigidbody = rigidbody;
        if (mRigidbody == null)
            return;

        Vector3 velocity;
        if (mRigidbody.useGravity)
            velocity = Util.BallisticVel(target, transform.position);
        else
            velocity = (target - (Vector2)transform.position).normalized * speed * SPEED_UNIT;
        mRigidbody.velocity = velocity;
        transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg);
    }

    void Update()
    {
        if (mRigidbody == null)
        {
            HitAround();
            RemoveBullet(null);
            return;
        }

        // The path since the last frame is swept, so a fast shot cannot jump over a target.
        Vector3 position = transform.position;
        if (position != mLastPosition)
        {
            Vector3 move = position - mLastPosition;
            Vector3 start = mLastPosition;
            RaycastHit[] hits = Physics.RaycastAll(start, move.normalized, move.magnitude);
            mLastPosition = position;
            float distance = float.MaxValue;
            CharacterEntity stopper = null;
            Vector3 point = position;
            // A target that moved over the shot since the last frame is not met by the ray, which
            // starts inside it; it is hit where the shot was.
            foreach (Collider inside in Physics.OverlapSphere(start, 0f))
            {
                CharacterEntity character = inside.GetComponent<CharacterEntity>();
                if (!IsTarget(character))
                    continue;
                if (mPenetration && radius == 0)
                {
                    Hit(character, start);
                }
                else
                {
                    distance = 0;
                    stopper = character;
                    point = start;
                }
            }
            foreach (RaycastHit hit in hits)
            {
                CharacterEntity character = hit.collider.GetComponent<CharacterEntity>();
                bool isTarget = IsTarget(character);
                // A penetrating shot hurts everyone on its way; an exploding one also goes off on
                // the ground.
                if (isTarget && mPenetration && radius == 0)
                {
                    Hit(character, hit.point);
                }
                else if ((isTarget || radius > 0 && hit.collider.name.Equals("MeshPiece")) && hit.distance < distance)
                {
                    distance = hit.distance;
                    stopper = isTarget ? character : null;
                    point = hit.point;
                }
            }
            if (distance < float.MaxValue)
            {
                transform.position = point;
                if (radius > 0)
                {
                    HitAround();
                    AudioManager.Instance.PlayExplodeSound(mWeaponType);
                }
                else
                {
                    Hit(stopper, point);
                }
                RemoveBullet(stopper);
                return;
            }
        }

        // Off the sides or the bottom of the screen; an arc may rise above the top and come back.
        Vector3 screenPoint = GameManager.Instance.gameCamera.WorldToScreenPoint(position);
        if (screenPoint.x < 0 || screenPoint.x > Screen.width || screenPoint.y < 0)
            RemoveBullet(null);
    }

    /// <summary>
    /// The player's and freed hostages' shots hit live enemies and map objects off the player's
    /// layer; enemies' shots hit the live ones on it (the player and freed hostages).
    /// </summary>
    bool IsTarget(CharacterEntity character)
    {
        if (character == null || character.CurrentHp <= 0 || mHitList.Contains(character))
            return false;
        bool onPlayerSide = character.gameObject.layer == CharacterManager.Instance.player.gameObject.layer;
        if (mIsEnemyShot)
            return onPlayerSide;
        return !onPlayerSide && character.CurrentCharacterType == CharacterType.ENEMY;
    }

    /// <summary>
    /// Hurts the targets within radius: all of them for a blast, one at the blade unless the weapon
    /// penetrates.
    /// </summary>
    void HitAround()
    {
        foreach (Collider hitCollider in Physics.OverlapSphere(transform.position, radius))
        {
            CharacterEntity character = hitCollider.GetComponent<CharacterEntity>();
            if (IsTarget(character))
            {
                Hit(character, transform.position);
                if (mRigidbody == null && !mPenetration)
                    return;
            }
        }
    }

    /// <summary>
    /// Damage by the rule of WeaponBase.Hit, given with the contact point in the target's parent
    /// space, where the target bleeds and checks a headshot: a contact more than 0.06 above it.
    /// </summary>
    void Hit(CharacterEntity target, Vector3 point)
    {
        mHitList.Add(target);
        float damage = 0;
        if (target.tag.Equals("Player"))
        {
            damage = ((mAttack / 2.0f) - (target.Defence / 4.0f)) / 5f;
        }
        else if (target.tag.Equals("Enemy"))
        {
            damage = (mAttack / 2.0f) - (target.Defence / 4.0f);
        }
        Vector3 contactPoint = target.transform.parent.InverseTransformPoint(point);
        // Set before the hit, because a killing hit pays the enemy's coins, doubled for a headshot.
        target.IsHeadShot = contactPoint.y - target.transform.localPosition.y > 0.06f;
        target.DetectDirectionOfAttack(target.transform.position.x > transform.position.x ? BulletDirection.LEFT_TO_RIGHT : BulletDirection.RIGHT_TO_LEFT);
        target.GetShootAtContact(damage, contactPoint);
    }

    /// <summary>
    /// Ends the shot after it hit target (null: nothing, or the fence it stuck in broke). An arrow
    /// or shuriken stays in a fence or barrel, whose RemoveFence or RemoveBarrel removes it when it
    /// breaks.
    /// </summary>
    public void RemoveBullet(CharacterEntity target)
    {
        if (SticksInObstruction && (target is FenceEntity_Scripts || target is OilEntity))
        {
            transform.parent = target.transform;
            mRigidbody.isKinematic = true;
            enabled = false;
            return;
        }
        BulletManager.Instance.ListBullet.Remove(this);
        this.Recycle();
    }
}
