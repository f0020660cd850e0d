/*
 * Turns taps into click counts and watches for one tap sequence. The first tap starts a
 * clickTimeout window, and when it ends the number of taps fires OnClick, OnDoubleClick or
 * OnTripleClick. The listeners added in Start feed the count to OnClickHandler. The counts 3, 2,
 * 1, 3, 1 in that order raise Aim.numReflections to 4.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Egg : MonoSingleton<Egg>
{
    public UnityEvent OnClick;
    public UnityEvent OnDoubleClick;
    public UnityEvent OnTripleClick;

    public float clickTimeout = 0.5f;

    int clickCount;
    bool isFirstClick = true;
    MobileInput mobileInput;

    int stage = 0;

    void Awake()
    {
        mobileInput = GetComponent<MobileInput>();
    }

    void Start()
    {
        OnClick.AddListener(() => { OnClickHandler(1); });
        OnDoubleClick.AddListener(() => { OnClickHandler(2); });
        OnTripleClick.AddListener(() => { OnClickHandler(3); });
    }

    void Update()
    {
        if (mobileInput.tap)
        {
            clickCount++;

            if (isFirstClick)
            {
                isFirstClick = false;
                StartCoroutine(Timer());
            }
        }

        // At stage 5 every release sets numReflections back to 1; stage stays 5 until the next
        // counted tap group resets it to 0.
        if(stage == 5 && mobileInput.release)
        {
            gameObject.GetComponent<Aim>().numReflections = 1;
        }
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(clickTimeout);
        EvaluateClickCount(clickCount);
        clickCount = 0;
        isFirstClick = true;
    }

    void EvaluateClickCount(int _clickCount)
    {
        if (_clickCount == 1 && OnClick != null)
        {
            OnClick.Invoke();
        }
        if (_clickCount == 2 && OnDoubleClick != null)
        {
            OnDoubleClick.Invoke();
        }
        // Four or more taps in one window also count as a triple.
        if (_clickCount >= 3 && OnTripleClick != null)
        {
            OnTripleClick.Invoke();
        }
    }

    void OnClickHandler(int _clickCount)
    {
        Debug.Log("Clicks: " + _clickCount);

        if (stage == 0 && _clickCount == 3)
        {
            stage = 1;
        }
        else if (stage == 1 && _clickCount == 2)
        {
            stage = 2;
        }
        else if (stage == 2 && _clickCount == 1)
        {
            stage = 3;
        }
        else if (stage == 3 && _clickCount == 3)
        {
            stage = 4;
        }
        else if (stage == 4 && _clickCount == 1)
        {
            stage = 5;
            Debug.Log("BOOM!");
            gameObject.GetComponent<Aim>().numReflections = 4;
        }
        else
        {
            // Any count out of order restarts the sequence from the beginning, even when it would
            // be a valid first step.
            stage = 0;
        }
    }
}
