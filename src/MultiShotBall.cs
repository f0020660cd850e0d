/*
 * A pickup that, when first touched by anything but the dead zone, fires several new balls outward
 * from its position in directions turned by its own rotation, and adds each one to the game
 * controller's launch count.
 */
using System;
using UnityEngine;

public class MultiShotBall : MonoBehaviour
{
    [Flags]
    private enum ShotType { Double = 2, Multi = 4 }

    [SerializeField]
    private ShotType shotType;

    private Transform cloneWrapper;
    private bool isHit;
    
    Vector3[] directions = new Vector3[] {
        Vector3.left,
        Vector3.right,
        Vector3.up,
        Vector3.down
    };

    private void Awake()
    {
        cloneWrapper = GameObject.FindGameObjectWithTag("BallWrapper").transform;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("DeadZone"))
        {
            Destroy(gameObject);
        }
        else
        {
            if (!isHit)
            {
                isHit = true;
                AudioManager.Instance.PlaySound("Clone");
                FireMultiBalls();
            }
        }
    }

    private void FireMultiBalls()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Animator anim = transform.GetChild(i).GetComponent<Animator>();
            anim.SetBool("end", true);
        }

        // The enum value is the ball count: Double fires 2 balls, left and right; Multi fires 4,
        // left, right, up and down.
        for(int i = 0; i < (int) shotType; i++)
        {
            GameObject ball = Instantiate
                (GameController.Instance.BallPrefab, transform.position, Quaternion.identity, cloneWrapper);
            // Each ball moves at BallSpeed; a pickup turned 90 degrees sends its Double shots down
            // and up instead of sideways.
            ball.GetComponent<Ball>().Init(true, transform.rotation * directions[i] * GameController.Instance.BallSpeed);
            GameController.Instance.NumLaunchBalls++;
        }
        
        Destroy(gameObject);
    }
}
