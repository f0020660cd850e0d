/*
 * Facts for pause and escape, the shop, restoring a saved game, bests and achievements, speed-up,
 * settings, the tap code, the theme pieces, the floating launcher, smart blocks and editor menu
 * items. Most start the scene with GameTest.Start, drive it with Run commands such as click, key,
 * gui, set and menu, and then check panels, time scale, texts and positions. Start(floating: true)
 * and Start(blocks: true) bring up the floating launcher and the smart block setup instead of
 * plain play.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screens, settings and side pieces around play, through the scene as start/ joins it.
public class ScreenTests : GameTest
{
    [Fact]
    public void PauseFreezesTimeAndEscapeClosesTheShopOrQuits()
    {
        Start();
        Run("click PauseButton");
        // Pausing stops time and hides the overlay, and resuming restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find("Overlay").activeSelf);
        Run("click ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find("Overlay").activeSelf);
        // Escape first closes an open shop, then opens the pause panel, and a third press quits.
        Run("click ShopButton", "key escape");
        Assert.False(Find("ShopPanel").activeSelf);
        Run("key escape");
        Assert.True(Find("PausePanel").activeSelf);
        Run("key escape");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void ShopMakesThePickedProductTheActiveBall()
    {
        Start();
        Run("click ShopButton");
        Assert.Equal(0f, Time.timeScale);
        // An active first child marks the selected product.
        Assert.True(Outline("Ball00"));
        Run("click Ball01");
        Assert.True(Outline("Ball01"));
        Assert.False(Outline("Ball00"));
        // Ball01 sets the ball's colour and Ball03 gives it ballSprites[1]; the shop holds time at
        // 0 until it is closed.
        Assert.Equal((Color)new Color32(0xE5, 0x39, 0x35, 255), gc.Ballz[0].Spr.color);
        Run("click Ball03");
        Assert.Same(gc.ballSprites[1], gc.Ballz[0].Spr.sprite);
        Run("click CloseShopButton");
        Assert.Equal(1f, Time.timeScale);
    }

    static bool Outline(string product) { return Find(product).transform.GetChild(0).gameObject.activeSelf; }

    static string Layout()
    {
        // Tags, positions and block health are joined in sorted order, so layouts compare
        // regardless of child order; coins and portals are left out, and health is blank for
        // pieces without Block.
        return string.Join(";", bc.transform.Cast<Transform>().Where(t => t.tag != "Coin" && t.tag != "Portal")
            .Select(t => t.tag + t.position + t.GetComponent<Block>()?.Health).OrderBy(s => s));
    }

    [Fact]
    public void StartingAgainMidGameRestoresTheSavedGame()
    {
        Start();
        Run("click ShopButton", "click Ball01", "click CloseShopButton");
        Shoot(0.5f, 1);
        WaitRound();
        string layout = Layout(), blockScore = Text("BlockScore");
        Vector3 launchPoint = gc.LevelStartPoint;
        // A second Start in the same test reuses the save folder, so the game saved at round end
        // is restored: score, block score, layout, launch point and ball colour.
        Start();
        Assert.Equal("2", Text("Score"));
        Assert.Equal(blockScore, Text("BlockScore"));
        Assert.Equal(layout, Layout());
        Assert.Equal(launchPoint, Assert.Single(gc.Ballz).transform.position);
        Assert.Equal((Color)new Color32(0xE5, 0x39, 0x35, 255), gc.Ballz[0].Spr.color);
        // A save with its version set to 10499 is not restored, and the next start begins a new
        // game at score 1.
        SaveLoad.savedGameData.version = 10499;
        SaveLoad.Save(SaveLoad.savedGameData);
        Start();
        Assert.Equal("1", Text("Score"));
    }

    [Fact]
    public void BestsPersistAcrossGamesAndRunsAndTurnGoldWhileBeaten()
    {
        Start();
        Shoot(0, 1);
        WaitRound();
        // The best image turns gold while the current level beats the old best and turns white
        // again after a new game; Best stays at 2 across games and restarts.
        Assert.Equal((Color)new Color32(255, 195, 0, 255), Find("ScoreBestImage").GetComponent<Image>().color);
        gc.NewGame();
        Assert.Equal("2", Text("Best"));
        Assert.Equal(Color.white, Find("ScoreBestImage").GetComponent<Image>().color);
        Start();
        Assert.Equal("2", Text("Best"));
        Assert.Equal(Text("BlockBest"), SaveLoad.highScore.blockScore.ToString());
    }

    [Fact]
    public void AchievementsFollowTheBestLevelAndBlockScore()
    {
        Start();
        Shoot(0, 1);
        WaitRound();
        // The level achievement counts steps up to the best level, 2 here; a block score of 6000
        // unlocks the 5000 achievement but leaves the 10000 one untouched.
        Assert.Equal(2, PlayGamesPlatform.Instance.achievements["YOUR_ACHIEVEMENT_LEVEL_20_ID"].CurrentSteps);
        gc.BlockScore = 6000;
        gc.UpdateAchievements();
        Assert.True(PlayGamesPlatform.Instance.achievements["YOUR_ACHIEVEMENT_BLOCK_5000_ID"].IsUnlocked);
        Assert.False(PlayGamesPlatform.Instance.achievements.ContainsKey("YOUR_ACHIEVEMENT_BLOCK_10000_ID"));
    }

    [Fact]
    public void LongRoundsSpeedUpUntilTheRoundEndsOrANewGame()
    {
        Start();
        ClearBlocks();
        // Pulled 500 pixels right and 80 down, the shot goes left and slightly up, so with no
        // blocks it keeps bouncing; by 300 frames time runs at 1.5.
        Run("down 540 960", "move 1040 880", "up");
        Engine.Frames(300);
        Assert.Equal(1.5f, Time.timeScale);
        WaitRound();
        Assert.Equal(1f, Time.timeScale);
        Time.timeScale = 2f;
        // NewGame brings any speed back to 1.
        gc.NewGame();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TouchOverlayToggleHidesTheLineAndIsKept()
    {
        Start();
        // One click turns the toggle off, which hides the touch line during a drag; after a
        // restart the toggle is still off.
        Run("click TouchOverlayToggle", "down 540 960", "move 700 500", "move 700 500");
        Assert.False(Find("TouchDisplay").GetComponent<LineRenderer>().enabled);
        Start();
        Assert.False(Find("TouchOverlayToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void TapCodeSetsFourReflectionsUntilTheNextRelease()
    {
        Start();
        // Groups of 3, 2, 1, 3 and 1 taps, each group followed by a 0.6 s pause.
        foreach (int group in new[] { 3, 2, 1, 3, 1 })
        {
            for (int i = 0; i < group; i++) Run("down 540 960", "up");
            Engine.Wait(0.6f);
        }
        Aim aim = Find("Input").GetComponent<Aim>();
        Assert.Equal(4, aim.numReflections);
        // The next release sets the reflections back to 1.
        Run("down 540 960", "up");
        Assert.Equal(1, aim.numReflections);
    }

    [Fact]
    public void ThemeStageStandsBehindTheGridAndTheSpiderAtTheTopRight()
    {
        Start();
        Transform stage = Find("StageObj").transform;
        Assert.Equal("Stage", stage.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Same(grid.transform, stage.parent);
        // The stage sits at mainTopRight pushed 8 back, as a child of the grid; the spider sits
        // 1.2 left of and 1.2 below that point and 5 back.
        Assert.Equal(grid.GetPoint("mainTopRight") + new Vector3(0, 0, 8), stage.position);
        Assert.Equal(grid.GetPoint("mainTopRight") - new Vector3(1.2f, 1.2f, -5), Find("Spider").transform.position);
    }

    [Fact]
    public void SpiderIsPunchedWhenTappedAndDropsOnDoIt()
    {
        Start();
        Transform spider = Find("Spider").transform;
        // The spider's world position is turned into pixels so the tap lands on it.
        Vector3 pos = spider.position, screen = Camera.main.WorldToScreenPoint(pos);
        Run("down " + (int)screen.x + " " + (int)screen.y, "up");
        // A tap knocks the spider aside with one sound, and after 0.6 s it is back; with doIt set,
        // 2.1 s later it has dropped to y -1.
        Assert.NotEqual(pos, spider.position);
        Assert.Single(spider.GetComponent<AudioSource>().played);
        Engine.Wait(0.6f);
        Assert.Equal(pos, spider.position);
        Run("set Spider.doIt true");
        Engine.Wait(2.1f);
        Assert.Equal(-1f, spider.position.y, 4);
    }

    [Fact]
    public void FloatingLauncherSpawnsColourCyclingBallsUpToFifty()
    {
        Start(floating: true);
        Run("down 540 960", "move 600 700", "move 600 700", "up");
        Engine.Frame();
        GameObject ball = Find("FloatingBall(Clone)");
        // The first floating ball leaves at speed 15, and its colour changes within 10 frames.
        Assert.Equal(15f, ball.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Color colour = ball.GetComponent<SpriteRenderer>().color;
        Engine.Frames(10);
        Assert.NotEqual(colour, ball.GetComponent<SpriteRenderer>().color);
        // With numLaunched set to 50, a release adds no ball, and Input still has a single child.
        Scene.Set(Find("Input").GetComponent<BallLauncher>(), "numLaunched", 50);
        Run("down 540 960", "move 600 700", "move 600 700", "up");
        Engine.Frame();
        Assert.Single(Find("Input").transform.Cast<Transform>());
    }

    static int SmartBlocks() { return Find("SmartBlockController").transform.childCount; }

    [Fact]
    public void SmartBlocksSwitchLayoutsMoveDownAndAddARow()
    {
        Start(blocks: true);
        // Start(blocks: true) lays 8 smart blocks; Switch Blocks makes 15 and moves the first one
        // down 1.125 - 0.125 * 1.125 = 0.984375.
        Assert.Equal(8, SmartBlocks());
        Transform first = Find("SmartBlockController").transform.GetChild(0);
        Vector3 start = first.position;
        Run("gui Switch Blocks");
        Engine.Wait(1f);
        Assert.Equal(15, SmartBlocks());
        Assert.Equal(start + new Vector3(0, -1.125f + 0.125f * 1.125f, 0), first.position);
        // SetupLevelBlocks adds 8 more, 23 in all, and leaves the first block 2.25 below its
        // start.
        Run("gui SetupLevelBlocks");
        Engine.Wait(1f);
        Assert.Equal(23, SmartBlocks());
        Assert.Equal(start + new Vector3(0, -2.25f, 0), first.position);
    }

    [Fact]
    public void EditorMenuItemsRun()
    {
        Start();
        // A save is made first so Show Saved Data has a level to log.
        gc.SaveLevel();
        Run("menu Show Saved Data");
        Assert.Contains("Level: 1", Debug.lines);
        Run("menu Next Level");
        Assert.Equal("2", Text("Score"));
        Engine.Wait(1f);
        ClearBlocks();
        gc.Level = 10;
        // At level 10 with no blocks, CheckForHype shows the praise; Calculate Blanks then adds a
        // pair of portals.
        Run("menu CheckForHype");
        Engine.Wait(0.2f);
        Assert.True(Find("Hype").activeSelf);
        Run("menu Calculate Blanks");
        Assert.Equal(2, Children("Portal").Count);
        // In the smart block setup, the menu's SetupLevelBlocks takes the 8 starting blocks to 15.
        Start(blocks: true);
        Run("menu SetupLevelBlocks");
        Engine.Wait(1f);
        Assert.Equal(15, SmartBlocks());
    }
}
