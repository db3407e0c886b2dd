/*
 * Keeps idle DamageFont instances for reuse; PopObject hands out a pooled one or clones the
 * template when the list is empty, and PushObject reparents a returned one and appends it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageFontPoolManager : MonoBehaviour
{
    public RectTransform myTrf;
    public DamageFont poolObject;
    public List<DamageFont> poolList;
    public DamageFont PopObject()
    {
        DamageFont newDamageFont;
        if (poolList.Count == 0)
        {
            GameObject tmpGen = Instantiate(poolObject.gameObject);
            newDamageFont = tmpGen.GetComponent<DamageFont>();
            newDamageFont.transform.SetParent(transform);
        }
        else
        {
            // Taking index 0 reuses the longest-idle entry first.
            newDamageFont = poolList[0];
            poolList.RemoveAt(0);
        }
        return newDamageFont;
    }

    public void PushObject(DamageFont pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }

}
