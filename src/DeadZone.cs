/*
 * A block entering this trigger ends the game, while Clone, Double and Multi pickups are
 * destroyed; other tags are ignored here.
 */
using UnityEngine;

public class DeadZone : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Block"))
        {
            GameController.Instance.GameOver();
        }
        else if (collider.CompareTag("Clone") || collider.CompareTag("Double") || collider.CompareTag("Multi"))
        {
            Destroy(collider.gameObject);
        }
    }
}
