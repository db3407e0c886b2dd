/*
 * Drives whole stages through GameManager and the field: loading by number, the countdown and its
 * stars, winning, losing, replaying and nexus upgrades. Most tests run Frame first so startup
 * runs, then StageSceneLoad, then StandInEngine.Run to let the given seconds pass, and read the
 * loaded scene name from StandInEngine.LoadedScene. A few call GameManager's number rules
 * directly, with no frame run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : SceneTest
{
    [Fact]
    public void StageButtonWrapsTheNumberAndStartsTheStage()
    {
        // Level 2 is saved before the first frame, so the stage starts with levelNexuses[2] as the
        // player nexus at full HP.
        field.NexusLevel.SetValue(2);
        Frame();
        // Stage 50 lies past the loop end, so it maps to stage 9 at plus level 1, and the scene
        // name pads that to three digits.
        game.StageSceneLoad(50);

        Assert.Equal("stage009", StandInEngine.LoadedScene);
        Assert.Equal(1, game.PlusLevelValue);
        Assert.Same(field.levelNexuses[2], field.PlayerDestroyableUnitsInfo.Nexus);
        Assert.Equal(field.levelToHP(2), field.PlayerDestroyableUnitsInfo.Nexus.nowHP);
        Assert.True(ui.controllerPanel.activeSelf);
        Assert.False(ui.genCardLockCover.activeSelf);
        Assert.All(ui.unitCardCoolTimeImages, image => Assert.Equal(0, image.fillAmount));
        Assert.Equal(game.OriginTimer, game.inGameInfos.TotalTimeValue);
        // One second later the curtain has faded out and the countdown has lost one second.
        StandInEngine.Run(1);
        Assert.Equal(0, ui.curtainImage.color.a);
        Assert.Equal(game.OriginTimer - 1, game.inGameInfos.nowTimeValue, 1);
    }

    [Fact]
    public void StageNumbersWrapWithTheirPlusLevelPastTheLoopEnd()
    {
        // Up to 46 a number maps to itself at plus level 0; from 47 stages wrap back to 6, so 47
        // gives 6 at plus level 1 and 50 gives 9.
        Assert.Equal(46, game.GetStageNumber(46));
        game.SetPlusLevelValue(46);
        Assert.Equal(0, game.PlusLevelValue);
        Assert.Equal(6, game.GetStageNumber(47));
        game.SetPlusLevelValue(47);
        Assert.Equal(1, game.PlusLevelValue);
        Assert.Equal(9, game.GetStageNumber(50));
    }

    [Fact]
    public void TutorialLoadsWithCardsLockedAndItsTimerFrozen()
    {
        Frame();
        game.TutorialOn();
        // In the tutorial the scene name takes the tutorial prefix, unit cards stay locked and two
        // seconds pass with the timer held at TutorialTimer.
        game.StageSceneLoad(3);
        StandInEngine.Run(2);

        Assert.Equal("tutorial003", StandInEngine.LoadedScene);
        Assert.True(ui.genCardLockCover.activeSelf);
        Assert.Equal(game.TutorialTimer, game.inGameInfos.nowTimeValue);
    }

    [Fact]
    public void SceneNameSetBeforeStartLoadsOneFrameAfterIt()
    {
        // A scene name set before startup loads one frame later, not in the first, and clears the
        // tutorial flag set here.
        GameManager.tmpSceneName = "stage005";
        game.isTutorialScene = true;
        Frame();
        Assert.Null(StandInEngine.LoadedScene);
        Frame();

        Assert.Equal("stage005", StandInEngine.LoadedScene);
        Assert.False(game.isTutorialScene);
        Assert.Equal(game.OriginTimer, game.inGameInfos.TotalTimeValue);
    }

    [Fact]
    public void TimerFillsTheStarsAndLosesTheStageWhenItRunsOut()
    {
        Frame();
        game.StageSceneLoad(1);
        // Half the time left with three stars is 1.5 stars, shown as fills of 1, 0.5 and 0.
        StandInEngine.Run(game.OriginTimer / 2);
        Assert.Equal(new[] { 1f, 0.5f, 0f }, ui.rateStarImages.Select(star => (float)System.Math.Round(star.fillAmount, 1)));
        // Escape opens the settings panel, yet the countdown keeps going, since the remaining half
        // plus waitTime still ends in a loss.
        StandInEngine.Press(KeyCode.Escape);
        Frame();
        Assert.True(ui.settingPanel.activeSelf);

        StandInEngine.Run(game.OriginTimer / 2 + game.waitTime);
        Assert.False(field.PlayerDestroyableUnitsInfo.Nexus.myObj.activeSelf);
        Assert.True(game.stageEndPanel.losePanel.activeSelf);
        Assert.Equal(GameState.NotGaming, game.gameState);
    }

    [Fact]
    public void StarCountFollowsTheTimeLeft()
    {
        // Full time gives 3 stars, 40 of 100 gives 2, and none left still gives 1.
        game.inGameInfos.TotalTimeValue = 100;
        game.inGameInfos.nowTimeValue = 100;
        Assert.Equal(3, game.IntRateStarCount(3));
        game.inGameInfos.nowTimeValue = 40;
        Assert.Equal(2, game.IntRateStarCount(3));
        game.inGameInfos.nowTimeValue = 0;
        Assert.Equal(1, game.IntRateStarCount(3));
    }

    [Fact]
    public void EnemyNexusFallWinsTheStageAndSavesProgress()
    {
        Frame();
        game.StageSceneLoad(1);
        AIUnit player = Program.Unit<AIUnit>("Player unit", 0, 100, true);
        field.PlayerDestroyableUnitsInfo.AddDestroyableUnit(player);
        AIUnit enemy = Enemy("Enemy unit", 20, 100);
        AINexus nexus = Program.Unit<AINexus>("Enemy Nexus", 40, 100, false);
        nexus.DoGen(false);
        StandInEngine.Run(1);

        // 100 damage on 100 HP kills the nexus and returns true; at once both HP bars hide, player
        // units are switched off and dropped, enemies idle and stage 1 is saved as cleared.
        Assert.True(nexus.BeAttacked(100));
        float timeLeft = game.inGameInfos.nowTimeValue;
        Assert.False(field.playerNexusHpBar.gameObject.activeSelf);
        Assert.False(field.enemyNexusHpBar.gameObject.activeSelf);
        Assert.False(player.myObj.activeSelf);
        Assert.Empty(field.PlayerDestroyableUnitsInfo.DestroyableUnitList);
        Assert.Equal(AIUnitState.Idle, enemy.unitState);
        Assert.Equal(1, ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
        // The win panel opens only after waitTime; with about one second used all stars light, and
        // the timer stays stopped through the wait.
        StandInEngine.Run(game.waitTime);
        Assert.True(game.stageEndPanel.winPanel.activeSelf);
        Assert.All(game.stageEndPanel.stars, star => Assert.True(star.activeSelf));
        Assert.Equal(timeLeft, game.inGameInfos.nowTimeValue);
    }

    [Fact]
    public void ProgressMovesOnlyForTheStageAfterTheLastClear()
    {
        // With stage 5 last cleared, clearing 3 changes nothing, clearing 6 in the tutorial
        // changes nothing, and only clearing 6 outside it moves progress to 6.
        ValueManager.GetInstance.lastClearStageNumberSaver.SetValue(5);
        game.NowStageNumber = 3;
        game.GameClear();
        Assert.Equal(5, ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
        game.NowStageNumber = 6;
        game.TutorialOn();
        game.GameClear();
        Assert.Equal(5, ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
        game.TutorialOff();
        game.GameClear();
        Assert.Equal(6, ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
    }

    [Fact]
    public void ReplayAndMainPushTheFieldBackOnce()
    {
        Frame();
        game.StageSceneLoad(4);
        int delegateCalls = 0;
        game.callDelegates = () => delegateCalls++;
        field.myGenArea.NowGenArea = 3;
        AIUnit enemy = Enemy("Enemy unit", 20, 100);
        // Running the whole OriginTimer lets the stage run out before Replay.
        StandInEngine.Run(game.OriginTimer);

        // Replay calls callDelegates once, resets the gen area to 0, empties and switches off the
        // enemies, reloads stage004 and restarts the timer.
        game.Replay();
        StandInEngine.Run(1);
        Assert.Equal(1, delegateCalls);
        Assert.Equal(0, field.myGenArea.NowGenArea);
        Assert.Empty(field.EnemyDestroyableUnitsInfo.DestroyableUnitList);
        Assert.False(enemy.myObj.activeSelf);
        Assert.Equal("stage004", StandInEngine.LoadedScene);
        Assert.True(game.inGameInfos.nowTimeValue > game.OriginTimer - 1);

        // Going back to MainTitle afterwards leaves the count at 1.
        game.GoMainScene();
        StandInEngine.Run(1);
        Assert.Equal("MainTitle", StandInEngine.LoadedScene);
        Assert.Equal(1, delegateCalls);
    }

    [Fact]
    public void NextStageAfterTheLastTutorialSwitchesTutorialsOff()
    {
        Frame();
        game.LastTutorialNumber = 2;
        game.TutorialOn();
        game.StageSceneLoad(2);
        Enemy("Enemy unit", 20, 100);
        // From the last tutorial, 2, the next stage is stage001 with tutorials off and the enemies
        // removed; after that numbers go on as usual.
        game.GoNextStage();
        StandInEngine.Run(1);
        Assert.Equal("stage001", StandInEngine.LoadedScene);
        Assert.Empty(field.EnemyDestroyableUnitsInfo.DestroyableUnitList);
        Assert.False(game.stageEndPanel.isTutorialStage);

        game.GoNextStage();
        StandInEngine.Run(1);
        Assert.Equal("stage002", StandInEngine.LoadedScene);
    }

    [Fact]
    public void NexusLevelsComeFromTheBalancesAndUpgradeStopsAtTheLast()
    {
        Frame();
        // Nexus HP per level is expected as 500, 550 and 600.
        Assert.Equal(new[] { 500f, 550f, 600f }, field.levelNexuses.Select(nexus => nexus.maxHP));
        Assert.Equal(360, field.levelToPrice(3));
        field.myGenArea.NowGenArea = 3;
        Assert.Equal(-50, field.GetAreaZValue());

        // From level 0 on cleared prefs, two upgrades reach the last nexus; a third only prints No
        // More Nexus and leaves the level at 2.
        field.UpgradeNexus();
        Assert.Same(field.levelNexuses[1], field.GetTargetNexus());
        Assert.Same(field.levelNexuses[2], field.GetNextNexus());
        field.UpgradeNexus();
        Assert.False(field.isNotLastNexus());
        Assert.Contains("No More Nexus", Printed(field.UpgradeNexus));
        Assert.Equal(2, field.NexusLevel.GetValue());
    }
}
