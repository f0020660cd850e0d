using UnityEngine;

/// <summary>
/// Sends a ball to the linked portal, keeping its velocity. Each ball goes through the portals once
/// a round: Teleporting, set on the first pass, is cleared only by GameController.ResetLevel.
/// </summary>
public class Portal : MonoBehaviour
{
    public GameObject linkedPortal;

    void OnTriggerEnter2D(Collider2D other)
    {
        Ball ball = other.GetComponent<Ball>();
        if (ball == null || ball.Teleporting || linkedPortal == null)
        {
            return;
        }

        ball.Teleporting = true;

        Vector3 exit = linkedPortal.transform.position;
        ball.transform.position = new Vector3(exit.x, exit.y, ball.transform.position.z);
    }
}
