/*
 * Checks the field's unit lists, projectiles, damage numbers, sound switches and savers on the
 * fresh scene SceneTest builds for each test. Units are placed along x with Program.Unit, or with
 * Enemy, which also adds them to the enemy list. Frame runs one frame so the scene's scripts wake
 * before any query. The expected results follow from the positions and hit points set here, worked
 * through below.
 */
using UnityEngine;
using Xunit;

public class FieldTests : SceneTest
{
    [Fact]
    public void NearestUnitSkipsUnitsBehindObstaclesAndOutOfRange()
    {
        Frame();
        Detector detector = Program.Make<Detector>("Detector");
        detector.myTrf = detector.transform;
        detector.SeekArea = 10;
        // Near sits 5 out on x and Far 8 out on y, both inside SeekArea 10 of the detector at the
        // origin.
        AIUnit near = Enemy("Near", 5, 100);
        AIUnit far = Enemy("Far", 0, 100);
        far.myTrf.position = new Vector3(0, 8, 0);
        // The wall is a radius 0.5 sphere at x 3 on layer 8, on the line to Near but not on the
        // line to Far.
        SphereCollider wall = Program.Make<SphereCollider>("Wall");
        wall.transform.position = new Vector3(3, 0, 0);
        wall.gameObject.layer = 8;
        DestroyableUnitsInfo enemies = field.EnemyDestroyableUnitsInfo;

        // Mask 1 << 9 leaves out the layer 8 wall, so the closer Near is expected; with 1 << 8 the
        // wall stands in the way and Far at 8 is given instead.
        Assert.Same(near, enemies.GetNearestUnit(detector, 1 << 9));
        Assert.Same(far, enemies.GetNearestUnit(detector, 1 << 8));
        detector.SeekArea = 5;
        // Far at 8 lies past the new SeekArea of 5 and Near stays walled off, so nothing is found.
        Assert.Null(enemies.GetNearestUnit(detector, 1 << 8));
        // With the tutorial on, Far is still expected from y 100, 92 away and well past SeekArea
        // 5, so range does not limit the result there.
        game.TutorialOn();
        detector.myTrf.position = new Vector3(0, 100, 0);
        Assert.Same(far, enemies.GetNearestUnit(detector, 1 << 8));
    }

    [Fact]
    public void SplashQueriesAndListWideCommandsReachEveryUnit()
    {
        Frame();
        AIUnit a = Enemy("A", 0, 100);
        AIUnit b = Enemy("B", 2, 100);
        AIUnit c = Enemy("C", 10, 100);
        AINexus nexus = Program.Unit<AINexus>("Enemy Nexus", 3, 100, false);
        // The nexus shows up in the enemy splash results after DoGen(false), though it never goes
        // through AddDestroyableUnit.
        nexus.DoGen(false);
        DestroyableUnitsInfo enemies = field.EnemyDestroyableUnitsInfo;

        // From A with radius 3 the result is B at 2 and the nexus at exactly 3, so the edge counts
        // and the source unit is left out; from the nexus it is A at 3 and B at 1; from the origin
        // point nothing is left out.
        Assert.Equal(new DestroyableUnit[] { b, nexus }, enemies.getSplashDamageUnits(a, 3));
        Assert.Equal(new DestroyableUnit[] { a, b }, enemies.getSplashDamageUnits(nexus, 3));
        Assert.Equal(new DestroyableUnit[] { a, b, nexus }, enemies.getSplashDamageUnits(Vector3.zero, 3));
        // C at 10 is exactly 2 from x 12, so the range edge counts here too.
        Assert.Same(c, enemies.GetNearestUnit(new Vector3(12, 0, 0), 2));
        enemies.StopOnAll();
        Assert.True(a.isStop && b.isStop && c.isStop);
        enemies.StopOffAll();
        Assert.False(a.isStop || b.isStop || c.isStop);
        // C leaves the list first, so IdleAll misses it and it keeps Move.
        enemies.RemoveDestroyableUnit(c);
        enemies.IdleAll();
        Assert.Equal(new[] { AIUnitState.Idle, AIUnitState.Idle, AIUnitState.Move }, new[] { a.unitState, b.unitState, c.unitState });
    }

