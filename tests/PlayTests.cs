/*
 * Each Fact starts the scene, often clears the blocks and places chosen pieces with Place, then
 * shoots and advances simulated time before it checks positions, texts, saves and the lines in
 * Debug.lines. The first ball starts at x 0, so Shoot(0, 1) sends it straight up, and pieces
 * placed on x 0 lie in its path.
 */
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Play: aiming, launching, hits, pickups and the end of a round, through the scene as start/
// joins it.
public class PlayTests : GameTest
{
    [Fact]
    public void NewGameLaysOutTheFieldWithOneBallAndTheFirstRow()
    {
        Start();
        Assert.Equal(grid.GridFloor - 0.05f, Find("bottomLine").transform.position.y, 4);
        Assert.Equal(grid.GameWidth, Find("InputTarget").transform.lossyScale.x, 4);
        Assert.Equal(grid.GetPoint("coinCenter") + new Vector3(0, 0, -5), Find("CoinIcon").transform.position);
        Assert.Equal("1", Text("Score"));
        Assert.Equal(new Vector3(0, gc.StopPosY, 0), Assert.Single(gc.Ballz).transform.position);
        Assert.NotEmpty(Children("Block"));
        Assert.All(Children("Block"), b => Assert.Equal(1, b.GetComponent<Block>().Health));
        // Besides blocks, the first row holds at most one other piece under bc.
        Assert.True(bc.transform.childCount - Children("Block").Count <= 1);
        Assert.Contains(Debug.lines, l => l.StartsWith("(Ads) Banner loaded"));
    }

    [Fact]
    public void DragShowsGuidesTouchLineAndAimUntilThePullTurnsDown()
    {
        Start();
        Run("down 540 960", "move 700 100", "move 700 100");
        SpriteRenderer[] dots = Find("Guides").transform.Cast<Transform>().Skip(1).Select(t => t.GetComponent<SpriteRenderer>()).ToArray();
        LineRenderer aim = Find("Input").GetComponent<LineRenderer>();
        Assert.All(dots, d => Assert.True(d.enabled));
        Assert.True(Find("TouchDisplay").GetComponent<LineRenderer>().enabled);
        // The pull is much longer than the touch line may be, so the line shows at exactly 5 world
        // units.
        Assert.Equal(5f, Vector2.Distance(Find("TouchDisplay").transform.position, Find("TouchDrag").transform.position), 3);
        Assert.True(aim.enabled);
        Assert.Equal(3, aim.positionCount);
        // Moving above the press point pulls upward, which would aim down: the cancel text turns
        // red and the dots and the aim line hide.
        Run("move 540 1500", "move 540 1500");
        Assert.Equal(new Color(1f, 0.3f, 0.3f, 1f), Find("CancelText").GetComponent<TextMeshPro>().color);
        Assert.All(dots, d => Assert.False(d.enabled));
        Assert.False(aim.enabled);
        // A new press at the left edge dragged to the upper right must also keep the touch line
        // within 5 units.
        Run("up", "down 10 960", "move 1070 1500", "move 1070 1500");
        Assert.True(Vector2.Distance(Find("TouchDisplay").transform.position, Find("TouchDrag").transform.position) <= 5f);
    }

    [Fact]
    public void ReleaseLaunchesTheBallsATenthOfASecondApart()
    {
        Start();
        // numStartBalls is written by reflection, and NewGame rebuilds the game with three balls.
        Scene.Set(gc, "numStartBalls", 3);
        gc.NewGame();
        Shoot(0, 1);
        Assert.Equal(new Vector2(0, 15), gc.Ballz[0].Rb.velocity);
        Assert.Equal(Vector2.zero, gc.Ballz[1].Rb.velocity);
        // BallCount shows the balls still waiting: three minus the one launched gives x2, and
        // after the next launch, made by 0.12 s, it shows x1.
        Assert.Equal("x2", Find("BallCount").GetComponent<TextMeshPro>().text);
        Assert.False(Find("SwipeTutorial").activeSelf);
        Engine.Wait(0.12f);
        Assert.Equal(new Vector2(0, 15), gc.Ballz[1].Rb.velocity);
        Assert.Equal("x1", Find("BallCount").GetComponent<TextMeshPro>().text);
    }

