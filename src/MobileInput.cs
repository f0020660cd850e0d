using UnityEngine;

/// <summary>
/// Turns mouse button 0 (a touch on mobile) into tap / hold / release and the drag since the
/// press. Values are set in Update and kept until the next Update, so FixedUpdate readers see the
/// release frame too.
/// </summary>
public class MobileInput : MonoBehaviour
{
    public bool tap;
    public bool hold;
    public bool release;
    public Vector2 initialPosition;
    public Vector2 swipeDelta;
    public Vector3 initialPositionWorld;
    public Vector3 currPositionWorld;

    void Update()
    {
        tap = Input.GetMouseButtonDown(0);
        hold = Input.GetMouseButton(0) || tap;
        release = Input.GetMouseButtonUp(0);

        Vector2 currPosition = Input.mousePosition;

        if (tap)
        {
            initialPosition = currPosition;
            initialPositionWorld = Camera.main.ScreenToWorldPoint(initialPosition);
        }

        if (hold || release)
        {
            swipeDelta = currPosition - initialPosition;
            currPositionWorld = Camera.main.ScreenToWorldPoint(currPosition);
        }
        else
        {
            swipeDelta = Vector2.zero;
        }
    }
}
