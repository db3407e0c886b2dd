/*
 * Two serializable time values for a stage; Main prints nowTimeValue as the timer.
 */
using System;

[Serializable]
public class InGameInfos
{
    public float nowTimeValue;
    public float TotalTimeValue;
}
