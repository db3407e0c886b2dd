using System;

[Serializable]
public class UpgradeLevelInformation
{
    public LvUpPrice NexusUpgradePriceBalance;
}

/// <summary>
/// Read by NexusInfoSetting. With Level1Price 300 and PriceGrowthRate 0.1, level 3 costs 360.
/// </summary>
[Serializable]
public class LvUpPrice
{
    public float Level1Price;
    public float PriceGrowthRate;
}
