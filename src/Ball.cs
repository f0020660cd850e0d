using UnityEngine;

/// <summary>
/// A ball. Resting balls wait at the launch point; launched balls count as landed when they hit
/// the floor, and all but the first then roll home to the first one.
/// </summary>
public class Ball : MonoBehaviour
{
    [SerializeField] private float homeSpeed = 20f;

    private bool isLaunched;    // in flight, counted when it lands
    private bool isExtra;       // fired by a MultiShotBall, removed when it lands
    private bool isFalling;     // a clone dropping to the floor
    private bool isGoingHome;

    public Rigidbody2D Rb { get; private set; }
    public SpriteRenderer Spr { get; private set; }
    public bool Teleporting { get; set; }
    public bool IsClone { get; private set; }

    void Awake()
    {
        Rb = GetComponent<Rigidbody2D>();
        Spr = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// A resting ball (isExtra false) joins the player's balls through AddNewBall. An extra ball
    /// is fired at once with the given velocity.
    /// </summary>
    public void Init(bool isExtra, Vector3 velocity)
    {
        this.isExtra = isExtra;
        Rb.gravityScale = 0f;
        if (isExtra)
        {
            // Extra balls arc down under gravity, so a sideways shot still reaches the floor.
            Show();
            Rb.gravityScale = 1f;
            Rb.velocity = velocity;
        }
        else
        {
            Rb.velocity = Vector2.zero;
            GameController.Instance.AddNewBall(this);
        }
    }

    /// <summary>
    /// A clone drops to the floor and waits there, uncounted, until GameController sends it home
    /// at the end of the round.
    /// </summary>
    public void InitClone()
    {
        IsClone = true;
        isFalling = true;
        Show();
        Rb.velocity = Vector2.zero;
        Rb.gravityScale = 1f;
        GameController.Instance.AddNewBall(this);
    }

    public void Launch(Vector3 velocity)
    {
        GameController gc = GameController.Instance;
        if (!gc.BallLaunched)
        {
            gc.BallLaunched = true;
            gc.NumLaunchBalls = gc.Ballz.Count;
        }

        isLaunched = true;
        isGoingHome = false;
        Spr.color = gc.BallColour;
        Rb.gravityScale = 0f;
        Rb.velocity = velocity;
        gc.NumBallsLaunched++;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.CompareTag("Floor") || !(isLaunched || isExtra || isFalling))
        {
            return;
        }

        GameController gc = GameController.Instance;
        Stop();
        transform.position = new Vector3(transform.position.x, gc.StopPosY, transform.position.z);

        if (isExtra)
        {
            isExtra = false;
            gc.NumBallsLanded++;
            gc.NumBallsHome++;
            Destroy(gameObject);
        }
        else if (isFalling)
        {
            isFalling = false;
        }
        else
        {
            isLaunched = false;
            gc.NumBallsLanded++;
            if (gc.FirstBallLanded == null)
            {
                gc.SetFirstBallLanded(gameObject);
                gc.NumBallsHome++;
            }
            else
            {
                GoHome();
            }
        }
    }

    /// <summary>
    /// Rolls along the floor to the first landed ball; NumBallsHome rises on arrival. A clone sent
    /// home becomes an ordinary ball, set on the floor first so no block stands in its way.
    /// </summary>
    public void GoHome()
    {
        IsClone = false;
        isFalling = false;
        isLaunched = false;
        Stop();
        transform.position = new Vector3(transform.position.x, GameController.Instance.StopPosY, transform.position.z);
        isGoingHome = true;
    }

    void Update()
    {
        if (!isGoingHome)
        {
            return;
        }

        GameController gc = GameController.Instance;
        if (gc.FirstBallLanded == null)
        {
            return;
        }

        Vector3 home = new Vector3(gc.FirstBallLanded.position.x, gc.StopPosY, transform.position.z);
        transform.position = Vector3.MoveTowards(transform.position, home, homeSpeed * Time.deltaTime);
        if (transform.position == home)
        {
            isGoingHome = false;
            gc.NumBallsHome++;
        }
    }

    public void SetColour(Color colour)
    {
        Spr.color = colour;
    }

    public void SetSprite(Sprite sprite)
    {
        Spr.sprite = sprite;
    }

    private void Stop()
    {
        Rb.velocity = Vector2.zero;
        Rb.gravityScale = 0f;
    }

    // Balls made during a round are not in Ballz yet, so they take the current look here.
    private void Show()
    {
        Spr.color = GameController.Instance.BallColour;
        if (GameController.Instance.BallSprite != null)
        {
            Spr.sprite = GameController.Instance.BallSprite;
        }
    }
}
