/*
 * Holds a seek range and the transform to search from.
 */
using UnityEngine;

public class Detector : MonoBehaviour
{
    public float SeekArea;
    public Transform myTrf;
}
