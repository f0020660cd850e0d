/*
 * Lets a shop button pick a ball look. A click records the name as the active ball, applies the
 * first catalogue product with that name, then asks GameController to redraw every product
 * outline.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ball in the shop. Clicking it makes its product the active ball.
/// </summary>
public class BallProduct : MonoBehaviour
{
    [SerializeField] private string productName;
    [SerializeField] private GameObject outline;

    public string ProductName { get { return productName; } }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(SelectProduct);
    }

    public void ToggleOutline(bool show)
    {
        outline.SetActive(show);
    }

    private void SelectProduct()
    {
        GameController.Instance.SetActiveBall(productName);
        foreach (Product p in Shop.Instance.Products)
        {
            // A name missing from the catalogue is still recorded as the active ball but applies
            // nothing.
            if (p.name == productName)
            {
                GameController.Instance.ApplyProduct(p);
                break;
            }
        }
        GameController.Instance.RefreshProductOutlines();
    }
}
