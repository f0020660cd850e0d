/*
 * A breakable block that loses health when a ball hits it, shows its health as text and as a
 * colour, and reports each hit's score to GameController.
 */
using TMPro;
using UnityEngine;

public class Block : MonoBehaviour
{
    [SerializeField] private int health;
    private TextMeshPro healthText;

    private void Awake()
    {
        healthText = transform.GetChild(0).GetComponent<TextMeshPro>();
        UpdateHealthDisplay();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        AudioManager.Instance.PlaySound("Block");
        // A block already broken this step is only removed at the end of the frame; a second ball
        // hitting it then neither breaks nor scores it again.
        if (health <= 0) return;
        // Each hit takes GameController's currBlockHealth off the remaining health.
        health -= GameController.Instance.currBlockHealth;
        if (health <= 0)
        {
            BlockController.Instance.ShowBlockParticles(transform.position);
            // Scores only the health that was left before this hit: health 3 hit for 5 ends at -2,
            // so the score is -2 + 5 = 3.
            GameController.Instance.BlockScore = health + GameController.Instance.currBlockHealth;
            Destroy(gameObject);
            BlockController.Instance.CheckForHype();
        }
        else
        {
            UpdateHealthDisplay();
            GameController.Instance.BlockScore = GameController.Instance.currBlockHealth;
        }
    }

    private void UpdateHealthDisplay()
    {
        healthText.text = health.ToString();
        // The colour is picked from the health value by the ColourShift component on the same
        // object.
        GetComponent<ColourShift>().GetColour(health);
    }

    public int Health
    {
        get
        {
            return health;
        }
        set
        {
            health = value;
            UpdateHealthDisplay();
        }
    }

    public void ShowGlow()
    {
        // Only direct children are checked; any of them tagged Glow are switched on.
        foreach (Transform child in transform)
        {
            if (child.gameObject.CompareTag("Glow"))
            {
                child.gameObject.SetActive(true);
            }
        }
    }
}
