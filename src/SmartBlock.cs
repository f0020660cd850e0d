using UnityEngine;
using DG.Tweening;

/// <summary>
/// A block of the SmartBlockController demo, switching between a square and a hex layout as the
/// rows move down.
/// </summary>
public class SmartBlock : MonoBehaviour
{
    public Vector2 shiftToHex;
    public int rowIndex;
    public float blockHeight;
    public int numRows;

    private Vector3 firstPos;
    private bool isHex;

    void Awake()
    {
        firstPos = transform.position;
    }

    public void StartAsHex()
    {
        isHex = true;
        transform.position = GetPlace(0, true);
    }

    /// <summary>
    /// Moves down to numRows - rowIndex rows below the first row and toggles the layout.
    /// </summary>
    public void Switch()
    {
        isHex = !isHex;
        transform.DOMove(GetPlace(numRows - rowIndex, isHex), 0.5f);
    }

    /// <summary>
    /// The square place is rowsDown rows below the first; the hex place is shifted to the side and
    /// shiftToHex.y higher for each of those rows, so hex rows stand closer together.
    /// </summary>
    private Vector3 GetPlace(int rowsDown, bool hex)
    {
        Vector3 place = firstPos + new Vector3(0f, -rowsDown * blockHeight, 0f);
        if (hex)
        {
            place += new Vector3(shiftToHex.x, shiftToHex.y * rowsDown, 0f);
        }
        return place;
    }
}
