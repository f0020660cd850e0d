using UnityEngine;

/// <summary>
/// Draws the aimed path, with its bounces off walls and blocks, on this object's LineRenderer
/// while the player pulls back a shot that BallLauncher would take.
/// </summary>
public class Aim : MonoBehaviour
{
    public int numReflections = 1;

    [SerializeField] private LayerMask layerMask;
    [SerializeField] private GameObject inputTarget;
    [SerializeField] private float maxDistance = 50f;

    // Each bounce starts this far off the surface so the next ray does not hit it again.
    private const float surfaceOffset = 0.01f;

    private LineRenderer lr;
    private MobileInput mobileInput;
    private bool validStart;

    void Awake()
    {
        lr = GetComponent<LineRenderer>();
        mobileInput = GetComponent<MobileInput>();
        lr.enabled = false;
    }

    void Update()
    {
        // As in BallLauncher, a drag only counts if the press started on inputTarget.
        if (mobileInput.tap)
        {
            RaycastHit2D hit = Physics2D.Raycast(mobileInput.initialPositionWorld, Vector2.zero);
            validStart = inputTarget != null && hit.collider != null && hit.collider.gameObject == inputTarget;
        }

        GameController gc = GameController.Instance;
        // Pulling back aims forward; shots that are not upward enough are not taken.
        Vector2 dir = -mobileInput.swipeDelta;

        if (validStart && mobileInput.hold && gc.enableAim && !gc.BallLaunched && !gc.IsGameOver && dir.y >= 0.5f)
        {
            DrawPath(gc.LevelStartPoint, dir.normalized);
        }
        else
        {
            lr.enabled = false;
        }

        if (!mobileInput.hold)
        {
            validStart = false;
        }
    }

    private void DrawPath(Vector2 origin, Vector2 dir)
    {
        lr.positionCount = numReflections + 2;
        lr.SetPosition(0, origin);

        for (int i = 1; i < lr.positionCount; i++)
        {
            RaycastHit2D hit = Physics2D.Raycast(origin, dir, maxDistance, layerMask.value);
            if (hit.collider == null)
            {
                // Nothing to bounce off: the remaining points sit at the end of the ray.
                Vector2 end = origin + dir * maxDistance;
                for (; i < lr.positionCount; i++)
                {
                    lr.SetPosition(i, end);
                }
                break;
            }

            lr.SetPosition(i, hit.point);
            dir = Vector2.Reflect(dir, hit.normal);
            origin = hit.point + hit.normal * surfaceOffset;
        }

        lr.enabled = true;
    }
}
