/*
 * Runs one play session: it starts ads, restores a saved game or begins a new one, and moves
 * through levels as launched balls land and return. FixedUpdate watches the launch, landed and
 * home counters, which are exposed as public properties; once every launched ball has landed and
 * gone home, it merges any queued balls and calls NextLevel. NextLevel resets per-level state,
 * asks BlockController for new blocks and updates scores, which feed SaveLoad and Play Games
 * achievements. A multiplier timer, driven from Update, raises currBlockHealth for a set time.
 * Saves carry a version number, and older saves are replaced by a new game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.SavedGame;

using GoogleMobileAds.Api;
using Firebase.Analytics;

/// <summary>
/// One block in a saved game: its type, its position and its remaining health.
/// </summary>
[Serializable]
public class BlockData
{
	public int blockType;
	public float positionX;
	public float positionY;
	public int health;

	public BlockData(int _blockType, float _positionX, float _positionY, int _health)
	{
		blockType = _blockType;
		positionX = _positionX;
		positionY = _positionY;
		health = _health;
	}
}

/// <summary>
/// Snapshot written by SaveLevel and read back by Load; its version is compared with
/// GameController.version to decide whether the save can be used.
/// </summary>
[Serializable]
public class GameData
{
	public string gameType;
	public int level;
	public int blockScore;
	public int numBalls;
	public float ballPosX;
	public int version;
	public int numRewardsWatched;
	public List<BlockData> blockData;
	public string activeBall = "Ball00";
}

/// <summary>
/// Best level reached and best block score; SetScore updates it and writes it through SaveLoad.
/// </summary>
[Serializable]
public class HighScore
{
	public int highScore;
	public int blockScore;
}

[Serializable]
public class Currency
{
	public int coins;
}

[Serializable]
public class Purchases
{
	public List<Product> products;
}

/// <summary>
/// Other code reaches this class as GameController.Instance, for example ApplyProduct below.
/// </summary>
public class GameController : MonoSingleton<GameController>
{
	/// <summary>
	/// Saves with a lower version are thrown away in Load, and GameOver checks this number before
	/// each leaderboard report; at 10500 both reports run.
	/// </summary>
	private int version = 10500;
	[SerializeField]
	private int initalCoins = 0;

	[Header("Balls")]
	[SerializeField]
	private GameObject ballPrefab;
	[SerializeField]
	private Transform ballWrapper;
	[SerializeField]
	private int numStartBalls = 1;
    [SerializeField]
    private float ballSpeed;
	[SerializeField]
	private Color ballColour = new Color(0.0f,0.0f,0.0f, 1.0f);
    private Color transparent = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Name of the chosen shop product; it is stored in saves and matched against BallProduct names
	/// to draw outlines.
	/// </summary>
	private string activeBall = "Ball00";
	private Sprite ballSprite;

	[Header("UI")]
	[SerializeField]
	private Text scoreText;
	[SerializeField]
	private Text blockScoreText;
	[SerializeField]
	private Text highScoreText;
	[SerializeField]
	private Text highScoreBlockText;
	[SerializeField]
	private TextMeshPro numBallsText;
	[SerializeField]
	private GameObject gameOverPanel;
	[SerializeField]
	private GameObject pauseGamePanel;
	[SerializeField]
	private GameObject shopGamePanel;
	[SerializeField]
	private GameObject overlayCanvas;
	[SerializeField]
	private GameObject swipeTutorial;
	[SerializeField]
	private Button rewardButton;
	[SerializeField]
	private Text gameOverScoreText;
	[SerializeField]
	private Image scoreBestImage;
	[SerializeField]
	private Image blockBestImage;

	[Header("Timer")]
	[SerializeField]
	private GameObject[] timerBars;
	private Color scoreBestColour = new Color32(255, 195, 0, 255);
	/// <summary>
	/// Set by StartMultiplyer and used up by DoMultiplierTimer on the next Update, which then sets
	/// isTiming while the bars shrink.
	/// </summary>
	private bool startTimer = false;
    private bool isTiming = false;
    private float timerStartTime;
    private float timerEndTime;
    private float timerDuration;
	/// <summary>
	/// Filled in Awake so that each bar can be given back its full size when a timer ends or is
	/// cancelled.
	/// </summary>
	private List<Vector2> timerBarStartScales;

	/// <summary>
	/// Number of rewarded videos allowed per game; the watched count is reset in NewGame and
	/// restored from saves.
	/// </summary>
	[SerializeField]
	private int numRewardsAllowed = 1;
	[Header("Ads")]
	private int numRewardsWatched = 0;
	private int blockScore = 0;

	private int initialBlockHealth = 1;
	public int currBlockHealth = 1;
	private int level = 1;

    /// <summary>
    /// Turn counters: FixedUpdate ends a turn once numBallsLanded reaches numLaunchBalls and
    /// numBallsHome equals numBallsLanded.
    /// </summary>
    private bool ballLaunched = false;
	private Transform firstBallLanded;
	private int numLaunchBalls = 0;
	private int numBallsLaunched = 0;
	private int numBallsLanded = 0;
	private int numBallsHome = 0;
	private GameObject floor;
	private bool isGameOver = false;
	private HighScore highScore;
	private List<string> levelAchievements;

	private List<Ball> ballz = new List<Ball>();
	/// <summary>
	/// Balls queued through AddNewBall wait here until CheckForNewBallz moves them into ballz.
	/// </summary>
	private List<Ball> newBallz = new List<Ball>();

	public bool enableAim = true;

	/// <summary>
	/// Time scale saved by Pause and ToggleShopPanel so that it can be put back on resume or when
	/// the shop closes.
	/// </summary>
	private float currTimescale;

    private Animator scoreAnim;
	private Animator blockScoreAnim;

	public Sprite[] ballSprites;

	//-------------------- Admob -----------------------------
	private BannerView bannerView;
	private RewardBasedVideoAd rewardBasedVideo;
	private InterstitialAd interstitial;

	/// <summary>
	/// Timer bar scales are recorded before the bars are hidden, because DoMultiplierTimer and
	/// CancelMultiplierTimer restore bars from these scales.
	/// </summary>
	void Awake()
	{
		Application.targetFrameRate = 60;
		GetComponent<SpeedUpController>().ResetTimescale(true);
		gameOverPanel.SetActive(false);
		pauseGamePanel.SetActive(false);
		shopGamePanel.SetActive(false);
		scoreAnim = scoreText.GetComponent<Animator>();
		blockScoreAnim = blockScoreText.GetComponent<Animator>();
		timerBarStartScales = new List<Vector2>();
		foreach(GameObject bar in timerBars)
		{
			timerBarStartScales.Add(bar.transform.localScale);
			bar.SetActive(false);
		}
	}

	/// <summary>
	/// StartAds creates rewardBasedVideo, which every Update checks, and levelAchievements must
	/// exist before Load, because LoadHighScore iterates it.
	/// </summary>
	void Start ()
	{
		StartAds();
		LoadAchievements();
		Load();
	}

	void LoadAchievements()
	{
		// The list is made whether or not the player is signed in yet, as the places that use it
		// check sign-in themselves.
		levelAchievements = new List<string>();
		levelAchievements.Add("YOUR_ACHIEVEMENT_LEVEL_1_ID");
		levelAchievements.Add("YOUR_ACHIEVEMENT_LEVEL_2_ID");
		levelAchievements.Add("YOUR_ACHIEVEMENT_LEVEL_3_ID");
		levelAchievements.Add("YOUR_ACHIEVEMENT_LEVEL_4_ID");
		levelAchievements.Add("YOUR_ACHIEVEMENT_LEVEL_5_ID");
		levelAchievements.Add("YOUR_ACHIEVEMENT_LEVEL_20_ID");
	}

    void Update()
	{
	    // The Escape key closes one layer at a time: with the pause panel open it quits, with the
	    // shop open it closes the shop, and otherwise it pauses.
	    if (Input.GetKeyDown(KeyCode.Escape))
		    if(pauseGamePanel.activeSelf) Application.Quit();
		    else if(shopGamePanel.activeSelf) ToggleShopPanel(false);
		    else Pause();

		DoMultiplierTimer();

		// Polled every frame, so the reward button turns on as soon as a video finishes loading.
		CheckAdMobRewardAdReady();
    }



	void FixedUpdate()
	{
		// End-of-turn check. It needs SetFirstBallLanded to have run this turn. If queued clone
		// balls exist, they raise the landed and launch counts and are sent home, so isGoingHome
		// turns false until NumBallsHome catches up. For example, with 3 launched, 3 home and 1
		// clone, the counts become 4 landed against 3 home. NextLevel then runs on a later step,
		// once the queue is empty.
		if(ballLaunched && numBallsLanded == numLaunchBalls)
		{
			bool isGoingHome = numBallsHome == NumBallsLanded;
			GetComponent<SpeedUpController>().ResetTimescale(true);
	    	if(isGoingHome)
	    	{
	    		SetLevelStartPoint(firstBallLanded.transform.position);
	    		if(newBallz.Count == 0 || !CheckForNewBallz(true))
	    		{
	    			ballLaunched = false;
		    		NextLevel();
		    	}
	    	}
    	}
	}

	/// <summary>
	/// The next turn starts where the first ball landed. The count label goes to the right of the
	/// ball when it lies in the left 35% of the grid; for example, with GameWidth 10 and x = 3,
	/// which is under 3.5, the label sits at +1.25 and is aligned bottom-left.
	/// </summary>
	void SetLevelStartPoint(Vector3 pos)
	{
		LevelStartPoint = pos;
		if(pos.x < GameGrid.Instance.GameWidth * 0.35f)
		{
			numBallsText.transform.localPosition = new Vector3(1.25f,0.2f,0.0f);
			numBallsText.alignment = TextAlignmentOptions.BottomLeft;
		}
		else
		{
			numBallsText.transform.localPosition = new Vector3(-1.25f,0.2f,0.0f);
			numBallsText.alignment = TextAlignmentOptions.BottomRight;
		}
	}

	/// <summary>
	/// Returns true whenever the queue held any ball. Only clones are counted and sent home when
	/// sendHome is set. The list is replaced after the loop rather than changed while it is being
	/// iterated.
	/// </summary>
	bool CheckForNewBallz(bool sendHome = false)
	{
		bool chk = false;
		if(newBallz.Count > 0)
		{
			foreach(Ball ball in newBallz)
			{
				chk = true;
				AddBall(ball);
				if(sendHome && ball.IsClone)
				{
					numBallsLanded++;
					numLaunchBalls++;
					ball.GoHome();
				}
			}
			newBallz = new List<Ball>();
		}
		return chk;
	}

    public void Pause()
    {
		enableAim = false;
        currTimescale = Time.timeScale;
        Time.timeScale = 0.0f;
        overlayCanvas.SetActive(false);
        pauseGamePanel.SetActive(true);
    }

    public void Resume()
    {
		enableAim = true;
        overlayCanvas.SetActive(true);
        pauseGamePanel.SetActive(false);
        Time.timeScale = currTimescale;
    }

	public Transform FirstBallLanded { get { return firstBallLanded; } }
	/// <summary>
	/// Setting this also refreshes the remaining-ball label; for example, 10 balls with 4 launched
	/// shows "x6", and 0 remaining hides it.
	/// </summary>
	public int NumBallsLaunched
	{
		get { return numBallsLaunched; }
		set
		{
			numBallsLaunched = value; 
			UpdateNumBallsText(ballz.Count - value);
		}
	}
	public int NumBallsLanded
	{
		get { return numBallsLanded; }
		set { numBallsLanded = value; }
	}
	public bool BallLaunched { get { return ballLaunched; } set { ballLaunched = value; } }
    public List<Ball> Ballz { get { return ballz; } }
    public Color BallColour { get { return ballColour; } set { ballColour = value; } }
	public float BallSpeed { get { return ballSpeed; } set { ballSpeed = value; } }
	public float StopPosY { get; set; }
	public Vector3 LevelStartPoint { get; private set; }
	public bool IsGameOver { get { return isGameOver; } set { isGameOver = value; } }
	public int Level { get { return level; } set { level = value; } }
	/// <summary>
	/// The setter adds to the block score instead of assigning it, so BlockScore = 5 adds 5. It
	/// only shows a new best on screen; SetScore is what stores it.
	/// </summary>
	public int BlockScore
	{
		set 
		{
			blockScore += value; 
			if(blockScoreText.isActiveAndEnabled)
			{
				blockScoreText.text = blockScore.ToString();
				if(blockScoreAnim != null)
				{
					blockScoreAnim.SetBool("pulse", true);
				}
				if(blockScore > highScore.blockScore)
				{
					highScoreBlockText.text = blockScore.ToString();
					blockBestImage.color = scoreBestColour;
				}
				else
				{
					blockBestImage.color = Color.white;
				}
			}
		}
	}
	public int NumLaunchBalls { get { return numLaunchBalls; } set { numLaunchBalls = value; } }
	public int NumBallsHome { get { return numBallsHome; } set { numBallsHome = value; } }
	public GameObject BallPrefab { get { return ballPrefab; } set { ballPrefab = value; } }
	public Sprite BallSprite { get { return ballSprite; } set { ballSprite = value; } }
	public int InitalCoins { get { return initalCoins; } set { initalCoins = value; } }


	//--------------------------------------------------
	// Ads
	//--------------------------------------------------
	private void StartAds()
	{
		// The banner, the interstitial and the rewarded video are all requested at startup;
		// rewardBasedVideo has to be set by RequestRewardedVideo before the handlers below are
		// attached.
		string appId = "YOUR_ADMOB_APP_ID";

		MobileAds.Initialize(appId);
		RequestBanner();

		RequestInterstitial();
		RequestRewardedVideo();
		// The video object is shared, so its handlers are added once here, not with each request.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardButton.onClick.AddListener(ShowRewardVideo);
	}

	/// <summary>
	/// When an interstitial is ready, the new game starts from HandleOnAdClosed after the ad;
	/// otherwise it starts at once.
	/// </summary>
	public void NewGameFromGameOver()
	{
		if(interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			ShowNewGameSelect();
		}
	}

	private void RequestBanner()
	{
		string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID_1").AddTestDevice("YOUR_TEST_DEVICE_ID_2").Build();
		bannerView.LoadAd(request);
	}

	private void CheckAdMobRewardAdReady()
	{
		// The button is enabled only while a video is loaded and fewer videos than allowed have
		// been watched; with 1 allowed and 1 watched, it stays off.
		rewardButton.interactable = (rewardBasedVideo.IsLoaded() && numRewardsWatched < numRewardsAllowed);
	}

	private void ShowRewardVideo()
	{
		// The count goes up before the load check, so a click counts even if no video is shown.
		numRewardsWatched++;
		if(rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
	}

	private void RequestRewardedVideo()
	{
		string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID_1").AddTestDevice("YOUR_TEST_DEVICE_ID_2").Build();
		rewardBasedVideo.LoadAd(request, adUnitId);
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Another rewarded video is requested after each close, so one is ready next time.
        RequestRewardedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The game continues once the reward has been granted.
        OnReward();
    }

	private void RequestInterstitial()
	{
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

		// Clean up interstitial before using it
        if (interstitial != null) {
            interstitial.Destroy();
        }

		// Each request builds a new ad object, so the handlers are attached to that new object; a
		// failed load calls this method again straight away.
		interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID_1").AddTestDevice("YOUR_TEST_DEVICE_ID_2").Build();
		interstitial.LoadAd(request);
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitial.OnAdClosed += HandleOnAdClosed;
	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
        RequestInterstitial();
	}

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
        // Handle the ad closed event.
        RequestInterstitial();
		// The interstitial sits between game over and the next game, so closing it starts that
		// game.
		ShowNewGameSelect();
    }


	//--------------------------------------------------
	// Save/Load Game
	//--------------------------------------------------
	public void ShowNewGameSelect()
	{
		// Starts a game at once, then hides the game-over and pause panels and shows the overlay.
		StartNewGame();
		gameOverPanel.SetActive(false);
		pauseGamePanel.SetActive(false);
		overlayCanvas.SetActive(true);
	}

	public void StartNewGame()
	{
		// The high score has to be loaded first, because NewGame ends in SetScore, which compares
		// against it.
		LoadHighScore();
		NewGame();
		pauseGamePanel.SetActive(false);
		enableAim = true;
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelStart);
	}

	void LoadHighScore()
	{
		// SaveLoad.LoadHighScore fills the static SaveLoad.highScore that is read on the next
		// line.
		SaveLoad.LoadHighScore();
		highScore = SaveLoad.highScore;

		if(PlayGamesPlatform.Instance.localUser.authenticated)
		{
			foreach(string achievementId in levelAchievements)
			{
				Achievement ach = PlayGamesPlatform.Instance.GetAchievement(achievementId);
				// Each level achievement is moved up by the gap between its steps and the best
				// level; for example, 3 steps with a best of 7 adds 4.
				if(ach.CurrentSteps < highScore.highScore)
				{
					PlayGamesPlatform.Instance.IncrementAchievement(ach.Id, highScore.highScore - ach.CurrentSteps, (bool success) =>
					{
						Debug.Log("(Google Play Services) " + ach.Name + " Increment: " + success);
					});
				}
			}
		}
	}

	/// <summary>
	/// Every child under ballWrapper is destroyed and both ball lists are replaced, so nothing left
	/// over from the last game is counted again.
	/// </summary>
	void ResetBlocksAndBalls()
	{
		BlockController.Instance.ResetBlocks();
		foreach(Transform child in ballWrapper)
		{
			Destroy(child.gameObject);
		}
		ballz = new List<Ball>();
		newBallz = new List<Ball>();
	}

    public void NewGame()
    {
		// The level starts at 0 and SetScore(++level) raises it after setup, so the first level
		// shown is 1.
		level = 0;
		blockScore = 0;
		blockScoreText.text = "0";
		numRewardsWatched = 0;
        ResetBlocksAndBalls();
		isGameOver = false;
		CancelMultiplierTimer();

		// StopPosY comes from SetFloor; until that runs, it keeps its default of 0.
		SetLevelStartPoint(new Vector3(0.0f, StopPosY, 0.0f));
		for(int i = 0; i < numStartBalls; i++)
		{
			GameObject ballObj = Instantiate(ballPrefab, LevelStartPoint, Quaternion.identity, ballWrapper);
			Ball ball = ballObj.GetComponent<Ball>();
			ball.Init(false, Vector3.zero);
		}
		// Moves whatever was queued while the balls were being created into ballz, before the
		// count is shown.
		CheckForNewBallz();

		UpdateNumBallsText(ballz.Count);

		ResetLevel();
		BlockController.Instance.SetupBlocks();
		SetScore(++level);

		swipeTutorial.SetActive(true);

		GetComponent<SpeedUpController>().NewGameReset();
    }

	/// <summary>
	/// Per-turn reset. All balls sit on the start point, so only the first is drawn in ballColour
	/// and the rest are made transparent. Gravity is turned off, and the sprite falls back to
	/// ballSprites[0] when no shop sprite has been chosen.
	/// </summary>
	private void ResetLevel()
	{
		firstBallLanded = null;
		ballLaunched = false;
		numBallsLaunched = 0;
		numBallsLanded = 0;
		numBallsHome = 0;

		gameOverPanel.SetActive(false);
		pauseGamePanel.SetActive(false);

		if(ballz != null)
		{
			int i = 0;
			foreach(Ball ball in ballz)
			{
				ball.Rb.gravityScale = 0.0f;
				if(i == 0)
				{
					ball.Spr.color = ballColour;
				}
				else
				{
					ball.Spr.color = transparent;
				}
				ball.Spr.sprite = (ballSprite == null) ? ballSprites[0] : ballSprite;
				ball.Teleporting = false;
				i++;
			}
		}
		GetComponent<SpeedUpController>().ResetTimescale(true);
	}

	/// <summary>
	/// Editor menu action that reads the save and logs its level, ball count and blocks.
	/// </summary>
	[ContextMenu("Show Saved Data")]
	public void ShowSaveData()
	{
		SaveLoad.Load();
		Debug.Log("Level: " + SaveLoad.savedGameData.level);
		Debug.Log("Balls: " + SaveLoad.savedGameData.numBalls);
		foreach(BlockData d in SaveLoad.savedGameData.blockData)
		{
			Debug.Log(	"Type: " + (BlockType)d.blockType +
						"\t Pos: " + d.positionX + ", " + d.positionY +
						"\t Health: " + d.health + "\n");
		}
	}

	/// <summary>
	/// StopPosY is the top edge of the floor collider plus the ball radius. For example, a centre
	/// at -4 with collider height 1 and scale y 0.5 gives a half-height of 0.25, and a radius of
	/// 0.1 then gives -3.65.
	/// </summary>
	public void SetFloor()
	{
		floor = GameObject.FindGameObjectWithTag("Floor");
		if(floor != null)
		{
			BoxCollider2D coll = floor.GetComponent<BoxCollider2D>();
			Vector3 centre = floor.transform.TransformPoint(0.0f, 0.0f, 0.0f);
			Vector2 halfScale = new Vector2(coll.size.x * floor.transform.localScale.x * 0.5f,
											coll.size.y * floor.transform.localScale.y * 0.5f);

			StopPosY = centre.y + halfScale.y + (ballPrefab.GetComponent<CircleCollider2D>().radius);
		}
		else
		{
			Debug.LogError("Floor not found: GameController.SetFloor()");
		}
	}


    //--------------------------------------------------
    // Text
    //--------------------------------------------------
	private void UpdateNumBallsText(int value)
	{
		if(value <= 0)
		{
			numBallsText.enabled = false;
		}
		else
		{
			numBallsText.enabled = true;
			numBallsText.text = "x" + value;
			// The label's parent is moved to the turn's start point, so the count follows the
			// balls.
			numBallsText.transform.parent.transform.position = LevelStartPoint;
		}
	}


    //--------------------------------------------------
    // Balls
    //--------------------------------------------------
	public void AddBall(Ball ball)
    {
		ballz.Add(ball);
    }

	public void AddNewBall(Ball ball)
	{
		newBallz.Add(ball);
	}


	//--------------------------------------------------
    // Levels
    //--------------------------------------------------
	[ContextMenu("Next Level")]
	public void NextLevel()
	{
		ResetLevel();
		UpdateNumBallsText(ballz.Count);
		BlockController.Instance.SetupBlocks();
		if(!isGameOver)
		{
			SetScore(++level);
		}
		else
		{
			SetScore(level);
		}
	}

	/// <summary>
	/// The text shows the level field, while the score argument is used only for the record check.
	/// Every caller passes level, or the raised level, so the two agree. A save and an achievement
	/// update happen only when either record is beaten.
	/// </summary>
	private void SetScore(int score)
	{
		scoreText.text = level.ToString();
		blockScoreText.text = blockScore.ToString();
		
		if(scoreAnim.enabled && scoreAnim.gameObject.activeSelf) scoreAnim.SetBool("pulse", true);
		gameOverScoreText.text = level.ToString();

		bool saveHighScore = false;
		if(score > highScore.highScore)
		{
			highScore.highScore = score;
			scoreBestImage.color = scoreBestColour;
			saveHighScore = true;
		}
		else
		{
			scoreBestImage.color = Color.white;
		}

		if(blockScore > highScore.blockScore)
		{
			highScore.blockScore = blockScore;
			saveHighScore = true;
		}

		if(saveHighScore)
		{
			SaveLoad.SaveHighScore(highScore);
			UpdateAchievements();
		}
		highScoreText.text = highScore.highScore.ToString();
		highScoreBlockText.text = highScore.blockScore.ToString();
	}

	public void UpdateAchievements()
	{
		if(PlayGamesPlatform.Instance.localUser.authenticated)
		{
			foreach(string achievementId in levelAchievements)
			{
				Achievement ach = PlayGamesPlatform.Instance.GetAchievement(achievementId);
				if(ach.CurrentSteps < highScore.highScore)
				{
					PlayGamesPlatform.Instance.IncrementAchievement(ach.Id, highScore.highScore - ach.CurrentSteps, (bool success) =>
					{
						Debug.Log("(Google Play Services) " + ach.Name + " Increment: " + success);
					});
				}
			}
			
			// Block thresholds use a strict greater-than, so exactly 25000 unlocks the 5000 and
			// 10000 achievements but not the 25000 one; 100.0f marks each one complete.
			if(blockScore > 5000)
			{
				PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_BLOCK_5000_ID", 100.0f, (bool success) =>
				{ });
			}
			if(blockScore > 10000)
			{
				PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_BLOCK_10000_ID", 100.0f, (bool success) =>
				{ });
			}
			if(blockScore > 25000)
			{
				PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_BLOCK_25000_ID", 100.0f, (bool success) =>
				{ });
			}
			if(blockScore > 50000)
			{
				PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_BLOCK_50000_ID", 100.0f, (bool success) =>
				{ });
			}
			if(blockScore > 100000)
			{
				PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_BLOCK_100000_ID", 100.0f, (bool success) =>
				{ });
			}
		}
	}

	public void GameOver()
	{
		FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelEnd);
		gameOverPanel.SetActive(true);
		isGameOver = true;
		// Deleting the save means the next Load finds no data and starts a new game.
		SaveLoad.DeleteSave();

		if(version >= 10204 && PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ReportScore(level, "YOUR_LEADERBOARD_LEVEL_HIGH_SCORES_ID", (bool success) =>
			{
				Debug.Log("(Google Play Services) Leaderboard update success: " + success);
			});
		}
		if(version >= 10400 && PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ReportScore(blockScore, "YOUR_LEADERBOARD_BLOCKS_DESTROYED_ID", (bool success) =>
			{
				Debug.Log("(Google Play Services) Block Leaderboard update success: " + success);
			});
		}
	}

	/// <summary>
	/// After a reward, blocks are cleared and isGameOver is set to false, so the next NextLevel
	/// moves the level up again.
	/// </summary>
	public void OnReward()
	{
		BlockController.Instance.RemoveBlocksOnReward();
		gameOverPanel.SetActive(false);
		isGameOver = false;
	}

	//--------------------------------------------------
    // Misc
    //--------------------------------------------------
	public void SetFirstBallLanded(GameObject ball)
	{
		firstBallLanded = ball.transform;
	}

	/// <summary>
	/// Weighted random pick. For example, with weights {1, 3} the total is 4; a roll of 0.5 gives
	/// 2, which is not under 1, so it drops to 1, which is under 3, giving index 1. The last index
	/// catches float rounding, and an empty array returns -1.
	/// </summary>
	private int GetChoice(float[] probs)
	{
		float total = 0f;

		foreach (float elem in probs)
		{
			total += elem;
		}

		float randomPoint = UnityEngine.Random.value * total;

		for (int i= 0; i < probs.Length; i++)
		{
			if (randomPoint < probs[i])
			{
				return i;
			}
			else
			{
				randomPoint -= probs[i];
			}
		}
		return probs.Length - 1;
	}

	public void SetBallColour(Color colour)
	{
		foreach(Ball ball in Ballz)
		{
			ball.SetColour(colour);
		}
		ballColour = colour;
	}
	public void SetBallSprite(Sprite ballSpr)
	{
		foreach(Ball ball in Ballz)
		{
			ball.SetSprite(ballSpr);
		}
		ballSprite = ballSpr;
	}
	public void SetActiveBall(string ballName)
	{
		activeBall = ballName;
	}

	/// <summary>
	/// While the shop is open, aiming is off and time is frozen; closing the shop restores the
	/// saved time scale.
	/// </summary>
	public void ToggleShopPanel(bool active)
	{
		shopGamePanel.SetActive(active);
		if(active)
		{
			enableAim = false;
			currTimescale = Time.timeScale;
			Time.timeScale = 0.0f;
			RefreshProductOutlines();
		}
		else
		{
			enableAim = true;
			Time.timeScale = currTimescale;
		}
	}

	/// <summary>
	/// Outlines only the product whose name matches activeBall and clears the outline on every
	/// other product.
	/// </summary>
	public void RefreshProductOutlines()
	{
		foreach(GameObject prodObj in GameObject.FindGameObjectsWithTag("Product"))
		{
			BallProduct prod = prodObj.GetComponent<BallProduct>();
			if(activeBall == prod.ProductName)
			{
				prod.ToggleOutline(true);
			}
			else
			{
				prod.ToggleOutline(false);
			}
		}
	}



	//--------------------------------------------------
    // Timer
    //--------------------------------------------------
	void DoMultiplierTimer()
	{
		// A requested timer starts on the Update after StartMultiplyer, which stores the start and
		// end times and shows the bars.
		if(startTimer && !isTiming)
		{
			startTimer = false;
			isTiming = true;
			timerStartTime = Time.time;
			timerEndTime = timerStartTime + timerDuration;
			foreach(GameObject bar in timerBars)
			{
				bar.SetActive(true);
			}
		}

		if(isTiming && (timerStartTime + timerDuration) > Time.time)
		{
			// Share of time left; for example, with a duration of 10 and 4 seconds gone it is 0.6,
			// and only the first two bars shrink.
			float fraction = Mathf.Clamp(1.0f - ((Time.time - timerStartTime) / (timerEndTime-timerStartTime)), 0.0f, 1.0f);
			for(int i = 0; i < timerBars.Length; i++)
			{
				if(i <= 1)
					timerBars[i].transform.localScale = new Vector2(timerBarStartScales[i].x * fraction, timerBarStartScales[i].y);
			}
		}
		else if(isTiming)
		{
			isTiming = false;
			for(int i = 0; i < timerBars.Length; i++)
			{
				timerBars[i].SetActive(false);
				timerBars[i].transform.localScale = timerBarStartScales[i];
			}
			currBlockHealth = initialBlockHealth;
		}
	}

	private void CancelMultiplierTimer()
	{
		startTimer = isTiming = false;
		for(int i = 0; i < timerBars.Length; i++)
		{
			timerBars[i].SetActive(false);
			timerBars[i].transform.localScale = timerBarStartScales[i];
		}
		currBlockHealth = initialBlockHealth;
	}

	/// <summary>
	/// With a base of 1 and a value of 2, currBlockHealth becomes 2. Clearing isTiming makes a
	/// running timer start over with the new duration.
	/// </summary>
	public void StartMultiplyer(int multiplyerValue, float multiplyerDuration)
	{
        timerDuration = multiplyerDuration;
		currBlockHealth = initialBlockHealth * multiplyerValue;
		startTimer = true;
		isTiming = false;
	}



	//--------------------------------------------------
	// Save/Load
	//--------------------------------------------------
	public void SaveLevel()
	{
		// Only x is stored for the start point; Load rebuilds y from StopPosY.
		GameData data = new GameData ();
		data.gameType = "hex";
		data.level = level;
		data.blockScore = blockScore;
		data.numBalls = ballz.Count;
		data.ballPosX = LevelStartPoint.x;
		data.version = version;
		data.numRewardsWatched = numRewardsWatched;
		data.activeBall = activeBall;

		data.blockData = BlockController.Instance.GetBlockData();

		SaveLoad.Save (data);
	}

	/// <summary>
	/// Saves from an older version start a new game. Otherwise the high score, the level, the
	/// balls, the blocks and the chosen product are all rebuilt from the data. Coins are loaded on
	/// every path.
	/// </summary>
	public void Load()
	{
		SaveLoad.Load ();
		if(SaveLoad.savedGameData != null)
		{
			GameData data = SaveLoad.savedGameData;

			if(data.version < version)
			{
				ShowNewGameSelect();
			}
			else
			{
				LoadHighScore();

				ResetBlocksAndBalls();
				numRewardsWatched = data.numRewardsWatched;
				level = data.level;
				blockScore = data.blockScore;
				blockScoreText.text = "0";
				SetScore(level);
				SetLevelStartPoint(new Vector2(data.ballPosX, StopPosY));
				Vector2 newPos = LevelStartPoint;

				for(int i = 0; i < data.numBalls; i++)
				{
					GameObject ballObj = Instantiate(ballPrefab, newPos, Quaternion.identity, ballWrapper);
					// As in ResetLevel, only the first ball is visible, because all of them share
					// one point.
					ballObj.GetComponent<SpriteRenderer>().color = ((i == 0) ? ballColour : transparent);
					Ball ball = ballObj.GetComponent<Ball>();
					ball.Init(false, Vector3.zero);
				}
				CheckForNewBallz();
				UpdateNumBallsText(data.numBalls);

				BlockController.Instance.SetupFromGameData(data);

				Debug.Log("activeBall:" + data.activeBall);
				// The saved product is found by name among the shop products and applied again.
				foreach(Product p in Shop.Instance.Products)
				{
					if(data.activeBall == p.name)
					{
						ApplyProduct(p);
					}
				}
			}
		}
		else
		{
			ShowNewGameSelect();
		}

		//Load Coins
		SaveLoad.LoadCoins();
		PiggyBank.Instance.BankCurrency = SaveLoad.currency;
	}

	/// <summary>
	/// A colour product sets the tint and the default sprite, while a sprite product sets a white
	/// tint and a sprite by index. When the index text does not parse, int.TryParse leaves 0.
	/// </summary>
	public void ApplyProduct(Product p)
	{
		activeBall = p.name;
		if(p.type == "BALL_COLOUR")
		{
			ColorUtility.TryParseHtmlString(p.attributes["colour"], out ballColour);
			SetBallColour(ballColour);
			SetBallSprite(GameController.Instance.ballSprites[0]);
		}
		else if(p.type == "BALL_SPR")
		{
			SetBallColour(Color.white);
			int index;
			int.TryParse(p.attributes["index"], out index);
			SetBallSprite(GameController.Instance.ballSprites[index]);
		}
	}
}
