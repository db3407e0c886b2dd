/*
 * Drives a stage's lifecycle: it maps a chosen stage number onto the looping stage range, sets the
 * gaming flags, places the player Nexus, loads the stage or tutorial scene and starts a countdown
 * coroutine that updates the star rating and, on timeout, destroys the player's Nexus.
 * OffGamingMode stops the countdown and clears one side's units, while GameOver and GameClear show
 * the end panel after waitTime. Replay and next-stage paths wait a second, run
 * FiledObjectManager.PushAll and load again. Tutorial state is kept both here and on
 * stageEndPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;

public enum GameState
{
    Gaming,
    NotGaming
}
public class GameManager : Singleton<GameManager>
{
    [FoldoutGroup("LoopStage")]
    public int loopEndStage;
    [FoldoutGroup("LoopStage")]
    public int loopStartStage;
    [FoldoutGroup("LoopStage")]
    public int[] loopStageLevels;
    public int RealStageValue;
    public int PlusLevelValue;

    [HideInInspector]
    public bool viewSuperInit = false;
    [HideInInspector]
    public bool viewStorePanel = true;

    public GameState gameState;

    public int NowStageNumber;
    public int BonusValue = 0;

    /// <summary>
    /// Static, so it persists across scene loads; when set, Start loads that scene by name a frame
    /// later.
    /// </summary>
    public static string tmpSceneName;
    [HideInInspector]
    public int LastTutorialNumber;
    [HideInInspector]
    public int LastStageNumber;

    public bool isTutorialScene = false;
    public bool isBonusStage = false;

    public StageEndPanel stageEndPanel;
    public InGameInfos inGameInfos;

    public float waitTime;

    /// <summary>
    /// Invoked and cleared by FiledObjectManager.PushAll.
    /// </summary>
    public PushAllCallback callDelegates;

    /// <summary>
    /// Numbers above loopEndStage wrap: button 50 gives ((50 - 6) % 41) + 6 = 9. RealStageValue
    /// always keeps the unwrapped number.
    /// </summary>
    public int GetStageNumber(int buttonStageNumber)
    {
        RealStageValue = buttonStageNumber;
        if (buttonStageNumber <= loopEndStage)
        {
            return buttonStageNumber;
        }
        else
        {
            return ((buttonStageNumber - 6) % 41) + 6;
        }
    }

    /// <summary>
    /// Uses the same offset as GetStageNumber to pick a loop round: button 50 gives (50 - 6) / 41 =
    /// 1, so loopStageLevels[1].
    /// </summary>
    public void SetPlusLevelValue(int buttonStageNumber)
    {
        if (buttonStageNumber <= loopEndStage)
        {
            PlusLevelValue = loopStageLevels[0];
        }
        else
        {
            PlusLevelValue = loopStageLevels[(buttonStageNumber - 6) / 41];
        }
    }

    void Start()
    {
        if (tmpSceneName != null)
        {
            StartCoroutine(debugSceneLoad());
        }
    }

    public void TutorialOn()
    {
        stageEndPanel.isTutorialStage = true;
        isTutorialScene = true;
    }
    public void TutorialOff()
    {
        stageEndPanel.isTutorialStage = false;
        isTutorialScene = false;
    }

    public void BonusModeOn()
    {
        isBonusStage = true;
    }
    public void BonusModeOff()
    {
        isBonusStage = false;
    }

    IEnumerator debugSceneLoad()
    {
        yield return null;
        StageSceneLoad(tmpSceneName);
    }

    public void OnGamingMode() { gameState = GameState.Gaming; }
    public void OffGamingMode(bool isWin)
    {
        FiledObjectManager.GetInstance.enemyNexusHpBar.SetHpBarDisable();
        FiledObjectManager.GetInstance.playerNexusHpBar.SetHpBarDisable();
        gameState = GameState.NotGaming;
        // A win destroys the player-side list and idles the enemy side; a loss does the reverse.
        if (isWin)
        {
            FiledObjectManager.GetInstance.DestroyAllPlayer();
        }
        else
        {
            FiledObjectManager.GetInstance.DestroyAllEnemy();
        }
        StopRateErase();
    }

    public void SetInGameInfos()
    {
        // Both timer values start at the full duration, so the star rating starts at its maximum.
        float targetValue = isTutorialScene ? TutorialTimer : OriginTimer;
        inGameInfos.TotalTimeValue = targetValue;
        inGameInfos.nowTimeValue = targetValue;
    }

    public void GameOver()
    {
        StartCoroutine(WaitAndLosePanelOn());
    }
    IEnumerator WaitAndLosePanelOn()
    {
        yield return new WaitForSeconds(waitTime);
        stageEndPanel.LosePanelOn();
    }

    IEnumerator WaitAndWinPanelOn()
    {
        yield return new WaitForSeconds(waitTime);
        stageEndPanel.WinPanelOn();
    }

    public void GameClear()
    {
        // Only clearing the stage right after the saved one advances progress: saved 4 and stage 5
        // stores 5, while replaying stage 3 changes nothing.
        if (!stageEndPanel.isTutorialStage &&
            ValueManager.GetInstance.lastClearStageNumberSaver.GetValue() + 1 == NowStageNumber)
        {
            ValueManager.GetInstance.LastClearStageNumberPlus();
        }

        StartCoroutine(WaitAndWinPanelOn());
    }

    public void GoMainScene()
    {
        StartCoroutine(DestroyAll());
        SceneManager.LoadScene("MainTitle");
    }

    public void StageSceneLoad(int SceneNumber)
    {
        StartCoroutine(GameStartSceneario(SceneNumber));
    }

    public delegate void PushAllCallback();

    IEnumerator GameStartSceneario(int SceneNumber)
    {
        OnGamingMode();
        // Must run before GetStageNumber, which replaces SceneNumber with the wrapped value, while
        // this needs the unwrapped one.
        SetPlusLevelValue(SceneNumber);
        SceneNumber = GetStageNumber(SceneNumber);
        NowStageNumber = SceneNumber;
        FiledObjectManager.GetInstance.PlayerNexusSet();
        GameControllUIPanel.GetInstance.OnControllerPanel();
        GameControllUIPanel.GetInstance.UnitCardSlotSetCoolTimeZero();
        // Pads to three digits, so stage 9 loads "stage009" or "tutorial009".
        string FormatString = string.Format("{0:D3}", SceneNumber);
        if (stageEndPanel.isTutorialStage)
        {
            GameControllUIPanel.GetInstance.GenCardLock();
            SceneManager.LoadScene("tutorial" + FormatString);
        }
        else
        {
            GameControllUIPanel.GetInstance.GenCardUnlock();
            SceneManager.LoadScene("stage" + FormatString);
        }
        // LoadScene finishes in a later frame, so the timer and countdown start before the new
        // scene is active.
        SetInGameInfos();
        StartRateErase();
        GameControllUIPanel.GetInstance.CutttonOff(null);
        yield break;
    }

    /// <summary>
    /// Loads by raw name without touching NowStageNumber, PlusLevelValue or the loop mapping, and
    /// clears isTutorialScene.
    /// </summary>
    public void StageSceneLoad(string SceneName)
    {
        OnGamingMode();
        GameControllUIPanel.GetInstance.OnControllerPanel();
        GameControllUIPanel.GetInstance.UnitCardSlotSetCoolTimeZero();
        isTutorialScene = false;
        GameControllUIPanel.GetInstance.GenCardUnlock();
        SceneManager.LoadScene(SceneName);
        SetInGameInfos();
        StartRateErase();
        FiledObjectManager.GetInstance.PlayerNexusSet();
    }

    Coroutine eraseCor;

    public void StartRateErase()
    {
        // StopRateErase can only stop the most recently started countdown, since each start
        // overwrites eraseCor.
        eraseCor = StartCoroutine(RateEraseCor());
    }
    public void StopRateErase()
    {
        if (eraseCor != null) StopCoroutine(eraseCor);
    }

    /// <summary>
    /// Rounds the remaining-time share up: 3 stars with 30 of 60 seconds left gives floor(1.5) = 1,
    /// returned as 2; a full timer returns all 3.
    /// </summary>
    public int IntRateStarCount(int RateStars)
    {
        float NowTime = inGameInfos.nowTimeValue;
        float TotalTime = inGameInfos.TotalTimeValue;
        float timeRatio = NowTime / TotalTime;
        float floatValue = RateStars * timeRatio;
        int IntValue = Mathf.FloorToInt(floatValue);
        if (IntValue < RateStars)
        {
            return IntValue + 1;
        }
        else
        {
            return IntValue;
        }
    }

    public float OriginTimer;
    public float TutorialTimer;

    IEnumerator RateEraseCor()
    {
        GameControllUIPanel.GetInstance.RateStarImageSet(inGameInfos.nowTimeValue, inGameInfos.TotalTimeValue);
        GameControllUIPanel.GetInstance.RateStarZero();
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameControllUIPanel.GetInstance.SettingPanelOnOff();
            }
            // In a tutorial the countdown waits here indefinitely, still handling Escape;
            // otherwise it falls through in the same frame.
            if (isTutorialScene)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }
        GameControllUIPanel.GetInstance.RateStarBumping();
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameControllUIPanel.GetInstance.SettingPanelOnOff();
            }
            inGameInfos.nowTimeValue -= Time.deltaTime;
            // On timeout the player's Nexus is destroyed and the countdown ends.
            if (inGameInfos.nowTimeValue <= 0)
            {
                FiledObjectManager.GetInstance.
                PlayerDestroyableUnitsInfo.Nexus.BeforeDestroy();
                break;
            }
            GameControllUIPanel.GetInstance.RateStarImageSet(inGameInfos.nowTimeValue, inGameInfos.TotalTimeValue);
            yield return null;
        }
    }

    public void Replay()
    {
        StartCoroutine(DestroyAll());
        StartCoroutine(RePlayC());
    }
    public void GoNextStage()
    {
        StartCoroutine(DestroyAll());
        StartCoroutine(GoNextStageC());
    }

    IEnumerator RePlayC()
    {
        if (stageEndPanel.isTutorialStage)
        {
            isTutorialScene = true;
        }
        yield return new WaitForSeconds(1f);
        StageSceneLoad(NowStageNumber);
    }

    IEnumerator GoNextStageC()
    {
        if (stageEndPanel.isTutorialStage)
        {
            isTutorialScene = true;
        }
        yield return new WaitForSeconds(1f);
        // After the last tutorial stage, play moves to regular stage 1 with tutorial mode off.
        if (isTutorialScene && NowStageNumber == LastTutorialNumber)
        {
            TutorialOff();
            StageSceneLoad(1);
        }
        else
        {
            StageSceneLoad(NowStageNumber + 1);
        }
    }

    public IEnumerator DestroyAll()
    {
        // Pushing waits one second, so field objects stay in place until then.
        yield return new WaitForSeconds(1f);
        FiledObjectManager.GetInstance.PushAll();
    }

}
