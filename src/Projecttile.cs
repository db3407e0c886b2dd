/*
 * A pooled projectile that homes on a target's waist each frame and, once within the target's
 * attackedableRadius, deals single or splash damage, spawns a hit particle, tells the shooting
 * AIUnit to resume moving if the target died, and returns itself to the pool. ActiveObject places
 * it, ShootToTarget arms it, and DisableObject disarms it and resets its scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Projecttile : MonoBehaviour
{
    public ProjectTilePoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;

    public Vector3 originScale;

    public SplashAttackInfo splashAttackInfo;
    public SingleAttackInfo singleAttackInfo;
    public DamageType myDamageType;

    /// <summary>
    /// Update does nothing until ShootToTarget sets this, and DisableObject clears it before
    /// pooling.
    /// </summary>
    bool missileGoingOn;

    DestroyableUnit target;
    float Speed;

    bool isEnemyDie;

    public AIUnit myAiUnit;

    private void Awake()
    {
        if(myTrf == null)
        {
            myTrf = transform;
        }
        if(myObj == null)
        {
            myObj = gameObject;
        }
    }

    public void SetPower(float power)
    {
        splashAttackInfo.Power = power;
        singleAttackInfo.Power = power;
    }

    public void ActiveObject(Vector3 Position,Transform parent = null)
    {
        myTrf.parent = parent;
        myTrf.position = Position;
        myObj.SetActive(true);
    }

    public void DisableObject()
    {
        missileGoingOn = false;
        myPoolManager.PushObject(this);
        myTrf.localScale = originScale;
        myObj.SetActive(false);
    }

    private void Update()
    {
        if (missileGoingOn)
        {
            // MoveTowards never overshoots, so at Speed 20 and 0.05 s per frame it advances at
            // most 1 unit per frame.
            myTrf.position = Vector3.MoveTowards(myTrf.position, target.waistTrf.position, Speed * Time.deltaTime);
            if (Vector3.Distance(myTrf.position,target.waistTrf.position) <= target.attackedableRadius)
            {
                if (myDamageType == DamageType.Splash)
                {
                    isEnemyDie = SplashDamageAttack(target);
                }
                else if (myDamageType == DamageType.Single)
                {
                    isEnemyDie = SingleDamageAttack(target);
                }
                if (isEnemyDie && myAiUnit != null)
                {
                    myAiUnit.SetUnitStateMove();
                }
                DisableObject();
            }
        }
    }

    public void ShootToTarget(DestroyableUnit myTarget , float mySpeed)
    {
        // Cleared so a reused projectile cannot notify the unit that fired it earlier.
        myAiUnit = null;
        missileGoingOn = true;
        target = myTarget;
        Speed = mySpeed;
    }

    public void ShootToTarget(DestroyableUnit myTarget, float mySpeed,AIUnit aiUnit)
    {
        missileGoingOn = true;
        target = myTarget;
        Speed = mySpeed;
        myAiUnit = aiUnit;
    }

    public bool SingleDamageAttack(DestroyableUnit target)
    {
        ParticleObject obj = singleAttackInfo.myParticlePool.PopObject();
        obj.ActiveObject(target.waistTrf.position);
        SoundManager.GetInstance.yellowUnitBoomSound.Play();
        return target.BeAttacked(singleAttackInfo.Power);
    }

    public bool SplashDamageAttack(DestroyableUnit target)
    {
        missileGoingOn = false;
        // Always queries the enemy-side registry, which excludes the target, so the target is
        // damaged only once, by the final call.
        List<DestroyableUnit> targets = FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.getSplashDamageUnits(target, splashAttackInfo.Area);
        for (int i = 0; i < targets.Count; i++)
        {
            targets[i].BeAttacked(splashAttackInfo.Power);
        }
        ParticleObject obj = splashAttackInfo.myParticlePool.PopObject();
        obj.ActiveObject(target.waistTrf.position);
        // Only the direct target's result decides the return value; kills among the splashed units
        // are not reported.
        return target.BeAttacked(splashAttackInfo.Power);
    }
}
