using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Measures the play field from the camera and screen: a head at the top of the view, the main
/// area with its hex grid of block cells, and a foot below the floor.
/// </summary>
public class GameGrid : MonoSingleton<GameGrid>
{
    [SerializeField] private float headRatio = 0.1f;     // of the view height
    [SerializeField] private float footRatio = 0.15f;    // of the view height
    [SerializeField] private float maxAspect = 0.75f;    // main area width / height
    [SerializeField] private int blocksInRow = 7;

    private const float hexRowRatio = 0.866f;   // sqrt(3) / 2
    private const float deadZoneHeight = 0.25f; // as in GameBoundary

    private float top;
    private float left;

    public bool IsSetup { get; private set; }
    public float BlockWidth { get; private set; }
    public float BlockDistanceY { get; private set; }
    public float GameWidth { get; private set; }
    public float GameHeight { get; private set; }
    public float HeightHead { get; private set; }
    public float HeightMain { get; private set; }
    public float DistFromTop { get; private set; }
    public float GridFloor { get; private set; }
    public Vector3 CameraPos { get; private set; }
    public bool ShowSideLines { get; private set; }
    public GameObject GameAreaObj { get; private set; }
    public Dictionary<string, List<Vector3>> BlockPositionsDict { get; private set; }

    void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        Camera cam = Camera.main;
        float viewHeight = 2f * cam.orthographicSize;
        float viewWidth = viewHeight * Screen.width / (float)Screen.height;
        CameraPos = new Vector3(cam.transform.position.x, cam.transform.position.y, 0f);

        GameHeight = viewHeight;
        HeightHead = viewHeight * headRatio;
        HeightMain = viewHeight - HeightHead - viewHeight * footRatio;
        DistFromTop = viewHeight / 2f - HeightHead - HeightMain / 2f;
        GameWidth = Mathf.Min(viewWidth, HeightMain * maxAspect);
        ShowSideLines = GameWidth < viewWidth;

        BlockWidth = GameWidth / blocksInRow;
        BlockDistanceY = BlockWidth * hexRowRatio;

        top = CameraPos.y + HeightMain / 2f + DistFromTop;
        GridFloor = CameraPos.y - HeightMain / 2f + DistFromTop;
        left = CameraPos.x - GameWidth / 2f;

        SetupGameArea();
        SetupBlockPositions();
        IsSetup = true;
    }

    public Vector3 GetPoint(string name)
    {
        switch (name)
        {
            case "mainTopLeft":
                return new Vector3(left, top, 0f);
            case "mainTopRight":
                return new Vector3(left + GameWidth, top, 0f);
            case "mainCenter":
                return new Vector3(CameraPos.x, (top + GridFloor) / 2f, 0f);
            case "headCenter":
                return new Vector3(CameraPos.x, top + HeightHead / 2f, 0f);
            case "coinCenter":
                // The coin counter sits at the right end of the head.
                return new Vector3(left + GameWidth - HeightHead / 2f, top + HeightHead / 2f, 0f);
            case "footTopLeft":
                return new Vector3(left, GridFloor, 0f);
            default:
                Debug.LogError("Unknown grid point: " + name);
                return CameraPos;
        }
    }

    /// <summary>
    /// An object covering the main area, whose transform GameBoundary copies onto the input target.
    /// </summary>
    private void SetupGameArea()
    {
        if (GameAreaObj == null)
        {
            GameAreaObj = new GameObject("GameArea");
            GameAreaObj.transform.SetParent(transform);
        }
        GameAreaObj.transform.position = GetPoint("mainCenter");
        GameAreaObj.transform.localScale = new Vector3(GameWidth, HeightMain, 1f);
    }

    /// <summary>
    /// Cell centres of the hex grid. Row 0 is the start row; the last safe row is the lowest one
    /// clear of the dead zone, so the next row down reaches into it. The rows between are split
    /// into high (upper half) and low (lower half). The "Alt" sets swap full and offset rows.
    /// </summary>
    private void SetupBlockPositions()
    {
        int lastSafe = 0;
        while (GetRowY(lastSafe + 1) - BlockWidth / 2f >= GridFloor + deadZoneHeight)
        {
            lastSafe++;
        }
        int numHigh = lastSafe / 2;

        BlockPositionsDict = new Dictionary<string, List<Vector3>>();
        foreach (bool alt in new bool[] { false, true })
        {
            string suffix = alt ? "Alt" : string.Empty;
            List<Vector3> highRows = new List<Vector3>();
            List<Vector3> lowRows = new List<Vector3>();
            for (int k = 1; k < lastSafe; k++)
            {
                if (k <= numHigh)
                {
                    highRows.AddRange(GetRow(k, alt));
                }
                else
                {
                    lowRows.AddRange(GetRow(k, alt));
                }
            }
            BlockPositionsDict["startRow" + suffix] = GetRow(0, alt);
            BlockPositionsDict["highRows" + suffix] = highRows;
            BlockPositionsDict["lowRows" + suffix] = lowRows;
            BlockPositionsDict["lastSafeRow" + suffix] = GetRow(lastSafe, alt);
        }
    }

    private float GetRowY(int row)
    {
        return top - BlockWidth / 2f - row * BlockDistanceY;
    }

    // Full rows hold blocksInRow cells; offset rows one fewer, shifted half a cell.
    private List<Vector3> GetRow(int row, bool alt)
    {
        bool isFull = (row % 2 == 0) != alt;
        int count = isFull ? blocksInRow : blocksInRow - 1;
        float startX = left + (isFull ? BlockWidth / 2f : BlockWidth);

        List<Vector3> cells = new List<Vector3>();
        for (int i = 0; i < count; i++)
        {
            cells.Add(new Vector3(startX + i * BlockWidth, GetRowY(row), 0f));
        }
        return cells;
    }
}
