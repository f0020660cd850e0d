/*
 * Pickup that applies a score multiplier. On its first trigger contact with anything but the
 * DeadZone, it plays a sound and passes its value and duration to GameController. It then destroys
 * itself on any contact, the DeadZone included. The label shows the value as, e.g., "x2".
 */
using UnityEngine;
using TMPro;

public class Multiplier : MonoBehaviour
{
    [SerializeField] TextMeshPro text;
    bool triggered;

    [Range(2, 10)]
    [SerializeField] int multiplierValue = 2;
    float multiplierDuration = 10;

    void Awake()
    {
        // Sends the serialized value through the setter so the label matches it from the start.
        MultiplierValue = multiplierValue;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // dont double trigger on fast moving 
        // dont trigger on missed dead zone

        if(!triggered && !other.gameObject.CompareTag("DeadZone"))
        {
            triggered = true;
            AudioManager.Instance.PlaySound("Multiplier");
            GameController.Instance.StartMultiplyer(multiplierValue, multiplierDuration);
        }

        Destroy(gameObject);
    }

    public int MultiplierValue
    {
        get { return multiplierValue; }
        set
        {
            multiplierValue = value;
            text.text = "x" + multiplierValue;
        }
    }

    public float MultiplierDuration
    {
        get { return multiplierDuration; }
        set { multiplierDuration = value; }
    }
}
