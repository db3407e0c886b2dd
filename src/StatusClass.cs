/*
 * Serializable balance records edited in the Inspector, grouping per-unit speed, HP and power
 * growth, magic power, cool-time and Nexus HP values.
 */
using System;
using UnityEngine;

[Serializable]
public class AiUnitSpeed
{
    public string name;
    public float WalkSpeed;
    public float attackWaitGap;
}

[Serializable]
public class AiUnitStatus
{
    public string name;
    public float Level1Hp;
    public float HpGrowthRate;
    public float Level1Power;
    public float PowerGrowthRate;
}
[Serializable]
public class MagicStatus
{
    public string name;
    public float Level1Power;
    public float PowerGrowthRate;
}

[Serializable]
public class CoolTimeStatus
{
    public string name;
    public float Level1CoolTime;
    public float ReduceTime;
    public int MaxLevel;
}

/// <summary>
/// FiledObjectManager copies these at Awake; HP at level n is Level1Hp + Level1Hp * HpGrowthRate *
/// n.
/// </summary>
[Serializable]
public class NexusStatus
{
    public float Level1Hp;
    public float HpGrowthRate;
}

[Serializable]
public class SizePower
{
    public SizeEnum size;
    public float multiplePower;
}

public enum SizeEnum
{
}

[Serializable]
public class PowerInformations
{
    public NexusStatus NexusHpBalance;
}
