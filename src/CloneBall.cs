/*
 * A pickup that, on its first trigger contact with anything other than the dead zone, plays its
 * end animations, spawns a new ball under the BallWrapper object and removes itself; touching the
 * dead zone just removes it.
 */
using UnityEngine;

public class CloneBall : MonoBehaviour
{
    private Transform cloneWrapper;
    private bool isHit;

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
            // isHit stops a second contact in the same step from spawning another ball before
            // Destroy takes effect.
            if (!isHit)
            {
                isHit = true;
                AudioManager.Instance.PlaySound("Clone");
                ReleaseClone();
            }
        }
    }

    private void ReleaseClone()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Animator anim = transform.GetChild(i).GetComponent<Animator>();
            anim.SetBool("end", true);
        }

        GameObject ball = Instantiate
            (GameController.Instance.BallPrefab, transform.position, Quaternion.identity, cloneWrapper);
        ball.GetComponent<Ball>().InitClone();

        Destroy(gameObject);
    }
}
