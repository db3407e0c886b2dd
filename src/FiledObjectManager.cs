/*
 * Central access point for both sides' unit registries, the generation area and the leveled Nexus
 * set. Awake prepares both registries' splash buffers, loads Nexus HP and price balance, and gives
 * each Nexus its array index as level; the saved NexusLevel then picks the active Nexus. PushAll
 * resets the generation area and calls instantPush on every unit of both sides.
 */
using DG.Tweening;
using UnityEngine;

public class FiledObjectManager : Singleton<FiledObjectManager>
{
    public GenArea myGenArea;
    public DestroyableUnitsInfo PlayerDestroyableUnitsInfo;
    public DestroyableUnitsInfo EnemyDestroyableUnitsInfo;
    public UpgradeLevelInformation myPriceBalanceInfo;
    public IntSaver NexusLevel;

    public AINexus[] levelNexuses;

    public HPBar playerNexusHpBar;
    public HPBar enemyNexusHpBar;


    public float nexusOriginHP = 500;
    public float levelRate = 0.1f;

    public float nexusOriginPrice = 300;
    public float PriceRate = 0.1f;

    void Awake()
    {
        PlayerDestroyableUnitsInfo.TmpListInit();
        EnemyDestroyableUnitsInfo.TmpListInit();
        NexusInfoSetting(
            GameControllUIPanel.GetInstance.myPowerInformations.NexusHpBalance,
            myPriceBalanceInfo.NexusUpgradePriceBalance);
        for (int i = 0; i < levelNexuses.Length; i++)
        {
            levelNexuses[i].SetLevel(i);
        }
    }

    public float GetAreaZValue()
    {
        // Example: NowGenArea 2 gives 2 * 8 - 74 = -58.
        return ((myGenArea.NowGenArea) * 8) - 74;
    }

    public void PushAll()
    {
        // Pending callbacks run once and are then cleared, so the next PushAll does not repeat
        // them.
        if (GameManager.GetInstance.callDelegates != null)
        {
            GameManager.GetInstance.callDelegates();
            GameManager.GetInstance.callDelegates = null;
        }
        myGenArea.Init();
        PlayerDestroyableUnitsInfo.PushAll();
        EnemyDestroyableUnitsInfo.PushAll();
    }

    public void DestroyAllEnemy()
    {
        PlayerDestroyableUnitsInfo.IdleAll();
        EnemyDestroyableUnitsInfo.DestroyAll();
    }

    public void DestroyAllPlayer()
    {
        PlayerDestroyableUnitsInfo.DestroyAll();
        EnemyDestroyableUnitsInfo.IdleAll();
    }

    public void PlayerNexusSet()
    {
        levelNexuses[NexusLevel.GetValue()].DoGen(true);
    }

    public AINexus GetTargetNexus()
    {
        return levelNexuses[NexusLevel.GetValue()];
    }
    public AINexus GetNextNexus()
    {
        // Callers should check isNotLastNexus first; at the last level this index is one past the
        // array end.
        return levelNexuses[NexusLevel.GetValue() + 1];
    }

    public bool isNotLastNexus()
    {
        if (NexusLevel.GetValue() < levelNexuses.Length - 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void UpgradeNexus()
    {
        if (isNotLastNexus())
        {
            NexusLevel.SetValue(NexusLevel.GetValue() + 1);
        }
        else
        {
            print("No More Nexus");
        }
    }

    public void NexusInfoSetting(NexusStatus ns, LvUpPrice lp)
    {
        nexusOriginHP = ns.Level1Hp;
        levelRate = ns.HpGrowthRate;

        nexusOriginPrice = lp.Level1Price;
        PriceRate = lp.PriceGrowthRate;
    }

    /// <summary>
    /// Linear growth: with 500 HP and rate 0.1, level 2 gives 500 + 500 * 0.1 * 2 = 600.
    /// </summary>
    public float levelToHP(int level)
    {
        return nexusOriginHP + nexusOriginHP * levelRate * level;
    }
    /// <summary>
    /// Level 1 costs the base price; with 300 and rate 0.1, level 3 gives 300 + 300 * 2 * 0.1 =
    /// 360, with the cast truncating any fraction.
    /// </summary>
    public int levelToPrice(int level)
    {
        return (int)(nexusOriginPrice + (nexusOriginPrice * (level - 1) * PriceRate));
    }
}
