/*
 * Facts on the grid's geometry, save files and their fallbacks, which balls set the next launch
 * point, reward requests, and rounds that must end despite a clone stopped in midair or portals
 * stacked on the ball's path. Each one starts the scene through GameTest and checks state after
 * Engine waits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that play rests on: the grid's rows, saving, the ball counts, rewards, pickups in the
// dead zone, and rounds with a clone or stacked portals that must still end.
public class RuleTests : GameTest
{
    [Fact]
    public void GridRowsAlternateAndTheLastSafeRowStaysClearOfTheDeadZone()
    {
        Start();
        Dictionary<string, List<Vector3>> rows = grid.BlockPositionsDict;
        // A piece is in the dead zone when its lower edge, half a block below its centre, is below
        // GridFloor + 0.25.
        float half = grid.BlockWidth / 2f, deadZoneTop = grid.GridFloor + 0.25f;
        Assert.True(Row("lastSafeRow").y - half >= deadZoneTop);
        // One block distance lower would cross that line, so lastSafeRow is the lowest row that
        // fits.
        Assert.True(Row("lastSafeRow").y - grid.BlockDistanceY - half < deadZoneTop);
        Assert.Equal(7, rows["startRow"].Count);
        Assert.Equal(6, rows["startRowAlt"].Count);
        // The alt row has one place fewer, starts half a block to the right and shares the same
        // safe height.
        Assert.Equal(Row("startRow").x + half, Row("startRowAlt").x, 4);
        Assert.Equal(Row("lastSafeRow").y, Row("lastSafeRowAlt").y, 4);
        Assert.True(rows["highRows"].Min(p => p.y) > rows["lowRows"].Max(p => p.y));
        Assert.True(rows["lowRows"].Min(p => p.y) > Row("lastSafeRow").y);
    }

    [Fact]
    public void SaveLoadRoundTripsAndFallsBackWhenThereIsNoSave()
    {
        Start();
        SaveLoad.DeleteSave();
        // With no save, Load leaves savedGameData null, and LoadCoins falls back to
        // gc.InitalCoins.
        SaveLoad.Load();
        Assert.Null(SaveLoad.savedGameData);
        gc.InitalCoins = 5;
        SaveLoad.LoadCoins();
        Assert.Equal(5, SaveLoad.currency.coins);
        SaveLoad.Save(new GameData { level = 7, numBalls = 3, blockData = new List<BlockData> { new BlockData(4, 1.5f, 2f, 0) } });
        SaveLoad.Load();
        Assert.Equal(7, SaveLoad.savedGameData.level);
        Assert.Equal(4, Assert.Single(SaveLoad.savedGameData.blockData).blockType);
        // activeBall is not set in the saved GameData and loads as Ball00.
        Assert.Equal("Ball00", SaveLoad.savedGameData.activeBall);
    }

    [Fact]
    public void ExtraBallsNeverSetTheNextLaunchPoint()
    {
        Start();
        ClearBlocks();
        // The double pickup sits just above the floor on x 0; the next launch point stays at x 0,
        // and the extra ball is gone after the round.
        Place(2, new Vector2(0, -4.5f));
        Shoot(0, 1);
        WaitRound();
        Assert.Equal(0f, gc.LevelStartPoint.x, 3);
        Assert.Single(Balls());
    }

    [Fact]
    public void EachRewardRunsOnceAndRequestsOneVideo()
    {
        Start();
        // Two games, each ended by a block on the last safe row and rescued with the reward
        // button, must log exactly three rewarded-video loads.
        for (int game = 0; game < 2; game++)
        {
            gc.NewGame();
            Place(0, Row("lastSafeRow"));
            gc.NextLevel();
            Engine.Frame();
            Run("click RewardButton");
        }
        Assert.Equal(3, Debug.lines.Count(l => l.StartsWith("(Ads) Rewarded video loaded")));
    }

    [Fact]
    public void PickupOnTheLastSafeRowScrollsIntoTheDeadZoneWithoutEndingTheGame()
    {
        Start();
        ClearBlocks();
        // A clone pickup on the last safe row scrolls into the dead zone at NextLevel; it is
        // removed, and the game is not over.
        Place(1, Row("lastSafeRow"));
        gc.NextLevel();
        Engine.Wait(1f);
        Assert.False(gc.IsGameOver);
        Assert.Empty(Children("Clone"));
    }

    [Fact]
    public void ACloneHeldAboveABlockStillGoesHomeAndTheLevelRises()
    {
        Start();
        ClearBlocks();
        Place(1, Vector2.zero);
        Shoot(0, 1);
        Engine.Wait(0.3f);
        Ball first = gc.Ballz[0], clone = Assert.Single(Balls(), b => b.IsClone);
        // The clone is held still at (0, 1) with no gravity; the loop then waits until the first
        // ball is falling below -3.5, under the spot where the tough block goes.
        clone.Rb.gravityScale = 0f;
        clone.Rb.velocity = Vector2.zero;
        clone.transform.position = new Vector3(0, 1, 0);
        while (first.Rb.velocity.y > 0 || first.transform.position.y > -3.5f) Engine.Frame();
        // The block at (0, -2) with health 100 lies between the clone and the floor; the round
        // must still end, at level 2, with the clone sent to the launch point.
        Place(0, new Vector2(0, -2), 100);
        WaitRound();
        Assert.Equal(2, gc.Level);
        Assert.Equal(new Vector3(0, gc.StopPosY, 0), clone.transform.position);
    }

    [Fact]
    public void ABallGoesThroughStackedPortalsOnceARound()
    {
        Start();
        ClearBlocks();
        gc.Level = 9;
        gc.NextLevel();
        Engine.Wait(1f);
        foreach (Transform block in Children("Block")) Object.Destroy(block.gameObject);
        List<Transform> portals = Children("Portal");
        // Both portals sit on x 0, at -1 and at 2, and the ball is set at 0.5 heading down;
        // passing through once a round lets the round end, reaching level 11 after the 10 that
        // NextLevel made.
        portals[0].position = new Vector3(0, -1, 0);
        portals[1].position = new Vector3(0, 2, 0);
        Shoot(0, 1);
        Ball ball = gc.Ballz[0];
        ball.transform.position = new Vector3(0, 0.5f, 0);
        ball.Rb.velocity = new Vector2(0, -ball.Rb.velocity.magnitude);
        WaitRound();
        Assert.Equal(11, gc.Level);
    }
}
