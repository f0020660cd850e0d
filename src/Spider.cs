/*
 * Places a sprite just above the top-right corner of the view, drops it in with an elastic tween
 * whenever doIt is set, and plays a punch shake with a sound when it is clicked. Awake initialises
 * DOTween and caches the AudioSource before either effect can run.
 */
using UnityEngine;
using DG.Tweening;

public class Spider : MonoBehaviour
{
    Vector3 screenSize;

    [SerializeField]
    Vector3 punch = new Vector3(0f, 0.5f, 0f);
    [SerializeField]
    float duration = 0.5f;
    [SerializeField]
    int vibrato = 50;
    [SerializeField]
    float elasticity = 1f;

    public bool doIt = false;

    Vector3 startPos;

    AudioSource audioSrc;

    void Awake()
    {
      DOTween.Init();
      audioSrc = GetComponent<AudioSource>();
    }

    void Start()
    {
        screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0.0f, 0.0f)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0.0f))) * 0.5f;
        screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0.0f, 0.0f)), Camera.main.ScreenToWorldPoint(new Vector2(0.0f, Screen.height))) * 0.5f;

        // Treats the view half-extents as coordinates: the start is 0.8 sprite widths in from the
        // right edge and one sprite height above the top edge.
        startPos = new Vector3(screenSize.x - GetComponent<SpriteRenderer>().bounds.size.x * 0.8f, screenSize.y + GetComponent<SpriteRenderer>().bounds.size.y, 1);
        transform.position = startPos;

    }

    void Update()
    {
        if (doIt)
        {
            // Clearing the flag first makes each set fire one drop, which restarts from startPos
            // and eases to y = -1 over 2 seconds.
            doIt = false;
            transform.position = startPos;
            transform.DOMoveY(-1f, 2.0f).SetEase(Ease.OutElastic);
        }
    }

    void OnMouseDown()
    {
        transform.DOPunchPosition(punch, duration, vibrato, elasticity);
        audioSrc.Play();
    }

}
