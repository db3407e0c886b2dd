using System.Collections.Generic;
using UnityEngine;

public class ParticlePoolManager : MonoBehaviour
{
    public ParticleObject poolObject;
    public List<ParticleObject> poolList;
    /// <summary>
    /// Reuses the oldest pooled particle first and makes a new one only when the pool is empty.
    /// </summary>
    public ParticleObject PopObject()
    {
        ParticleObject newParticle;
        if (poolList.Count == 0)
        {
            GameObject tmpGen = Instantiate(poolObject.gameObject);
            newParticle = tmpGen.GetComponent<ParticleObject>();
            newParticle.transform.SetParent(transform);
        }
        else
        {
            newParticle = poolList[0];
            poolList.RemoveAt(0);
        }
        return newParticle;
    }

    public void PushObject(ParticleObject pushedObject)
    {
        pushedObject.transform.SetParent(transform);
        poolList.Add(pushedObject);
    }
}