    [Fact]
    public void ProjectileHitsFromThePoolAndAKillResumesTheShooter()
    {
        Frame();
        AIUnit shooter = Program.Unit<AIUnit>("Shooter", 0, 100, true);
        // The shooter starts idle so that the kill later can be seen to put it back into Move.
        shooter.SetIdle();
        AIUnit target = Enemy("Target", 10, 100);
        ProjectTilePoolManager pool = Object.FindObjectOfType<ProjectTilePoolManager>();

        Assert.Contains("yellowUnitBoomSound", Printed(() => Program.Shoot(shooter, target, DamageType.Single, 40)));
        Assert.Equal(60, target.nowHP);
        Assert.Equal(AIUnitState.Idle, shooter.unitState);
        Projecttile projectile = Assert.Single(pool.poolList);
        Assert.Equal(Vector3.one, projectile.myTrf.localScale);
        Assert.NotNull(Object.FindObjectOfType<ParticleObject>());
        StandInEngine.Run(1);
        Assert.Null(Object.FindObjectOfType<ParticleObject>());

        // The last 60 kills: the pooled projectile is reused rather than a second one made, the
        // target is switched off, the shooter moves again and the dead target refuses more damage.
        Program.Shoot(shooter, target, DamageType.Single, 60);
        Assert.Same(projectile, Assert.Single(pool.poolList));
        Assert.False(target.myObj.activeSelf);
        Assert.Equal(AIUnitState.Move, shooter.unitState);
        Assert.False(target.BeAttacked(10));
    }

    [Fact]
    public void SplashOnTheNexusHitsItsNeighboursAndTheNexusOnce()
    {
        Frame();
        AIUnit shooter = Program.Unit<AIUnit>("Shooter", 0, 100, true);
        AINexus nexus = Program.Unit<AINexus>("Enemy Nexus", 20, 1000, false);
        nexus.DoGen(false);
        AIUnit near = Enemy("Near", 22, 150);

        // Splash of 100 takes the nexus from 1000 to 900, so it is hit once though it lies inside
        // its own splash, and Near, 2 away, drops from 150 to 50.
        Program.Shoot(shooter, nexus, DamageType.Splash, 100);
        Assert.Equal(900, nexus.nowHP);
        Assert.Equal(50, near.nowHP);
    }

    [Fact]
    public void DamageNumberRisesFadesAndGoesBackToItsPool()
    {
        Frame();
        AIUnit unit = Enemy("Unit", 20, 100);
        // The number shows the damage, 30, starting at (960, 576) in full white.
        unit.BeAttacked(30);
        DamageFont font = Object.FindObjectOfType<DamageFont>();

        Assert.Equal("30", font.myText.text);
        Assert.Equal(960, font.myTrf.anchoredPosition.x, 1);
        Assert.Equal(576, font.myTrf.anchoredPosition.y, 1);
        Assert.Equal(Color.white, font.myText.color);
        // Each half second lifts it 16 (576, 592, 608) and lowers alpha by 0.5, so after one
        // second it is switched off and is the only entry in its pool.
        StandInEngine.Run(0.5f);
        Assert.Equal(592, font.myTrf.anchoredPosition.y, 1);
        Assert.Equal(0.5f, font.myText.color.a, 2);
        StandInEngine.Run(0.5f);
        Assert.Equal(608, font.myTrf.anchoredPosition.y, 1);
        Assert.False(font.myObj.activeSelf);
        Assert.Same(font, Assert.Single(ui.damageFontPoolManager.poolList));
    }

    [Fact]
    public void SavedSoundSwitchesApplyAtStartAndMuteTheEffects()
    {
        // The BGM switch is saved as off before the first frame, so startup mutes only the BGM
        // source; the unset effect switch leaves effects playing.
        SoundManager sound = SoundManager.GetInstance;
        sound.bgmOnOffSaver.SetValue(false);
        Frame();
        Assert.True(sound.BGMAudioSource.mute);
        Assert.False(sound.EffectAudioSource.mute);

        // Turning effects off both saves false and mutes the effect source, so the coin sound
        // prints nothing until it is turned back on.
        sound.EffectOnSet(false);
        Assert.False(sound.effectOnOffSaver.GetValue());
        Assert.Equal("", Printed(sound.coinSound.Play));
        sound.EffectOnSet(true);
        Assert.Contains("coinSound", Printed(sound.coinSound.Play));
    }

    [Fact]
    public void SaversGiveTheDefaultUntilSetAndAddUp()
    {
        // Prefs are cleared before each test, so the saver gives its default 7; PlusValue adds to
        // the stored value and SetValue replaces it.
        IntSaver saver = Program.Saver<IntSaver>("Count", 7);
        Assert.Equal(7, saver.GetValue());
        saver.PlusValue(2);
        Assert.Equal(9, saver.GetValue());
        saver.SetValue(1);
        Assert.Equal(1, saver.GetValue());
        BoolSaver flag = Program.Saver<BoolSaver>("Flag", true);
        Assert.True(flag.GetValue());
        flag.SetValue(false);
        Assert.False(flag.GetValue());
        // One increment on the cleared prefs makes the last cleared stage 1.
        ValueManager.GetInstance.LastClearStageNumberPlus();
        Assert.Equal(1, ValueManager.GetInstance.lastClearStageNumberSaver.GetValue());
    }
}