    [Fact]
    public void HitsWearBlocksDownScoreAndDestroyThem()
    {
        Start();
        ClearBlocks();
        // startRow has 7 places, so index 3 is the middle one, at x 0 in the ball's path; health 2
        // lets one hit leave the block alive.
        Block block = Place(0, Row("startRow", 3), 2).GetComponent<Block>();
        Shoot(0, 1);
        Engine.Wait(1f);
        Assert.Equal(1, block.Health);
        Assert.Equal("1", block.transform.GetChild(0).GetComponent<TextMeshPro>().text);
        Assert.Equal(block.GetComponent<ColourShift>().gradient.Evaluate(0.01f), block.GetComponent<SpriteRenderer>().color);
        Assert.Equal("1", Text("BlockScore"));
        Assert.Contains("Block", Find("AudioManager").GetComponent<AudioSource>().played);
        WaitRound();
        // The block has scrolled down a row but stays on x 0; removing every other block leaves
        // the second shot only this one to hit.
        foreach (Transform other in Children("Block").Where(t => t != block.transform)) Object.Destroy(other.gameObject);
        Shoot(0, 1);
        Engine.Wait(1f);
        // A destroyed engine object compares equal to null, as in Unity.
        Assert.True(block == null);
        Assert.True(Find("BlockParticles(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("2", Text("BlockScore"));
    }

    [Fact]
    public void RoundEndGathersTheBallsScrollsAddsARowAndSaves()
    {
        Start();
        Scene.Set(gc, "numStartBalls", 3);
        gc.NewGame();
        // Health 100 keeps this block through the round so its one-row scroll can be measured; the
        // sideways aim of 0.5 makes the balls land away from x 0.
        Transform sturdy = Place(0, Row("startRow"), 100);
        float y = sturdy.position.y;
        Shoot(0.5f, 1);
        WaitRound();
        Assert.NotEqual(0f, gc.LevelStartPoint.x);
        Assert.All(gc.Ballz, b => Assert.Equal(gc.LevelStartPoint, b.transform.position));
        Assert.Equal(y - grid.BlockDistanceY, sturdy.position.y, 4);
        // A new row has been added at the startRow height.
        Assert.Contains(bc.transform.Cast<Transform>(), t => Mathf.Abs(t.position.y - Row("startRow").y) < 1e-4f);
        Assert.Equal("2", Text("Score"));
        Assert.Equal("2", Text("Best"));
        SaveLoad.Load();
        // The round end saved level 2 and a best of 2.
        Assert.Equal(2, SaveLoad.savedGameData.level);
        SaveLoad.LoadHighScore();
        Assert.Equal(2, SaveLoad.highScore.highScore);
    }

    [Fact]
    public void CloneJoinsFromTheNextRound()
    {
        Start();
        ClearBlocks();
        // Type 1 at the origin is the clone pickup that the straight shot meets; the clone is in
        // Balls at once but joins Ballz only after the round.
        Place(1, Vector2.zero);
        Shoot(0, 1);
        Engine.Wait(0.6f);
        Assert.Single(gc.Ballz);
        Assert.Single(Balls(), b => b.IsClone);
        WaitRound();
        Assert.Equal(2, gc.Ballz.Count);
        Assert.Equal("x2", Find("BallCount").GetComponent<TextMeshPro>().text);
    }

    [Fact]
    public void DoubleAndMultiFireExtraBallsThatGoAfterLanding()
    {
        Start();
        ClearBlocks();
        // Pickups 2 and 3 both lie on x 0, one below and one above the origin, so the straight
        // shot meets both.
        Place(2, new Vector2(0, -2));
        Place(3, new Vector2(0, 1));
        Shoot(0, 1);
        Engine.Wait(0.6f);
        Assert.Equal(7, gc.NumLaunchBalls);
        Assert.Equal(7, Balls().Count);
        // After landing, the extra balls are gone, and the round ends as usual at score 2.
        WaitRound();
        Assert.Single(gc.Ballz);
        Assert.Single(Balls());
        Assert.Equal("2", Text("Score"));
    }

    [Fact]
    public void MultiplierRaisesDamageWhileItsTimerBarsShrink()
    {
        Start();
        ClearBlocks();
        // Type 5 is only checked for its values and then destroyed, so the type 4 pickup at the
        // origin is the only one in play.
        Multiplier x4 = Place(5, Vector2.zero).GetComponent<Multiplier>();
        Assert.Equal(4, x4.MultiplierValue);
        Assert.Equal(15f, x4.MultiplierDuration);
        Object.Destroy(x4.gameObject);
        Place(4, Vector2.zero);
        Shoot(0, 1);
        Engine.Wait(2f);
        GameObject bar = Find("TimerBar1");
        // The pickup has raised block damage from 1 to 2; 2 s after the shot its bar has shrunk to
        // between 3 and 3.9.
        Assert.Equal(2, gc.currBlockHealth);
        Assert.True(bar.activeSelf);
        Assert.InRange(bar.transform.localScale.x, 3f, 3.9f);
        // 21 s after the shot the effect is over: damage is back to 1 and the bar is hidden.
        Engine.Wait(19f);
        Assert.Equal(1, gc.currBlockHealth);
        Assert.False(bar.activeSelf);
    }

    [Fact]
    public void CoinFliesToTheCounterAndIsSaved()
    {
        Start();
        ClearBlocks();
        // The coin prefab is read from the coin field of bc and placed on x 0 in the ball's path,
        // as a child of bc.
        GameObject coin = Object.Instantiate(Get<GameObject>(bc, "coin"), new Vector3(0, 0, -1), Quaternion.identity, bc.transform);
        Shoot(0, 1);
        Engine.Wait(1.5f);
        Assert.True(coin == null);
        Assert.Equal("1", Text("Coins"));
        SaveLoad.LoadCoins();
        Assert.Equal(1, SaveLoad.currency.coins);
    }

    [Fact]
    public void PortalsSendABallAcrossAndGoAtTheNextScroll()
    {
        Start();
        ClearBlocks();
        // Going from level 9 to 10 lays a row that holds a linked pair of portals.
        gc.Level = 9;
        gc.NextLevel();
        Engine.Wait(1f);
        Portal[] portals = Children("Portal").Select(t => t.GetComponent<Portal>()).ToArray();
        Assert.Equal(2, portals.Length);
        Assert.Same(portals[1].gameObject, portals[0].linkedPortal);
        foreach (Transform block in Children("Block")) Object.Destroy(block.gameObject);
        // The entry sits on x 0 below the origin and the exit at x 3, so 0.3 s after the shot the
        // ball has crossed to x 3.
        portals[0].transform.position = new Vector3(0, -2, 0);
        portals[1].transform.position = new Vector3(3, 2, 0);
        Shoot(0, 1);
        Engine.Wait(0.3f);
        Assert.Equal(3f, gc.Ballz[0].transform.position.x, 2);
        WaitRound();
        Assert.Empty(Children("Portal"));
    }

    [Fact]
    public void ClearingEveryBlockFromLevelTenShowsPraise()
    {
        Start();
        ClearBlocks();
        // Praise needs level 10 or more; the single block on x 0 is the last one to be cleared.
        gc.Level = 12;
        Place(0, new Vector2(0, 4));
        Shoot(0, 1);
        Engine.Wait(1f);
        Assert.True(Find("Hype").activeSelf);
        Assert.Contains(Find("Hype1").GetComponent<Text>().text, new[] { "Nice!", "Good Work!", "Boom!" });
    }

    [Fact]
    public void BlocksOnTheLastSafeRowGlow()
    {
        Start();
        ClearBlocks();
        // Placed one row above lastSafeRowAlt, the block scrolls onto that row at NextLevel, and
        // its child 1 turns on.
        Transform block = Place(0, Row("lastSafeRowAlt") + new Vector3(0, grid.BlockDistanceY, 0));
        gc.NextLevel();
        Engine.Wait(1f);
        Assert.True(block.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void BlockOnTheLastSafeRowEndsTheGame()
    {
        Start();
        // A save exists first, so the test can see the game over delete it; the leaderboard gets
        // level 1.
        gc.SaveLevel();
        Place(0, Row("lastSafeRow"));
        gc.NextLevel();
        Assert.True(gc.IsGameOver);
        Assert.True(Find("GameOverPanel").activeSelf);
        SaveLoad.Load();
        Assert.Null(SaveLoad.savedGameData);
        Assert.Equal(1, PlayGamesPlatform.Instance.scores["YOUR_LEADERBOARD_LEVEL_HIGH_SCORES_ID"]);
        Assert.Contains("(Analytics) level_end", Debug.lines);
    }

    [Fact]
    public void RewardRemovesTheLowerBlocksAndGoesOnAtTheSameLevel()
    {
        Start();
        // A block on the last safe row ends the game at NextLevel, and the reward button is
        // offered.
        Transform low = Place(0, Row("lastSafeRow"));
        gc.NextLevel();
        Engine.Frame();
        Run("click RewardButton");
        // The reward removes that block, closes the panel and disables its button, and play goes
        // on from level 1 to reach score 2.
        Assert.True(low == null);
        Assert.False(gc.IsGameOver);
        Assert.False(Find("GameOverPanel").activeSelf);
        Assert.False(Find("RewardButton").GetComponent<Button>().interactable);
        Shoot(0, 1);
        WaitRound();
        Assert.Equal("2", Text("Score"));
    }

    [Fact]
    public void NewGameFromGameOverShowsTheInterstitialFirst()
    {
        Start();
        Place(0, Row("lastSafeRow"));
        gc.NextLevel();
        // From game over, the new game button logs an interstitial before it resets to score 1 and
        // a single ball.
        Run("click NewGameButton");
        Assert.Contains(Debug.lines, l => l.StartsWith("(Ads) Interstitial shown"));
        Assert.False(gc.IsGameOver);
        Assert.False(Find("GameOverPanel").activeSelf);
        Assert.Equal("1", Text("Score"));
        Assert.Single(gc.Ballz);
    }
}
