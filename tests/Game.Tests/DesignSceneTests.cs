/*
 * Each test loads a layout from its own temp copy of the assets. The constructor copies every
 * file, and Load resets Engine and points ProjectRoot at the copy before loading the layout.
 * Dispose resets Engine again, points ProjectRoot back at Boot.Root and deletes the copy. The
 * checks read bullet positions, the config files that were written or purged, captured log text,
 * and Engine's error and sound lists.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The barrage design scene, the pool samples and the movers through the stand-in loop. The barrage
/// scene writes and deletes files under Application.dataPath, so it runs on a copy of Assets/.
/// </summary>
public class DesignSceneTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own GUID-named folder.
    /// </summary>
    readonly string copy = Path.Combine(Path.GetTempPath(), "design-tests-" + Guid.NewGuid().ToString("N"));

    public DesignSceneTests()
    {
        string assets = Path.Combine(Boot.Root, "Assets");
        foreach (string f in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
        {
            string dest = Path.Combine(copy, "Assets", Path.GetRelativePath(assets, f));
            Directory.CreateDirectory(Path.GetDirectoryName(dest));
            File.Copy(f, dest);
        }
    }

    public void Dispose()
    {
        Engine.Reset();
        // ProjectRoot goes back to Boot.Root before the copy is deleted, so later tests do not
        // point at a folder that is gone.
        Engine.ProjectRoot = Boot.Root;
        Directory.Delete(copy, true);
    }

    void Load(string layout)
    {
        // The reset comes first, so a second Load in the same test starts from a fresh scene.
        Engine.Reset();
        Engine.ProjectRoot = copy;
        Engine.LoadLayout(Path.Combine(copy, "Assets", layout));
    }

    string Config(string file) => Path.Combine(copy, "Assets/Resources/BarrageConfig", file);

    static Transform[] Bullets() => GameObject.Find("BulletParent").transform.Cast<Transform>().ToArray();

    [Fact]
    public void EmitPointPreviewsItsFanSavesItAndTheCopiesArePurged()
    {
        Load("Barrage.layout");
        BarrageController._instance.GetScriptToReadConfigData("Fan");
        Engine.Run(0.4f);
        Transform[] fan = Bullets();
        Assert.Equal(5, fan.Length);
        // All five bullets stand 1.5 to 1.8 from the point (-3, 3), and one is at x = -3. The
        // lowest and highest x add to -6, so the fan is even about x = -3, as with -4.2 and -1.8.
        float[] dist = fan.Select(b => Vector3.Distance(b.position, new Vector3(-3, 3, 0))).ToArray();
        Assert.All(dist, d => Assert.InRange(d, 1.5f, 1.8f));        // all out from the point alike
        Assert.Contains(fan, b => Mathf.Abs(b.position.x + 3) < 0.01f);  // the middle track straight down
        Assert.Equal(-6f, fan.Min(b => b.position.x) + fan.Max(b => b.position.x), 2);
        Assert.Empty(Engine.Errors);

        string before = File.ReadAllText(Config("Emmiter/Fan.txt"));
        // Saving Fan writes Fan_1 equal to Fan.txt, leaves Fan.txt as it was, and writes the group
        // file.
        BarrageController._instance.GetScriptToSaveConfigData("Fan");
        Assert.Equal(before, File.ReadAllText(Config("Emmiter/Fan_1.txt")));
        Assert.Equal(before, File.ReadAllText(Config("Emmiter/Fan.txt")));
        Assert.Equal("Group = 1|2\n", File.ReadAllText(Config("BarrConf/Fan.txt")));

        Load("Barrage.layout");
        Engine.Step();
        // After the reload and one step, the purge removes Fan_1 and keeps Fan.
        BarrageController._instance.ClearAllExtraFile();
        Assert.False(File.Exists(Config("Emmiter/Fan_1.txt")));
        Assert.True(File.Exists(Config("Emmiter/Fan.txt")));
    }

    [Fact]
    public void RandomSprayAndMovingEmitterPointsFireTheirShapes()
    {
        Load("Barrage.layout");
        BarrageController._instance.GetScriptToReadConfigData("Spray");
        Engine.Run(0.2f);
        Assert.Equal(6, Bullets().Length);                       // 3 tracks x 2 bullets, random directions downward
        Assert.All(Bullets(), b => Assert.True(b.position.y < 3f));

        Load("Barrage.layout");
        BarrageController._instance.GetScriptToReadConfigData("Mover");
        // After 1 s the mover is between y 0.9 and 3.1. After 1.6 s more it is gone, leaving its
        // 10 bullets and one config child.
        Engine.Run(1f);
        MovingEmitterBarCon mover = UnityEngine.Object.FindObjectOfType<MovingEmitterBarCon>();
        Assert.InRange(mover.transform.position.y, 0.9f, 3.1f);  // circling a centre that drifts down
        Engine.Run(1.6f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<MovingEmitterBarCon>());   // gone after maxBullet shots
        Assert.Equal(10, Bullets().Length);
        Assert.Single(GameObject.Find("Mover/MovingEmitterConfig").transform.Cast<Transform>());
    }

    [Fact]
    public void APreviewOrbitStartsWhereTheBulletStandsAndAReusedOrbiterFliesStraight()
    {
        Load("Barrage.layout");
        Engine.Step();
        Vector3 p = new Vector3(0, 1, 0);
        // The preview bullet comes from the Resources prefab with a BulletMoveBarCon, and it gets
        // the same orbit and straight-flight checks as the game's BulletMove.
        BulletMoveBarCon bc = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BarrageConfig/bullet"))).GetComponent<BulletMoveBarCon>();
        bc.transform.position = p;
        bc.Init(0f, 90f, new BulletMoveConfig { angle = 999, radius = 1, rotateSpeed = 90, startTime = 0.2f });
        Engine.Run(0.3f);
        Assert.True(Vector3.Distance(bc.transform.position, p) < 0.3f);
        bc.Reset();
        bc.transform.position = p;
        bc.Init(3f, 180f, null);
        Engine.Run(0.5f);
        Assert.True(Vector3.Distance(bc.transform.position, p + Vector3.left * 1.5f) < 0.1f);
    }

    [Fact]
    public void PoolSamplesSpawnAndDespawnOnTheirIntervals()
    {
        var log = new StringWriter();
        TextWriter err = Console.Error;
        // Console.Error is captured while Verbose is on, and the finally block restores both even
        // if the run throws.
        Console.SetError(log);
        Engine.Verbose = true;
        try { Load("PoolSamples.layout"); Engine.Run(3f); }
        finally { Console.SetError(err); Engine.Verbose = false; }
        string text = log.ToString();
        // The asserts match the pools' log lines exactly, letter for letter.
        Assert.Contains("Delegate ran for pool Audio", text);
        Assert.Contains("OnSpawned running for 'Sparks001' in pool 'Particles'", text);
        Assert.Contains("OnDespawned unning for 'Sparks001' in pool 'Particles'", text);
        Assert.Contains("OnSpawned running for 'Smoke001' in pool 'Particles'", text);
        Assert.Contains("OnDespawned unning for 'Beep001' in pool 'Audio'", text);
        Assert.Equal(new[] { "Beep", "Beep" }, Engine.SoundsPlayed);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MoversSlideAndFlyOutStopPlayTheirReturnClipAndFlyBack()
    {
        Load("Movers.layout");
        GameObject platform = GameObject.Find("Platform"), fire = GameObject.Find("FireObj");
        platform.GetComponent<LevelMove>().StartMove();
        fire.GetComponent<FireObjBehavior>().BeginMove();
        Engine.Run(1f);
        // After 1 s the platform stands at x = -2, to one decimal.
        Assert.Equal(-2f, platform.transform.position.x, 1);
        Engine.Run(1.5f);
        Vector3 turn = fire.transform.position;
        Assert.True(turn.x > 2f && turn.y > 0f);
        Engine.Run(1f);
        // At its turn the fire object stands still for a second and plays its Turn clip.
        Assert.Equal(turn, fire.transform.position);
        Assert.Equal("Animation Turn", fire.animation.Describe());
        Engine.Run(2.6f);
        Assert.True(fire.transform.position.x < turn.x - 2f);   // the return leg lasts its full OutFlyTime
    }

    [Fact]
    public void FireObjWithoutReturnClipFliesBackAfterItsStop()
    {
        Engine.Reset();
        FireObjBehavior fob = new GameObject("FireObj").AddComponent<FireObjBehavior>();
        fob.isReturn = true;
        fob.BeginMove();
        // With no layout and no return clip, it has stopped by 10.5 s, stays still for a second,
        // and moves again within the next second.
        Engine.Run(10.5f);
        Vector3 stop = fob.transform.position;
        Engine.Run(1f);
        Assert.Equal(stop, fob.transform.position);
        Engine.Run(1f);
        Assert.NotEqual(stop, fob.transform.position);
        Assert.Empty(Engine.Errors);
    }
}
