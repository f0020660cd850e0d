/*
 * At start, creates a dimmed Stage sprite for the theme named in actveTheme at the grid's
 * mainTopRight point, pushed 8 units back in z, and moves the object tagged Spider just inside
 * that corner. It needs GameGrid.Instance and a Spider-tagged object to exist.
 */
using UnityEngine;
using DG.Tweening;

public class Theme : MonoBehaviour {

  [SerializeField]
  private string[] themes;
  [SerializeField]
  private string actveTheme = "Halloween";

	// Use this for initialization
	void Start () {
    Vector3 topRight = GameGrid.Instance.GetPoint("mainTopRight");
    GameObject spriteGO = new GameObject();
    spriteGO.name = "StageObj";
    spriteGO.transform.parent = GameGrid.Instance.transform;
    spriteGO.transform.position = topRight + new Vector3(0, 0, 8);
    SpriteRenderer spriteRenderer = spriteGO.AddComponent<SpriteRenderer>();
    // Loads from a Resources folder path; if no sprite is found there, the renderer gets null and
    // draws nothing.
    Sprite imageSprite = Resources.Load("Themes/" + actveTheme + "/Stage", typeof(Sprite)) as Sprite;
    spriteRenderer.sprite = imageSprite;
    spriteRenderer.color = new Color32(80, 80, 80, 200);
    spriteRenderer.sortingOrder = -4;

    GameObject spider = GameObject.FindWithTag("Spider");
    spider.transform.position = topRight - new Vector3(1.2f, 1.2f, -5);
    Debug.Log("DAY OF YEAR");
    Debug.Log(System.DateTime.Today.DayOfYear);
	}
}
