/*
 * Tracks one side's attackable units plus its Nexus and answers spatial queries over them: the
 * nearest unit within range, optionally behind a raycast line-of-sight test, and every unit within
 * a splash radius. Nearest-unit queries measure to a unit's edge by subtracting
 * attackedableRadius. Both splash queries fill one shared list, so TmpListInit must run before the
 * first one and a result must be used up before the next query. The bulk methods call a per-unit
 * method across the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DestroyableUnitsInfo
{
    public DestroyableUnit Nexus;
    public List<DestroyableUnit> DestroyableUnitList;
    /// <summary>
    /// Shared result buffer for both splash queries, created with capacity 512 by TmpListInit and
    /// cleared at the start of each query.
    /// </summary>
    List<DestroyableUnit> tmpList;

    public void AddDestroyableUnit(DestroyableUnit willAddUnit)
    {
        DestroyableUnitList.Add(willAddUnit);
    }
    public void RemoveDestroyableUnit(DestroyableUnit willRemoveUnit)
    {
        DestroyableUnitList.Remove(willRemoveUnit);
    }

    /// <summary>
    /// Only DestroyableUnitList is searched, never the Nexus; an empty list or no unit in range
    /// returns null.
    /// </summary>
    public DestroyableUnit GetNearestUnit(Detector myDetector, LayerMask DetectLayerMask)
    {
        DestroyableUnit NearestUnit = null;
        float seekArea = myDetector.SeekArea;
        if (GameManager.GetInstance.isTutorialScene)
        {
            seekArea = 256f;
        }
        for (int i = 0; i < DestroyableUnitList.Count; i++)
        {
            // Edge distance: a centre distance of 10 with a radius of 3 gives 7, which passes a
            // seekArea of 8 even though the centre is farther.
            float nowDistance = Vector3.Distance(myDetector.myTrf.localPosition,DestroyableUnitList[i].myTrf.localPosition)
                -DestroyableUnitList[i].attackedableRadius;
            if (nowDistance < seekArea && !ObstacleChecker(myDetector, DestroyableUnitList[i], DetectLayerMask))
            {
                if (NearestUnit == null)
                {
                    NearestUnit = DestroyableUnitList[i];
                    NearestUnit.tmpDistance = nowDistance;
                }
                else
                {
                    // Each winner's distance is cached in its own tmpDistance, overwriting any
                    // earlier query's value; the strict comparison keeps the earlier unit on ties.
                    if (NearestUnit.tmpDistance > nowDistance)
                    {
                        NearestUnit = DestroyableUnitList[i];
                        NearestUnit.tmpDistance = nowDistance;
                    }
                }
            }
        }
        return NearestUnit;
    }

    /// <summary>
    /// Casts from the seeker toward the unit for exactly their centre distance; any hit on
    /// DetectLayerMask within that span returns true and drops the unit from the nearest-unit
    /// search.
    /// </summary>
    private bool ObstacleChecker(Detector Seeker,DestroyableUnit enemy,LayerMask DetectLayerMask)
    {
        RaycastHit hitData;
        if (Physics.Raycast(Seeker.myTrf.localPosition, 
            (enemy.myTrf.localPosition- Seeker.myTrf.localPosition).normalized,
            out hitData,
            Vector3.Distance(enemy.myTrf.localPosition,Seeker.myTrf.localPosition),
            DetectLayerMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same search around an arbitrary point, without the obstacle test or the tutorial range
    /// override.
    /// </summary>
    public DestroyableUnit GetNearestUnit(Vector3 Position,float Area)
    {
        DestroyableUnit NearestUnit = null;
        for (int i = 0; i < DestroyableUnitList.Count; i++)
        {
            float nowDistance = Vector3.Distance(Position, DestroyableUnitList[i].myTrf.localPosition) - DestroyableUnitList[i].attackedableRadius;
            if (nowDistance < Area)
            {
                if (NearestUnit == null)
                {
                    NearestUnit = DestroyableUnitList[i];
                    NearestUnit.tmpDistance = nowDistance;
                }
                else
                {
                    if (NearestUnit.tmpDistance > nowDistance)
                    {
                        NearestUnit = DestroyableUnitList[i];
                        NearestUnit.tmpDistance = nowDistance;
                    }
                }
            }
        }
        return NearestUnit;
    }

    public void TmpListInit()
    {
        tmpList = new List<DestroyableUnit>(512);
    }

    /// <summary>
    /// Returns the shared tmpList, which the next call clears. Use it before querying again and
    /// never keep it. The target itself is excluded, even when it is the Nexus. The Nexus test uses
    /// centre distance without any radius.
    /// </summary>
    public List<DestroyableUnit> getSplashDamageUnits(DestroyableUnit targetUnit,float gap)
    {
        tmpList.Clear();
        for (int i = 0; i < DestroyableUnitList.Count; i++)
        {
            // List units use plain centre distance with an inclusive bound, so a unit exactly gap
            // away is included.
            if (targetUnit != DestroyableUnitList[i] &&
                Vector3.Distance(targetUnit.myTrf.localPosition, DestroyableUnitList[i].myTrf.localPosition) <= gap)
            {
                tmpList.Add(DestroyableUnitList[i]);
            }
        }
        if (targetUnit != Nexus && Vector3.Distance(targetUnit.myTrf.localPosition, Nexus.myTrf.localPosition) <= gap)
        {
            tmpList.Add(Nexus);
        }
        return tmpList;
    }

    /// <summary>
    /// Unlike the other overload nothing is excluded, and the Nexus joins the result whenever its
    /// centre lies within gap of pivot.
    /// </summary>
    public List<DestroyableUnit> getSplashDamageUnits(Vector3 pivot, float gap)
    {
        tmpList.Clear();
        for (int i = 0; i < DestroyableUnitList.Count; i++)
        {
            if (Vector3.Distance(pivot, DestroyableUnitList[i].myTrf.localPosition) <= gap)
            {
                tmpList.Add(DestroyableUnitList[i]);
            }
        }
        if (Vector3.Distance(pivot, Nexus.myTrf.localPosition) <= gap)
        {
            tmpList.Add(Nexus);
        }
        return tmpList;
    }

    public void IdleAll()
    {
        for (int i = DestroyableUnitList.Count, j = 0; j < i; j++)
        {
            DestroyableUnitList[j].SetIdle();
        }
    }

    public void StopOnAll()
    {
        for (int i = DestroyableUnitList.Count, j = 0; j < i; j++)
        {
            DestroyableUnitList[j].SetStopOn();
        }
    }

    public void StopOffAll()
    {
        for (int i = DestroyableUnitList.Count, j = 0; j < i; j++)
        {
            DestroyableUnitList[j].SetStopOff();
        }
    }

    public void DestroyAll()
    {
        // Index 0 is used on every pass while the pass count is fixed at the starting size, so
        // each call acts on whichever unit is first at that moment.
        for (int i = DestroyableUnitList.Count, j = 0; j < i; j++)
        {
            DestroyableUnitList[0].BeforeDestroy();
        }
    }

    public void PushAll()
    {
        for (int i = DestroyableUnitList.Count,j = 0; j < i; j++)
        {
            DestroyableUnitList[0].instantPush();
        }
    }
}
