using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a ball to the linked portal, keeping its velocity. The ball stays Teleporting until it
/// leaves the portal it came out of, so it is not sent straight back.
/// </summary>
public class Portal : MonoBehaviour
{
    public GameObject linkedPortal;

    // Balls that came out of this portal and have not left it yet.
    private List<Ball> arrivals = new List<Ball>();

    void OnTriggerEnter2D(Collider2D other)
    {
        Ball ball = other.GetComponent<Ball>();
        if (ball == null || ball.Teleporting || linkedPortal == null)
        {
            return;
        }

        ball.Teleporting = true;
        linkedPortal.GetComponent<Portal>().arrivals.Add(ball);

        Vector3 exit = linkedPortal.transform.position;
        ball.transform.position = new Vector3(exit.x, exit.y, ball.transform.position.z);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Ball ball = other.GetComponent<Ball>();
        // Only the exit portal clears the flag; the entry portal's exit right after the move
        // finds nothing here.
        if (ball != null && arrivals.Remove(ball))
        {
            ball.Teleporting = false;
        }
    }
}
