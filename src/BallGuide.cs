/*
 * Shows an aiming preview as a row of pooled guide objects stretched from the launch point along
 * the pull vector. Awake builds the pool once under guideWrapper, all hidden; DrawGuides then only
 * moves, turns and scales those same objects on each call, and HideGuides switches their renderers
 * off again. The start point is the touch-down point when floating is set, otherwise the level's
 * fixed start point, and showingGuides records whether the renderers are currently on.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallGuide : MonoBehaviour
{
    public bool floating;
    [SerializeField] private GameObject guidePrefab;
    [SerializeField] private GameObject guideArrowPrefab;
    [SerializeField] private Transform guideWrapper;

    private bool showingGuides;
    private GameObject guideArrow;
    private List<GameObject> guides;
    private MobileInput mobileInput;

    [SerializeField] private int numGuideBalls = 15;

    /// <summary>
    /// Cap on the length of the pull vector; with the division by 10 in DrawGuides the row of
    /// guides reaches at most 9.5 world units from the start point.
    /// </summary>
    private const float MAXIMUM_PULL = 95f;

    private void Awake()
    {
        guideArrow = Instantiate(guideArrowPrefab);
        guideArrow.transform.SetParent(guideWrapper);
        guideArrow.GetComponent<Renderer>().enabled = false;
        mobileInput = GetComponent<MobileInput>();

        SetGuides();
    }

    public void DrawGuides(Vector3 sd)
    {
        Vector3 startPoint = floating ? Camera.main.ScreenToWorldPoint(mobileInput.initialPosition) : GameController.Instance.LevelStartPoint;
        startPoint.z = 0;
        // Angle of the pull in degrees about the z axis, so every guide is turned to face along
        // it.
        float angle = Mathf.Atan2(sd.y, sd.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        var swipeDelta = Vector3.ClampMagnitude(sd, MAXIMUM_PULL);

        for (int i = 0; i < numGuideBalls; i++)
        {
            // Fractions run from 1/n to n/n, so the first guide is already one step out from the
            // start and the last sits at the full clamped pull divided by 10; with 15 guides and a
            // pull of length 95, neighbours are about 0.63 units apart.
            float percent = (float)(i + 1) / numGuideBalls;

            Vector3 guidePos = startPoint + ((swipeDelta * percent) / 10f);
            var g = guides[i];
            g.transform.position = guidePos;
            g.transform.rotation = q;
            // Size grows with the pull: a full pull of 95 gives a scale of 0.95, a pull of 20
            // gives 0.2.
            g.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f) * (swipeDelta.magnitude / 10f);
            // Renderers are switched on only on the first draw after the guides were hidden; later
            // calls just reposition them.
            if (!showingGuides)
            {
                g.GetComponent<Renderer>().enabled = true;
            }
        }
        showingGuides = true;
    }

    private void SetGuides()
    {
        guides = new List<GameObject>();
        for (int i = 0; i < numGuideBalls; i++)
        {
            GameObject g = Instantiate(guidePrefab);
            g.transform.SetParent(guideWrapper);
            g.GetComponent<Renderer>().enabled = false;
            guides.Add(g);
        }
    }

    public void HideGuides()
    {
        if (showingGuides)
        {
            for (int i = 0; i < numGuideBalls; i++)
            {
                GameObject g = guides[i];
                SpriteRenderer gr = g.GetComponent<SpriteRenderer>();
                gr.enabled = false;
            }

            guideArrow.GetComponent<Renderer>().enabled = false;
            showingGuides = false;
        }
    }
}
