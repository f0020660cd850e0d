/*
 * Coin pickup that scrolls with the grid. It is removed when it reaches the DeadZone. On first
 * contact with a Ball it plays its sound and flies to the grid's coinCenter point over 0.5 s, then
 * deposits one coin and destroys itself after the next fixed update.
 */
using UnityEngine;

using DG.Tweening;

public class Coin : MonoBehaviour
{
    bool collected;
    AudioSource audioSrc;

    void Start()
    {
        audioSrc = GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("DeadZone"))
        {
            Destroy(gameObject);
        }else if (!collected && other.gameObject.CompareTag("Ball"))
        {
            // Set before the flight so further Ball contacts while the coin is moving cannot
            // deposit twice.
            collected = true;

            audioSrc.Play();

            transform
                .DOMove(
                    GameGrid.Instance.GetPoint("coinCenter"),
                    0.5f
                    )
                .OnComplete(CollectCoin)
                ;
        }
    }

    void CollectCoin()
    {
        PiggyBank.Instance.Deposit();
        StartCoroutine(KillCoin());
    }

    System.Collections.IEnumerator KillCoin()
    {
        yield return new WaitForFixedUpdate();
        Destroy(gameObject);
    }
}
