using UnityEngine;

/// <summary>
/// Speeds up long rounds: once the balls have been out for startDelay seconds, the time scale
/// rises by stepSize every stepInterval seconds up to maxTimescale.
/// </summary>
public class SpeedUpController : MonoBehaviour
{
    [SerializeField] private float startDelay = 5f;
    [SerializeField] private float stepInterval = 3f;
    [SerializeField] private float stepSize = 0.5f;
    [SerializeField] private float maxTimescale = 3f;

    // Unscaled seconds the balls have been out this round (pauses excluded).
    private float roundTime;
    private float nextStepTime;

    void Awake()
    {
        nextStepTime = startDelay;
    }

    void Update()
    {
        if (!GameController.Instance.BallLaunched || Time.timeScale <= 0f)
        {
            return;
        }

        roundTime += Time.unscaledDeltaTime;
        if (roundTime >= nextStepTime)
        {
            nextStepTime += stepInterval;
            Time.timeScale = Mathf.Min(Time.timeScale + stepSize, maxTimescale);
        }
    }

    public void ResetTimescale(bool resetTimer)
    {
        Time.timeScale = 1f;
        if (resetTimer)
        {
            roundTime = 0f;
            nextStepTime = startDelay;
        }
    }

    public void NewGameReset()
    {
        ResetTimescale(true);
    }
}
