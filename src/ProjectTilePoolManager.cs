/*
 * Reuses Projecttile instances: PopObject takes the longest-pooled one from the front of poolList
 * or clones ObstacleObject under this transform when empty, and PushObject reparents a returned
 * projectile here and appends it. The popped object is neither activated nor positioned here.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectTilePoolManager : MonoBehaviour
{
    public Projecttile ObstacleObject;
    public List<Projecttile> poolList;
    public Projecttile PopObject()
    {
        Projecttile newProjecttile;
        if (poolList.Count == 0)
        {
            GameObject tmpGen = Instantiate(ObstacleObject.gameObject);
            newProjecttile = tmpGen.GetComponent<Projecttile>();
            newProjecttile.transform.SetParent(transform);
        }
        else
        {
            newProjecttile = poolList[0];
            poolList.RemoveAt(0);
        }
        return newProjecttile;
    }

    public void PushObject(Projecttile pushedObject)
    {
        pushedObject.myTrf.SetParent(transform);
        poolList.Add(pushedObject);
    }
}
