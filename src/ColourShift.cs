/*
 * Colours this sprite from the gradient on a 0 to 100 scale; e.g. 25 evaluates at 0.25, and 100 or
 * more uses the gradient's end.
 */
using UnityEngine;

public class ColourShift : MonoSingleton<ColourShift>
{
    public Gradient gradient;

    public void GetColour(float value)
    {
        if (value >= 100)
        {
            GetComponent<SpriteRenderer>().color = gradient.Evaluate(1f);
        }
        else
        {
            float t = value / 100f;
            GetComponent<SpriteRenderer>().color = gradient.Evaluate(t);
        }
    }
}
