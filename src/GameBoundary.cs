/*
 * Builds the play-field frame from layout values held by the GameGrid singleton: bouncy
 * BoxCollider2D walls, visible top, bottom and optional side lines, a dead zone above the floor,
 * the input target and the coin. Setup runs from Start and first makes sure the grid is set up,
 * because every size and named point below is read from it. BuildBoundary runs first and ends by
 * calling GameController.Instance.SetFloor once the bottom collider is tagged "Floor". Last, UI
 * objects tagged "GameUI" are moved vertically relative to the head area's screen position.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameBoundary : MonoBehaviour
{

    public float zPosition;
    /// <summary>
    /// Cached from the grid in Setup before BuildBoundary, which centres the top and bottom
    /// colliders on its x and offsets their y from it.
    /// </summary>
    private Vector3 cameraPos;
    [SerializeField] private Transform topLine;
    [SerializeField] private Transform bottomLine;
    [SerializeField] private Transform leftLine;
    [SerializeField] private Transform rightLine;
    [SerializeField] private Transform inputTarget;
    [SerializeField] private Transform deadZone;
    [SerializeField] private PhysicsMaterial2D bouncyMat;
    [SerializeField] private Transform coin;

    /// <summary>
    /// Depth of the lines and dead zone, and the width of the side colliders.
    /// </summary>
    public float colThickness = 4;
    private float lineHeight = 0.1f;
    private float deadZoneHeight = 0.25f;
    // Use this for initialization
    void Start()
    {
        Setup();
    }

    public void Setup()
    {
        if (!GameGrid.Instance.IsSetup) GameGrid.Instance.Setup();

        cameraPos = GameGrid.Instance.CameraPos;
        BuildBoundary();
        SetupLines();
        SetupDeadZone();
        SetupInputTarget();
        SetupCoin();
        //move gameUI
        Vector3 headCenter = Camera.main.WorldToScreenPoint(GameGrid.Instance.GetPoint("headCenter"));
        GameObject[] textPos = GameObject.FindGameObjectsWithTag("GameUI");
        foreach (GameObject gameObject in textPos) {
            RectTransform target = gameObject.GetComponent<RectTransform>();
            target.position = new Vector3(
                target.position.x,
                headCenter.y + target.rect.height,
                target.position.z
                );
        }


    }

    private void SetupCoin()
    {
        coin.transform.position = GameGrid.Instance.GetPoint("coinCenter") + new Vector3(0, 0, -5);
    }

    private void SetupLines()
    {

        // All four lines first get the full game width; the side lines are rescaled below when
        // shown.
        rightLine.localScale = leftLine.localScale = topLine.localScale = bottomLine.localScale =
            new Vector3(GameGrid.Instance.GameWidth, lineHeight, colThickness);

        // Half a line height offsets the centre so the line's lower edge sits on the main area's
        // top; with lineHeight 0.1 the centre is 0.05 above it. The bottom line mirrors this, its
        // upper edge on GridFloor.
        topLine.position = new Vector3(0, GameGrid.Instance.GetPoint("mainTopLeft").y + lineHeight * 0.5f, zPosition);

        bottomLine.position = new Vector3(0, GameGrid.Instance.GridFloor - lineHeight * 0.5f, zPosition);

        if (GameGrid.Instance.ShowSideLines)
        {
            leftLine.gameObject.SetActive(true);
            rightLine.gameObject.SetActive(true);


            // Side lines span HeightMain plus two line heights so their ends reach over the top
            // and bottom lines.
            rightLine.localScale = leftLine.localScale =
            new Vector3(lineHeight, GameGrid.Instance.HeightMain + (lineHeight * 2), colThickness);

            leftLine.position =
                new Vector3(
                    GameGrid.Instance.GetPoint("mainTopLeft").x - (lineHeight * 0.5f),
                    GameGrid.Instance.GetPoint("mainCenter").y,
                    0
                    );
            rightLine.position =
                new Vector3(
                    GameGrid.Instance.GetPoint("mainTopLeft").x + GameGrid.Instance.GameWidth + (lineHeight * 0.5f),
                    GameGrid.Instance.GetPoint("mainCenter").y,
                    0
                );

        }
        else
        {
            leftLine.gameObject.SetActive(false);
            rightLine.gameObject.SetActive(false);
        }

    }

    private void SetupDeadZone()
    {
        deadZone.localScale = new Vector3(GameGrid.Instance.GameWidth, deadZoneHeight, colThickness);

        // Centred horizontally on footTopLeft.x plus half the width, and its lower edge rests on
        // GridFloor.
        deadZone.position = new Vector3(
            GameGrid.Instance.GetPoint("footTopLeft").x + GameGrid.Instance.GameWidth * 0.5f,
            GameGrid.Instance.GridFloor + deadZoneHeight * 0.5f,
            zPosition
            );
    }

    private void SetupInputTarget()
    {
        var gameArea = GameGrid.Instance.GameAreaObj.transform;
        // Only scale and position are copied from the game area, not rotation.
        inputTarget.localScale = gameArea.localScale;
        inputTarget.position = gameArea.position;
    }

    void BuildBoundary()
    {

        var areaDict = new Dictionary<string, Transform>();

        areaDict.Add("Top", new GameObject().transform);
        areaDict.Add("Bottom", new GameObject().transform);
        areaDict.Add("Right", new GameObject().transform);
        areaDict.Add("Left", new GameObject().transform);


        // A fresh BoxCollider2D has unit size, so each object's localScale below sets the
        // collider's real dimensions.
        foreach (KeyValuePair<string, Transform> area in areaDict)
        {
            BoxCollider2D col = area.Value.gameObject.AddComponent<BoxCollider2D>();
            col.sharedMaterial = bouncyMat;
            area.Value.name = area.Key + "Collider";
            area.Value.parent = this.transform;

            area.Value.gameObject.layer = LayerMask.NameToLayer("Boundary");
        }



        areaDict["Top"].localScale = new Vector3(GameGrid.Instance.GameWidth, GameGrid.Instance.HeightHead, 1);
        // Top's lower edge sits at the main area's top; Bottom mirrors it below. Example: camera y
        // 0, HeightMain 10, HeightHead 2, DistFromTop 0 gives Top centred at 6 spanning 5 to 7,
        // Bottom centred at -6 spanning -7 to -5.
        areaDict["Top"].position = new Vector3(cameraPos.x,
            cameraPos.y + GameGrid.Instance.HeightMain / 2 + GameGrid.Instance.HeightHead * 0.5f + GameGrid.Instance.DistFromTop, 0);


        areaDict["Bottom"].localScale = new Vector3(GameGrid.Instance.GameWidth, GameGrid.Instance.HeightHead, 1);
        areaDict["Bottom"].position = new Vector3(cameraPos.x,
            cameraPos.y - GameGrid.Instance.HeightMain / 2 - GameGrid.Instance.HeightHead * 0.5f + GameGrid.Instance.DistFromTop, 0);



        areaDict["Right"].localScale = new Vector3(colThickness, GameGrid.Instance.GameHeight, colThickness);
        // Half the thickness pushes each side wall outward so its inner face lies flush with the
        // main area's edge; y is the main area's vertical middle.
        areaDict["Right"].position = new Vector3(GameGrid.Instance.GetPoint("mainTopLeft").x + GameGrid.Instance.GameWidth + areaDict["Right"].localScale.x * 0.5f,
            GameGrid.Instance.GetPoint("mainTopLeft").y - GameGrid.Instance.HeightMain / 2, zPosition);

        areaDict["Left"].localScale = new Vector3(colThickness, GameGrid.Instance.GameHeight, colThickness);
        areaDict["Left"].position = new Vector3(GameGrid.Instance.GetPoint("mainTopLeft").x - areaDict["Left"].localScale.x * 0.5f,
            GameGrid.Instance.GetPoint("mainTopLeft").y - GameGrid.Instance.HeightMain / 2, zPosition);


        // SetFloor is called only after the Bottom collider carries the "Floor" tag.
        areaDict["Right"].gameObject.tag = "Wall";
        areaDict["Left"].gameObject.tag = "Wall";
        areaDict["Top"].gameObject.tag = "Wall";
        areaDict["Bottom"].gameObject.tag = "Floor";

        GameController.Instance.SetFloor();

    }


}
