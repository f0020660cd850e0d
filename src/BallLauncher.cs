/*
 * Turns a touch drag into a launch. Each physics step it first checks that the touch began on
 * inputTarget, then, while launching is allowed, reverses the drag into an aim vector, drives
 * BallGuide's preview and, on release, starts a coroutine that fires balls. In floating mode each
 * release spawns one new ball at the touch point, up to maxLaunched; otherwise the game
 * controller's existing balls are launched one by one. validStart is the shared gate: the raycast
 * sets it and a release clears it.
 */
using System.Collections;
using UnityEngine;

public class BallLauncher : MonoBehaviour
{   
    public bool floating;
    public GameObject ballPrefab;
    public Gradient ballGradient;

    private int numLaunched;

    private BallGuide ballGuide;
    private Vector3 sd;
    private MobileInput mobileInput;

    [SerializeField] private GameObject inputTarget;
    [SerializeField] private Vector3 mousePos;
    private Vector2 mousePos2D;
    private RaycastHit2D hit;
    [SerializeField] private bool validStart;
    [SerializeField] private GameObject swipeTutorial;

    private int maxLaunched = 50;

    private void Awake()
    {
        ballGuide = GetComponent<BallGuide>();
        mobileInput = GetComponent<MobileInput>();
    }

    private void FixedUpdate()
    {
        if (!validStart && inputTarget != null && mobileInput.hold)
        {
            mousePos = Camera.main.ScreenToWorldPoint(mobileInput.initialPosition);
            mousePos2D = new Vector2(mousePos.x, mousePos.y);
            // A zero-direction ray acts as a point test, reporting the collider under the touch
            // start point, if any.
            hit = Physics2D.Raycast(mousePos2D, Vector2.zero);
            validStart = hit.collider != null && inputTarget == hit.collider.gameObject;
        }

        if (validStart)
        {
            if (floating || 
                (!GameController.Instance.BallLaunched && !GameController.Instance.IsGameOver))
            {
                PoolInput();
            }
        }
    }

    private void PoolInput()
    {
        if (floating && numLaunched >= maxLaunched) { return; }

        sd = mobileInput.swipeDelta;
        // Negated so that pulling back aims forward, in the manner of a slingshot.
        sd.Set(-sd.x, -sd.y, sd.z);
        
        if (sd != Vector3.zero)
        {
            // Outside floating mode, an aim whose y is under 0.5 counts as not pointing upward
            // enough; the preview is hidden and a release in this state launches nothing.
            if (!floating && sd.y < 0.5f)
            {
                ballGuide.HideGuides();
            }
            else
            {
                ballGuide.DrawGuides(sd);

                if (mobileInput.release)
                {
                    ballGuide.HideGuides();
                    StartCoroutine(LaunchBalls(sd.normalized));
                }
            }
        }

        // Runs even when no launch happened, so the next touch must again begin on inputTarget
        // before any input is taken.
        if (mobileInput.release)
        {
            validStart = false;
        }
    }

    private IEnumerator LaunchBalls(Vector3 dir)
    {
        if (swipeTutorial != null)
        {
            swipeTutorial.SetActive(false);
        }

        if (floating)
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(mobileInput.initialPosition);
            GameObject ball = Instantiate(ballPrefab, pos, Quaternion.identity, transform);
            ball.AddComponent<ColourShiftOverTime>().SetGradient(ballGradient);
            ball.GetComponent<Rigidbody2D>().velocity = dir * 15f;
            numLaunched++;
        }
        else if (!floating)
        {                        
            Vector3 velocity = dir * GameController.Instance.BallSpeed;
            foreach (Ball ball in GameController.Instance.Ballz)
            {
                ball.Launch(velocity);
                // Spaces the balls 0.1 seconds apart, so with 10 balls the tenth leaves 0.9
                // seconds after the first.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
