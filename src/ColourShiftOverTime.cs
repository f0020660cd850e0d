/*
 * Loops a SpriteRenderer's colour, or an Image's if there is no SpriteRenderer, through a
 * gradient. Each pass takes cycle / speed seconds, 10 s with the defaults, and uses unscaled time,
 * so it keeps running while the game is paused by timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColourShiftOverTime : MonoBehaviour
{
    public Gradient gradient;
    [Range(0f, 1f)]
    public float t;
    public float speed = 1f;
    public float cycle = 10f;

    private void Update()
    {
        if (gradient != null)
        {
            GetColour();
        }
    }

    public void SetGradient(Gradient _grad)
    {
        gradient = _grad;
    }

    void GetColour()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.color = gradient.Evaluate(t);
        }
        else
        {
            Image image = GetComponent<Image>();
            if (image != null)
            {
                image.color = gradient.Evaluate(t);
            }
        }

        if (t < 1f)
        {
            // t creeps up each frame and drops back to 0 on the first frame it reaches 1, so the
            // colour jumps from the gradient's end to its start.
            t += Time.unscaledDeltaTime * speed / cycle;
        }
        else
        {
            t = 0f;
        }

    }
}
