/*
 * Spawns, scrolls and saves the grid of blocks and pickups. Every spawned object is a child of
 * this transform, so moving it moves the whole grid one row down at a time. SetupBlocks checks the
 * last safe row for a block, tweens the grid down, then SetBlocks adds a new top row.
 * CalculateBlanks then finds free cells for a coin or a portal pair, and SetDangerBlocks marks
 * blocks on the last safe row. Cell positions come from GameGrid's BlockPositionsDict, with Alt
 * lists used on even levels. GetBlockData and SetupFromGameData save and restore the grid, and
 * ShowHype shows praise text once no blocks remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BlockController : MonoSingleton<BlockController>
{
    [Header("Blocks")]
    [SerializeField] GameObject blockParticles;
    [SerializeField] GameObject blockPrefabHex;
    [SerializeField] GameObject blankPrefab;
    [SerializeField] Transform blankWrapper;
    [SerializeField] GameObject coin;

    [Header("Specials")]
    [SerializeField] GameObject[] specialPrefabs;
    /// <summary>
    /// Weights for GetChoice, one per PlaceBlock index. Index 0 places nothing, so with these
    /// defaults about 69% of rows get no pickup. The weights need not sum to 1, since GetChoice
    /// scales by their total.
    /// </summary>
    [SerializeField, Range(0f, 1f)] float[] specialProbability = new float[]
    {
         0.69f, // Blank
         0.10f, // Clone
         0.05f, // Double
         0.10f, // Big
         0.05f, // Multi
         0.01f  // Multi
    };
    /// <summary>
    /// Durations given to the x2 and x4 multiplier pickups, PlaceBlock cases 4 and 5 in that order.
    /// </summary>
    [SerializeField] float[] multiplierDurations = new float[] { 20f, 15f };

    [Header("Hype")]
    [SerializeField] GameObject hypeWrapper;
    [SerializeField] GameObject[] hypes;
    string[] l1Hypes = new string[] { "Nice!", "Good Work!", "Boom!" };
    string[] l2Hypes = new string[] { "Awesome!!", "Impressive!!", "Yeah Boi!!", "Oush!!" };
    string[] l3Hypes = new string[] { "Epic!!!", "Unbelievable!!!", "Astonishing!!!", "Formidable!!!" };
    /// <summary>
    /// Level thresholds for the three hype tiers: levels 10 to 49 use the first hype object with
    /// l1Hypes, 50 to 99 the second with l2Hypes, and 100 and up the third with l3Hypes. Below
    /// level 10 nothing is shown.
    /// </summary>
    int[] hypeLevels = new int[] { 10, 50, 100 };

    [Header("Portals")]
    [SerializeField] GameObject portalPrefab;
    /// <summary>
    /// Pair created by ShowPortals and destroyed by SetBlocksIfNotGameOver at the end of each
    /// scroll; showingPortals tells SetupBlocks whether to fade them out first.
    /// </summary>
    GameObject portalIn;
    GameObject portalOut;
    bool showingPortals;

    /// <summary>
    /// Duration in seconds of the one-row scroll tween, not a speed.
    /// </summary>
    float levelTransitionSpeed = 0.5f;
    /// <summary>
    /// Portals appear on levels that are positive multiples of this value, e.g. 10, 20, 30 with the
    /// default; other levels from 1 on may get a coin instead.
    /// </summary>
    [SerializeField] int portalLevelMod = 10;
    float blockWidth;
    /// <summary>
    /// Spawned objects are scaled by blockWidth * blockScale, so with a width of 1.2 a prefab of
    /// scale 1 ends up at 1.08, leaving a gap between neighbouring cells.
    /// </summary>
    float blockScale = 0.9f;
    float posEpsilon = 0.0001f; // error tolerance for calculating blanks

    /// <summary>
    /// Cell position lists keyed by row name (startRow, highRows, lowRows, lastSafeRow), each with
    /// an Alt variant. This is null until Start runs, so no spawning or blank check can run before
    /// then.
    /// </summary>
    Dictionary<string, List<Vector3>> blockPositionsDict;
    /// <summary>
    /// True when the previous AddCoin call placed a coin, which rules out a coin on the next call.
    /// </summary>
    bool coinAdded;

    void Awake()
    {
        DOTween.Init();

        blockWidth = GameGrid.Instance.BlockWidth;

        // Hype UI starts hidden; ShowHype turns the wrapper and one tier back on.
        HideHype();
    }

    void Start()
    {
        blockPositionsDict = GameGrid.Instance.BlockPositionsDict;
    }

    [ContextMenu("CheckForHype")]
    public void CheckForHype()
    {
        StartCoroutine(ShowHype());
    }

    public IEnumerator ShowHype()
    {
        // Unity defers Destroy to the end of the frame, so the short wait lets blocks destroyed
        // this frame leave the hierarchy before the children are counted.
        yield return new WaitForSeconds(0.1f);

        bool foundBlocks = false;

        // ignore if any blocks were hit this round
        foreach (Transform child in transform)
        {
            if (child.CompareTag("Block") && !child.gameObject.IsDestroyed())
            {
                foundBlocks = true;
            }
        }

        // Only a board with no live Block-tagged children gets here; pickups, coins and portals do
        // not count as blocks.
        if(!foundBlocks)
        {
            hypeWrapper.SetActive(true);

            // figure out hype level
            GameObject hype = null;
            // The empty array makes the Length check below skip the animation when the level is
            // under the first threshold.
            string[] hypeArr = new string[] { };

            if (GameController.Instance.Level >= hypeLevels[0] && GameController.Instance.Level < hypeLevels[1])
            {
                hype = hypes[0];
                hypeArr = l1Hypes;
            }
            else if (GameController.Instance.Level >= hypeLevels[1] && GameController.Instance.Level < hypeLevels[2])
            {
                hype = hypes[1];
                hypeArr = l2Hypes;
            }
            else if (GameController.Instance.Level >= hypeLevels[2])
            {
                hype = hypes[2];
                hypeArr = l3Hypes;
            }

            // hype animation
            if (hype != null && hypeArr.Length > 0)
            {
                // Integer Random.Range excludes its upper bound, so any of the tier's texts can be
                // picked and the index never runs past the end.
                hype.GetComponent<Text>().text = hypeArr[UnityEngine.Random.Range(0, hypeArr.Length)];
                Animator hypeAnimtaor = hype.GetComponent<Animator>();

                hype.SetActive(true);
                // The wrapper and text stay on after the trigger; only HideHype turns them off
                // again.
                hypeAnimtaor.SetTrigger("show");
            }
        }
    }

    public void HideHype()
    {
        hypeWrapper.SetActive(false);

        foreach (GameObject h in hypes)
        {
            h.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns new rows of blocks.
    /// </summary>
    public void SetupBlocks()
    {
        // first round - no transition needed
        if (GameController.Instance.Level == 0)
        {
            // Level 0 spawns at once: there is no earlier row to check or scroll.
            SetBlocks();
        }
        else
        {
            // grab the positions of last safe row
            List<Vector3> safeRow = blockPositionsDict["lastSafeRow" + (GameController.Instance.Level % 2 == 0 ? "Alt" : string.Empty)];

            // check if game over (safe row is occupied)
            bool isGameOver = false;

            // Even levels read the Alt safe row. Any Block-tagged child sitting exactly on a safe
            // cell before the scroll ends the game, and no scroll is started.
            foreach (Vector3 safeBlockPos in safeRow)
            {
                foreach (Transform child in transform)
                {
                    // Exact comparison here, unlike the epsilon checks elsewhere; only a block on
                    // the safe row ends the game, pickups scroll on to the dead zone.
                    if (child.position == safeBlockPos && child.CompareTag("Block"))
                    {
                        isGameOver = true;
                        // This break leaves only the inner loop; the outer loop keeps checking the
                        // other safe cells, which cannot change the result.
                        break;
                    }
                }
            }

            if (isGameOver)
            {
                // No scroll and no new row are started once the game is over.
                GameController.Instance.GameOver();
            }
            else
            {
                // animate transition
                Sequence animSequence = DOTween.Sequence();

                // The first portal fade is appended and every other fade is joined to it, so all
                // of them run together before the scroll.
                if (showingPortals && portalIn != null && portalOut != null)
                {
                    animSequence.Append(portalIn.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f));

                    foreach (Transform child in portalIn.transform)
                    {
                        if (child.GetComponent<SpriteRenderer>() != null)
                        {
                            if (child.GetComponent<ColourShiftOverTime>() != null)
                            {
                                // ColourShiftOverTime rewrites the whole sprite colour on every
                                // Update, which would undo the fade's alpha, so it is switched off
                                // first.
                                child.GetComponent<ColourShiftOverTime>().enabled = false;
                            }
                            animSequence.Join(child.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f));

                            foreach (Transform grandChild in child.transform)
                            {
                                if (grandChild.GetComponent<SpriteRenderer>() != null)
                                {
                                    animSequence.Join(grandChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f));
                                }
                            }
                        }
                    }

                    animSequence.Join(portalOut.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f));

                    foreach (Transform child in portalOut.transform)
                    {
                        if (child.GetComponent<SpriteRenderer>() != null)
                        {
                            if (child.GetComponent<ColourShiftOverTime>() != null)
                            {
                                child.GetComponent<ColourShiftOverTime>().enabled = false;
                            }
                            // portalOut's children fade over 0.1 s while its own sprite and
                            // portalIn's take 0.5 s; all of these fades start together.
                            animSequence.Join(child.GetComponent<SpriteRenderer>().DOFade(0f, 0.1f));

                            foreach (Transform grandChild in child.transform)
                            {
                                if (grandChild.GetComponent<SpriteRenderer>() != null)
                                {
                                    animSequence.Join(grandChild.GetComponent<SpriteRenderer>().DOFade(0f, 0.1f));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Clears the flag when a portal object is missing, so no fade is attempted for
                    // a half-destroyed pair.
                    showingPortals = false;
                }

                // Append makes the one-row drop wait for any portal fades, or start at once when
                // there are none. The whole grid moves because every block is a child of this
                // transform. When the drop ends, SetBlocksIfNotGameOver runs.
                animSequence
                    .Append(transform.DOMoveY(transform.position.y - GameGrid.Instance.BlockDistanceY, levelTransitionSpeed).SetEase(Ease.OutQuint))
                    .OnComplete(SetBlocksIfNotGameOver)
                ;
            }
        }
    }

    void SetDangerBlocks()
    {
        // Blocks within posEpsilon of a cell in this level's last safe row get a warning glow. A
        // block still there at the next SetupBlocks ends the game.
        List<Vector3> safeRow = blockPositionsDict["lastSafeRow" + (GameController.Instance.Level % 2 == 0 ? "Alt" : string.Empty)];

        foreach (Vector3 safeBlockPos in safeRow)
        {
            foreach (Transform child in transform)
            {
                if (Vector3.Distance(child.position, safeBlockPos) < posEpsilon && child.gameObject.CompareTag("Block"))
                {
                    child.gameObject.GetComponent<Block>().ShowGlow();
                }
            }
        }
    }

    void SetBlocksIfNotGameOver()
    {
        // Portals are removed after every scroll, even when the game has ended.
        if (portalIn != null)
        {
            Destroy(portalIn);
        }
        if (portalOut != null)
        {
            Destroy(portalOut);
        }

        // The game can end while the tween runs, for example through DeadZone, so this is checked
        // again instead of relying on the check made before scrolling.
        if (!GameController.Instance.IsGameOver)
        {
            SetBlocks();
        }
    }

    /// <summary>
    /// Restores a saved grid. Each entry goes through PlaceBlock with its saved type as the index
    /// and placeBlock set, so type 0 rebuilds a block with its saved health and types 1 to 5
    /// rebuild pickups. Blanks, the coin or portals, and the danger glows are then worked out
    /// again, as after a normal spawn.
    /// </summary>
    public void SetupFromGameData(GameData gameData)
    {
        //for loop of block data
        foreach (BlockData bd in gameData.blockData)
        {
            PlaceBlock(bd.blockType, new Vector2(bd.positionX, bd.positionY), true, bd.health);
        }

        CalculateBlanks();
        SetDangerBlocks();
    }

    void SetBlocks()
    {
        // Level 0 uses the plain start row even though 0 is even; from level 2 on, even levels use
        // the Alt row.
        bool isAltLevel = GameController.Instance.Level != 0 && GameController.Instance.Level % 2 == 0;

        // This is a copy, so cells can be removed as they are taken without changing GameGrid's
        // list.
        List<Vector3> startPos = new List<Vector3>(blockPositionsDict["startRow" + (isAltLevel ? "Alt" : string.Empty)]);
        List<Vector3> availablePos = new List<Vector3>();

        // choose numBlocks
        int numBlocks = (GameController.Instance.Level < 10)
            ? UnityEngine.Random.Range(1, startPos.Count - 2)
            : (GameController.Instance.Level > 100)
            ? UnityEngine.Random.Range(3, startPos.Count + 1)
            : UnityEngine.Random.Range(1, startPos.Count + 1);

        // create list of random positions
        for (int i = 0; i < numBlocks; i++)
        {
            // Integer Random.Range excludes its upper bound, so with 7 start cells a level below
            // 10 gets 1 to 4 blocks, a level above 100 gets 3 to 7, and other levels 1 to 7. Each
            // pick removes its cell from startPos, so no cell is picked twice and startPos is left
            // holding the free cells.
            int rand = UnityEngine.Random.Range(0, startPos.Count);
            availablePos.Add(startPos[rand]);
            startPos.RemoveAt(rand);
        }

        // place blocks at the random positions
        foreach (Vector3 pos in availablePos)
        {
            // Health runs from 1 up to Level * 1.9, truncated. At level 5, Random.Range(1f, 9.5f)
            // gives 1 to 9, and levels 0 and 1 always give 1.
            int blockHealth = GameController.Instance.Level == 0 ? 1 : (int)UnityEngine.Random.Range(1f, GameController.Instance.Level * 1.9f);
            PlaceBlock(0, pos, true, blockHealth);
        }

        // place specials at random position if available (one position given to power ups)
        if (startPos.Count > 0)
        {
            // One of the leftover cells gets the weighted pickup; if blocks filled every cell, no
            // pickup spawns this level.
            Vector3 randomAvailablePos = startPos[UnityEngine.Random.Range(0, startPos.Count)];
            PlaceBlock(GetChoice(specialProbability), randomAvailablePos);
        }

        // calculate blanks
        CalculateBlanks();
        SetDangerBlocks();

        // save level
        if (GameController.Instance.Level > 1)
        {
            // Levels 0 and 1 are not saved.
            GameController.Instance.SaveLevel();
        }
    }

    [ContextMenu("Calculate Blanks")]
    void CalculateBlanks()
    {
        // Unlike SetBlocks, level 0 counts as even here and reads the Alt lists.
        bool isAltLevel = GameController.Instance.Level % 2 == 0;

        // set lists
        List<Vector3> startPos = blockPositionsDict["startRow" + (isAltLevel ? "Alt" : string.Empty)];
        List<Vector3> highPos = blockPositionsDict["highRows" + (isAltLevel ? "Alt" : string.Empty)];
        List<Vector3> lowPos = blockPositionsDict["lowRows" + (isAltLevel ? "Alt" : string.Empty)];

        List<Vector3> blanksStart = new List<Vector3>();
        List<Vector3> blanksHigh = new List<Vector3>();
        List<Vector3> blanksLow = new List<Vector3>();

        // destroy old blanks
        foreach (Transform child in blankWrapper)
        {
            // Only blankWrapper's children are cleared here; the checks below look at this
            // transform's children.
            Destroy(child.gameObject);
        }

        // check if the start blocks for each position are populated - if not add a blank prefab
        bool isBlockFound;
        // A cell is free when no child of this transform lies within posEpsilon of it, whatever
        // its tag. A coin sits 1 unit forward on z, so it does not fill its cell.
        foreach (Vector3 pos in startPos)
        {
            isBlockFound = false;
            foreach (Transform child in transform)
            {
                if (Vector3.Distance(child.position, pos) < posEpsilon)
                    isBlockFound = true;
            }
            if (!isBlockFound)
            {
                blanksStart.Add(pos);
            }
        }

        // check high
        foreach (Vector3 pos in highPos)
        {
            isBlockFound = false;
            foreach (Transform child in transform)
            {
                if (Vector3.Distance(child.position, pos) < posEpsilon)
                    isBlockFound = true;
            }
            if (!isBlockFound)
            {
                blanksHigh.Add(pos);
            }
        }

        // check low
        foreach (Vector3 pos in lowPos)
        {
            isBlockFound = false;
            foreach (Transform child in transform)
            {
                if (Vector3.Distance(child.position, pos) < posEpsilon)
                    isBlockFound = true;
            }
            if (!isBlockFound)
            {
                blanksLow.Add(pos);
            }
        }

        // hide portals
        showingPortals = false;

        // place portal or coin
        if (GameController.Instance.Level > 0 && GameController.Instance.Level % portalLevelMod == 0)
        {
            // On portal levels no coin is tried. ShowPortals sets showingPortals back to true only
            // when it finds a free cell in both the high and low rows.
            ShowPortals(blanksHigh, blanksLow);
        }
        else
        {
            if (GameController.Instance.Level > 0)
            {
                // Coins draw only from free cells in the start row, and level 0 gets neither a
                // coin nor portals.
                AddCoin(blanksStart);
            }
        }
    }

    void AddCoin(List<Vector3> startAvailable)
    {
        System.Random rnd = new System.Random();
        // The chance is one in three, and never on two calls in a row: a placed coin sets
        // coinAdded, which sends the next call to the else branch and clears it. E.g. a coin on
        // level 3 means none on level 4 and a new chance on level 5.
        if (rnd.Next(3) == 0 && !coinAdded && startAvailable.Count > 0)
        {
            // The cell is drawn from the same generator as the chance, as two made in the same
            // instant would share a seed.
            int rInt = rnd.Next(startAvailable.Count);
            // The -1 offset on z puts the coin in front of the grid, and parenting it to this
            // transform makes it scroll with the blocks.
            Instantiate(coin, startAvailable[rInt] + new Vector3(0f, 0f, -1f), Quaternion.identity, transform);

            coinAdded = true;
        }
        else
        {
            coinAdded = false;
        }
    }

    /// <summary>
    /// index picks what to spawn. Index 0 spawns a block only when placeBlock is true, so a
    /// GetChoice result of 0 leaves the cell empty, and any index outside 0 to 5 spawns nothing.
    /// pos is a world position.
    /// </summary>
    void PlaceBlock(int index, Vector2 pos, bool placeBlock = false, int blockHealth = 0)
    {
        GameObject go = null;

        switch (index)
        {
            case 0:
                // block
                if (placeBlock)
                {
                    go = Instantiate(blockPrefabHex);
                    go.GetComponent<RectTransform>().SetParent(transform);
                    // The parent is set before the position, and the position is in world space,
                    // so the block lands on pos however far the grid has scrolled.
                    go.GetComponent<RectTransform>().position = pos;
                    go.GetComponent<Block>().Health = blockHealth;
                }
                break;
            case 1:
                // clone
                go = Instantiate(specialPrefabs[1], pos, Quaternion.identity, transform);
                break;
            case 2:
                // double
                go = Instantiate(specialPrefabs[2], pos, Quaternion.identity, transform);
                break;
            case 3:
                // big
                go = Instantiate(specialPrefabs[3], pos, Quaternion.identity, transform);
                break;
            case 4:
                // multi
                go = Instantiate(specialPrefabs[4], pos, Quaternion.identity, transform);
                // These values replace the prefab's, and the MultiplierValue setter updates the
                // label to x2.
                Multiplier m1 = go.GetComponent<Multiplier>();
                m1.MultiplierValue = 2;
                m1.MultiplierDuration = multiplierDurations[0];
                break;
            case 5:
                // multi
                go = Instantiate(specialPrefabs[5], pos, Quaternion.identity, transform);
                Multiplier m2 = go.GetComponent<Multiplier>();
                m2.MultiplierValue = 4;
                m2.MultiplierDuration = multiplierDurations[1];
                break;
        }

        // set scale
        if (go != null)
        {
            go.transform.localScale = go.transform.localScale * (blockWidth * blockScale);
        }
    }

    /// <summary>
    /// Both lists need at least one free cell; otherwise no portals are made and showingPortals
    /// stays false.
    /// </summary>
    void ShowPortals(List<Vector3> blanksHigh, List<Vector3> blanksLow)
    {
        // portals
        if (blanksLow.Count > 0 && blanksHigh.Count > 0)
        {
            int portalSpawnLow = UnityEngine.Random.Range(0, blanksLow.Count);
            int portalSpawnHigh = UnityEngine.Random.Range(0, blanksHigh.Count);

            portalIn = Instantiate(portalPrefab, blanksLow[portalSpawnLow], Quaternion.identity, gameObject.transform);
            portalOut = Instantiate(portalPrefab, blanksHigh[portalSpawnHigh], Quaternion.identity, gameObject.transform);

            // set scale
            Vector3 portalScale = portalIn.transform.localScale * (blockWidth * blockScale);
            // Both portals take the scale computed from portalIn's prefab scale.
            portalOut.transform.localScale = portalScale;
            portalIn.transform.localScale = portalScale;

            // flip
            var portalOutRotation = portalOut.transform.rotation.eulerAngles;
            // portalOut is turned 180 degrees about z, so it faces the opposite way to portalIn.
            portalOutRotation = new Vector3(portalOutRotation.x, portalOutRotation.y, portalOutRotation.z + 180f);
            portalOut.transform.rotation = Quaternion.Euler(portalOutRotation);

            // portal set positions
            portalIn.GetComponent<Portal>().linkedPortal = portalOut;
            // Each Portal refers to the other through linkedPortal.
            portalOut.GetComponent<Portal>().linkedPortal = portalIn;

            // show portals
            showingPortals = true;
        }
    }

    /// <summary>
    /// Weighted random pick that returns i with probability probs[i] / total. With the defaults the
    /// total is 1: a roll of 0.75 passes index 0 (0.75 - 0.69 = 0.06) and stops at index 1, since
    /// 0.06 &lt; 0.10. The final return covers a roll left at or above the last weight, from
    /// rounding or from Random.value returning exactly 1.
    /// </summary>
    int GetChoice(float[] probs)
    {
        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }

        float randPoint = UnityEngine.Random.value * total;

        for (int i = 0; i < probs.Length; ++i)
        {
            if (randPoint < probs[i])
                return i;
            else
                randPoint -= probs[i];
        }
        return probs.Length - 1;
    }

    /// <summary>
    /// Spawns a block explosion on the given position.
    /// </summary>
    /// <param name="blockPosition">The position the explosion should occur</param>
    public void ShowBlockParticles(Vector2 blockPosition)
    {
        // The effect has no parent, so it stays where the block was instead of scrolling with the
        // grid; this method does not destroy it.
        GameObject bpGO = Instantiate(blockParticles, blockPosition, Quaternion.identity);
        ParticleSystem bp = bpGO.GetComponent<ParticleSystem>();
        bp.Play();
    }

    /// <summary>
    /// Destroys all the blocks in the scene.
    /// </summary>
    public void ResetBlocks()
    {
        // Every child is destroyed, pickups, coins and portals included, and the grid goes back to
        // the origin so it lines up with the stored cell positions again.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        transform.position = Vector2.zero;
    }

    public void RemoveBlocksOnReward()
    {
        // destroy blocks in lower row
        float posOffsetY = transform.position.y;
        foreach (Transform child in transform)
        {
            if ((posOffsetY + child.localPosition.y) < 0f)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public List<BlockData> GetBlockData()
    {
        List<BlockData> blockData = new List<BlockData>();

        // Searches the whole scene, once per BlockType name used as a tag. The saved integer is
        // the enum value, which SetupFromGameData passes back to PlaceBlock as its index, so enum
        // values must match the PlaceBlock cases.
        foreach (BlockType blockType in Enum.GetValues(typeof(BlockType)))
        {
            GameObject[] blocks = GameObject.FindGameObjectsWithTag(blockType.ToString());

            foreach (GameObject b in blocks)
            {
                Block blockScript = b.GetComponent<Block>();

                // Objects without a Block component, such as pickups, are saved with health 0.
                int blockHealth = blockScript != null ? blockScript.Health : 0;

                // Positions are saved in world coordinates, matching how PlaceBlock places
                // objects.
                blockData.Add(new BlockData((int)blockType, b.transform.position.x, b.transform.position.y, blockHealth));
            }
        }

        return blockData;
    }
}
