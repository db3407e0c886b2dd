using UnityEngine;

public class DestroyableUnit : MonoBehaviour
{
    public Transform myTrf;
    public GameObject myObj;
    // Projectiles aim here and effects show here.
    public Transform waistTrf;
    public float attackedableRadius;
    [HideInInspector]
    public float tmpDistance;

    public float maxHP;
    public float nowHP;
    public bool isPlayerUnit;

    protected DestroyableUnitsInfo MyUnitsInfo
    {
        get
        {
            return isPlayerUnit ? FiledObjectManager.GetInstance.PlayerDestroyableUnitsInfo
                : FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo;
        }
    }

    /// <summary>
    /// Returns true when this hit destroys the unit. A unit already destroyed takes nothing.
    /// </summary>
    public bool BeAttacked(float power)
    {
        if (!myObj.activeSelf)
        {
            return false;
        }
        nowHP -= power;
        GameControllUIPanel.GetInstance.damageFontPoolManager.PopObject().ActiveObject(waistTrf, power);
        if (nowHP <= 0)
        {
            BeforeDestroy();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays the death sound, then leaves the field as instantPush does.
    /// </summary>
    public virtual void BeforeDestroy()
    {
        SoundManager.GetInstance.unitDieSound.Play();
        instantPush();
    }

    /// <summary>
    /// Leaves its side's list and the field, which DestroyableUnitsInfo.DestroyAll and PushAll
    /// rely on.
    /// </summary>
    public void instantPush()
    {
        MyUnitsInfo.RemoveDestroyableUnit(this);
        myObj.SetActive(false);
    }

    public virtual void SetIdle() { }
    public virtual void SetStopOn() { }
    public virtual void SetStopOff() { }
}
