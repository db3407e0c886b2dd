public class AINexus : DestroyableUnit
{
    public void SetLevel(int level)
    {
        maxHP = FiledObjectManager.GetInstance.levelToHP(level);
    }

    /// <summary>
    /// Brings this Nexus onto the field as the given side's Nexus, at full HP.
    /// </summary>
    public void DoGen(bool isPlayer)
    {
        isPlayerUnit = isPlayer;
        MyUnitsInfo.Nexus = this;
        nowHP = maxHP;
        myObj.SetActive(true);
    }

    /// <summary>
    /// A fallen Nexus ends the stage: the player's loses it, the enemy's wins it.
    /// </summary>
    public override void BeforeDestroy()
    {
        SoundManager.GetInstance.nexusDestroySound.Play();
        myObj.SetActive(false);
        GameManager.GetInstance.OffGamingMode(!isPlayerUnit);
        if (isPlayerUnit)
        {
            GameManager.GetInstance.GameOver();
        }
        else
        {
            GameManager.GetInstance.GameClear();
        }
    }
}
