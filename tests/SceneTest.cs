using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The stand-in engine's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a clean world holding the example's stage scene, not yet awake.</summary>
public abstract class SceneTest
{
    protected readonly GameManager game;
    protected readonly FiledObjectManager field;
    protected readonly GameControllUIPanel ui;

    protected SceneTest()
    {
        StandInEngine.Reset();
        ObscuredPrefs.DeleteAll();
        GameManager.tmpSceneName = null;
        Program.BuildScene();
        game = GameManager.GetInstance;
        field = FiledObjectManager.GetInstance;
        ui = GameControllUIPanel.GetInstance;
    }

    protected static void Frame()
    {
        StandInEngine.Frame(Program.FrameTime);
    }

    protected static AIUnit Enemy(string name, float x, float hp)
    {
        AIUnit unit = Program.Unit<AIUnit>(name, x, hp, false);
        FiledObjectManager.GetInstance.EnemyDestroyableUnitsInfo.AddDestroyableUnit(unit);
        return unit;
    }

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
