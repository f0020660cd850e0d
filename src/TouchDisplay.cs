/*
 * Draws the aiming drag guide: a line from the touch start point (this object's position) to a
 * drag handle. It shows only while the overlay setting is on, aiming is enabled and no ball is in
 * flight. A drag counts only if its first held touch lands on inputTarget. Each held frame moves
 * the handle to the finger, clamps it and rebuilds the line, and release hides everything. The
 * on/off choice is saved by TouchOverlay to PlayerPrefs under TouchOverlay and read back in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TouchDisplay : MonoBehaviour {

  [SerializeField]
  private RectTransform touchDrag;

  [SerializeField]
  private MobileInput mobileInput;

  [SerializeField]
  public int positions;

  [SerializeField]
  private float distance;

  [Header("Valid Drag Area")]
  [SerializeField]
  GameObject inputTarget;

  private LineRenderer lr;
  private Vector3 mousePos;
  private RaycastHit2D validHit;
  public bool validStart;
  private float pos0Width;
  private AnimationCurve curve;
  public float maxDistance = 5;

  private SpriteRenderer spriteRenderer;
  private SpriteRenderer dragSpriteRenderer;

  [SerializeField]
  private Toggle touchOverlayToggle;
  private bool touchOverlay;

  [SerializeField]
  private TextMeshPro cancelText;

  [SerializeField]
  private Color cancelTextColour;

  [SerializeField]
  private Color transparent = new Color(255, 255, 255, 0);

	// Use this for initialization
	void Awake () {
    lr = GetComponent<LineRenderer>();
    spriteRenderer = GetComponent<SpriteRenderer>();
		lr.positionCount = positions;
		lr.widthMultiplier = touchDrag.localScale.x;
    curve = new AnimationCurve();
    validStart = false;
    lr.enabled = false;
    spriteRenderer.enabled = false;
    touchDrag.gameObject.SetActive(false);
    cancelText.gameObject.SetActive(false);

    // A missing key reads as 1, so the overlay is on by default.
    if (PlayerPrefs.GetInt("TouchOverlay", 1) == 0)
    {
      touchOverlay = false;
      touchOverlayToggle.isOn = false;
    }else
    {
      touchOverlay = true;
      touchOverlayToggle.isOn = true;
    }
	}

	// Update is called once per frame
	void Update () {
		if(touchOverlay && GameController.Instance.enableAim && !GameController.Instance.BallLaunched)
    {
      if(!validStart && inputTarget != null && mobileInput.hold)
      {
        mousePos = mobileInput.initialPositionWorld;
        // A zero direction makes the raycast a point test at the touch; the drag becomes valid
        // only if that point hits inputTarget's own collider.
        validHit = Physics2D.Raycast(mousePos, Vector2.zero);
        if(validHit.collider != null)
        {
          validStart = inputTarget == validHit.collider.gameObject;
        }
      }

      if(validStart && mobileInput.tap)
      {
        transform.position = mobileInput.initialPositionWorld;
      }

      if(validStart && mobileInput.hold)
      {
        lr.enabled = true;
        spriteRenderer.enabled = true;
        touchDrag.gameObject.SetActive(true);
        cancelText.gameObject.SetActive(true);
        touchDrag.position = mobileInput.currPositionWorld;
        CalculateWidths();
      }

      // Checked after the hold branch, so a frame reporting both hold and release ends with
      // everything hidden.
      if(mobileInput.release)
      {
        validStart = false;
        lr.enabled = false;
        spriteRenderer.enabled = false;
        touchDrag.gameObject.SetActive(false);
        cancelText.gameObject.SetActive(false);
      }
    }
    else
    {
      lr.enabled = false;
      spriteRenderer.enabled = false;
      touchDrag.gameObject.SetActive(false);
      cancelText.gameObject.SetActive(false);
    }
	}

  void CalculateWidths()
  {
    // Measured before clamping, so the point spacing below uses the unclamped length.
    distance = Vector2.Distance(transform.position, touchDrag.position);
    float step;

    if(distance > maxDistance)
    {
      Ray2D ray = new Ray2D(transform.position, touchDrag.position - transform.position);
      touchDrag.position = ray.GetPoint(maxDistance);
    }

    // A handle above the origin is flattened onto the origin's height and the cancel text is shown
    // in cancelTextColour; otherwise the text is made invisible.
    if(touchDrag.position.y > transform.position.y)
    {
      Ray2D ray = new Ray2D(transform.position, touchDrag.position - transform.position);
      Vector2 newTouchDragPost = ray.GetPoint(Vector2.Distance(transform.position, touchDrag.position));
      newTouchDragPost.y = transform.position.y;
      touchDrag.position = newTouchDragPost;
      cancelText.color = cancelTextColour;
    }
    else
    {
      cancelText.color = transparent;
    }

    // Example: handle 5 units straight below, positions 10, gives step 1.5. Points 1 to 3 sit 1.5,
    // 3 and 4.5 units out, and since MoveTowards stops at the handle, every later point rests on
    // it.
    step = (distance / positions) + 1;

    for (int i = 0; i < positions; i++)
    {
      if(i == 0)
      {
        lr.SetPosition(i, transform.position);
      }
      else
      {
        lr.SetPosition(i, Vector3.MoveTowards(transform.position, touchDrag.position, i * step));
      }
    }

    // Since Awake set widthMultiplier to the handle's x scale, the line starts as wide as this
    // object's x scale and ends as wide as the handle's, e.g. 0.5 to 1 for scales 0.5 and 1.
    pos0Width =  transform.localScale.x / touchDrag.localScale.x;
    curve.AddKey(0, pos0Width);
    curve.AddKey(1, 1);
    lr.widthCurve = curve;
  }

  public void TouchOverlay(bool value)
  {
    if(value)
    {
      PlayerPrefs.SetInt("TouchOverlay", 1);
      touchOverlay = true;
    }
    else
    {
      PlayerPrefs.SetInt("TouchOverlay", 0);
      touchOverlay = false;
    }
  }

}
