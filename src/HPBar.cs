/*
 * An HP bar whose only action is hiding its own GameObject.
 */
using UnityEngine;

public class HPBar : MonoBehaviour
{
    public void SetHpBarDisable()
    {
        gameObject.SetActive(false);
    }
}
