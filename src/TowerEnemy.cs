/*
 * A fixed gun built on the sniper. OnEnable runs Init, sets it to idle, pins it at local (0, 15,
 * 0) and registers it as both an enemy and a map obstruction. DoUpdate pins it again and calls
 * Attack each frame unless it is dead or frozen.
 */
using UnityEngine;

/// <summary>
/// @class: TowerEnemy 
/// </summary>
public class TowerEnemy : SniperEnemy
{
    private void OnEnable()
    {
        Level = GameManager.Instance.LevelStage;
        // Level goes in as inputs[0]; Init then replaces Level using the distance lookup, and
        // DistanceToTarget is overwritten with 50 afterwards.
        Init(Level);
        DistanceToTarget = 50;
        CurrentActionType = ActionType.IDLE;
        GetComponent<TweenAlphaTk2d>().enabled = false;
        GetComponent<tk2dSprite>().color = Color.white;
        MyTransform.localEulerAngles = Vector3.zero;
        MyTransform.localPosition = new Vector3(0f, 15f, 0f);
        CharacterManager.Instance.ListEnemies.Add(GetComponent<BaseEnemy>());
        IsInited = true;
        MapManager.Instance.ListObstructions.Add(MyTransform);
    }

    public override void DoUpdate()
    {
        if (!IsInited) return;

        if (CurrentActionType != ActionType.DIED && CurrentActionType != ActionType.FREEZE)
        {
            MyTransform.localPosition = new Vector3(0f, 15f, 0f);
            Attack();
        }

        if (MyTransform.position.x > TargetTransform.position.x)
        {
            MyTransform.localScale = new Vector3(1, MyTransform.localScale.y, MyTransform.localScale.z);            
        }
        else
        {
            MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y, MyTransform.localScale.z);            
        }
    }

    /// <summary>
    /// Only removes itself from the obstruction list; no base death handling runs.
    /// </summary>
    public override void Died()
    {
        MapManager.Instance.ListObstructions.Remove(MyTransform);
    }

    public override void OnCollisionEnter(Collision coll)
    {
    }
}
