/*
 * Keeps the NowGenArea number, which Init resets to 0.
 */
using UnityEngine;

public class GenArea : MonoBehaviour
{
    public int NowGenArea;

    public void Init()
    {
        NowGenArea = 0;
    }
}
