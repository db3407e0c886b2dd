/*
 * A pooled particle: ActiveObject places and shows it, and after lifeTime seconds (1 by default) a
 * coroutine hands it back to its ParticlePoolManager and hides it.
 */
using System.Collections;
using UnityEngine;

public class ParticleObject : MonoBehaviour
{
    public ParticlePoolManager myPoolManager;
    public float lifeTime = 1f;

    public void ActiveObject(Vector3 Position)
    {
        transform.position = Position;
        gameObject.SetActive(true);
        StartCoroutine(WaitAndDisable());
    }

    // Goes back to its pool once its lifetime has passed.
    IEnumerator WaitAndDisable()
    {
        yield return new WaitForSeconds(lifeTime);
        myPoolManager.PushObject(this);
        gameObject.SetActive(false);
    }
}
