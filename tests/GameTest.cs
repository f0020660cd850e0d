/*
 * Base for the xUnit test classes: each test gets its own save folder, Start seeds Random and has
 * Host build the scene, and the helpers drive it with Host.Run command lines, Engine frames and
 * reflection. Tests run one at a time and all share the same static Instance objects of the
 * controllers and the grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the scene that start/ builds, in a fresh save folder, with repeatable rows.
public abstract class GameTest
{
    protected static GameController gc { get { return GameController.Instance; } }
    protected static BlockController bc { get { return BlockController.Instance; } }
    protected static GameGrid grid { get { return GameGrid.Instance; } }

    protected GameTest()
    {
        // xUnit builds a new instance for each test, so each test gets a new GUID folder and no
        // save carries over from another test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "blocks-tests", Guid.NewGuid().ToString());
    }

    protected static void Start(bool blocks = false, bool floating = false)
    {
        // Seeding before Host.Start makes the rows laid at start the same in every run.
        UnityEngine.Random.InitState(7);
        Host.Start(blocks, floating);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    protected static GameObject Find(string name) { return Host.Find(name); }

    protected static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    // A drag from the middle of the input area, pulled back against the aimed direction.
    protected static void Drag(float x, float y)
    {
        // For Drag(0, 1) the press is at 540 960 and the move is at 540 660, 300 pixels lower,
        // which aims straight up.
        Run("down 540 960", "move " + (int)(540 - x * 300) + " " + (int)(960 - y * 300));
    }

    protected static void Shoot(float x, float y)
    {
        Drag(x, y);
        Run("up");
        Engine.Frame();
    }

    protected static void WaitRound()
    {
        // At most 240 waits of half a second, 120 seconds in all, while a ball is out, then one
        // second more.
        for (int i = 0; i < 240 && gc.BallLaunched; i++) Engine.Wait(0.5f);
        Engine.Wait(1f);
    }

    // Places a block (0) or a special (1 to 5) through BlockController's own PlaceBlock.
    protected static Transform Place(int type, Vector2 pos, int health = 1)
    {
        typeof(BlockController).GetMethod("PlaceBlock", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bc, new object[] { type, pos, true, health });
        // Relies on PlaceBlock adding the new piece as the last child of bc.
        return bc.transform.GetChild(bc.transform.childCount - 1);
    }

    protected static void ClearBlocks()
    {
        bc.ResetBlocks();
        Engine.Frame();
    }

    protected static List<Transform> Children(string tag)
    {
        return bc.transform.Cast<Transform>().Where(t => t.CompareTag(tag)).ToList();
    }

    protected static List<Ball> Balls() { return Find("Balls").transform.Cast<Transform>().Select(t => t.GetComponent<Ball>()).ToList(); }

    protected static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    protected static Vector3 Row(string name, int index = 0) { return grid.BlockPositionsDict[name][index]; }
}
