/*
 * Lays out rows of SmartBlock objects across the full camera width and switches them between
 * square and hex arrangement. Start sizes the blocks from the screen and builds the first row.
 * Each switch, started from the context menu or from either on-screen button, calls Switch on
 * every surviving block in turn, 0.01 s apart, passing rowIndex as the number of rows built so
 * far. After the last block it flips isHex and builds one more row, so that row is created in the
 * new mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class SmartBlockController : MonoSingleton<GameController>
{
  public Vector2 screenSize;

  public float blockWidth;
  public float blockPosY = 5.25f;
  public float blockHeight;

	public int numBlocksInRow = 8;

  public int rowIndex;
  public float rowStartX;
  public GameObject smartBlockPrefab;

  public bool isHex;

  List<SmartBlock> smartBlocks = new List<SmartBlock>();

	void Start ()
	{
		screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)));
		screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)));

		// With eight blocks and a view 8 world units wide, blockWidth is 1 and rowStartX is -4 +
		// 0.5 = -3.5, the centre of the leftmost slot.
		var blockSize = screenSize.x;
		blockWidth = blockHeight = blockSize / numBlocksInRow;
		rowStartX = (0 - (blockSize / 2)) + (blockWidth / 2);

		BuildLevelBlocks ();
	}

  [ContextMenu("SetupLevelBlocks")]
  public void SetupLevelBlocks()
  {
    SwitchBlocks();
  }

	void BuildLevelBlocks()
	{
    // Even rows hold numBlocksInRow blocks and odd rows one fewer. Rows 3, 7, 11… start one slot
    // further right. The hex shift is 0 for even rows, -0.5 for rows 3, 7… and +0.5 for rows 1,
    // 5…, measured in block widths.
    var rowWidth = (rowIndex % 2 == 0) ? numBlocksInRow : numBlocksInRow - 1;
    var rowStart = (rowIndex != 0 && (rowIndex + 1) % 4 == 0) ? rowStartX + blockWidth : rowStartX;
    var newRowShiftX = (rowIndex % 2 == 0) ? 0 : ((rowIndex + 1) % 4 == 0) ? -0.5f : 0.5f;

    for (var blockIndex = 0; blockIndex < rowWidth; blockIndex++)
    {
      var blockX = rowStart + (blockWidth * blockIndex);

      var newBlock = Instantiate(smartBlockPrefab, new Vector3(blockX, blockPosY, 0), Quaternion.identity, transform);
      newBlock.transform.localScale *= (blockWidth * 0.95f);

      var smartBlock = newBlock.GetComponent<SmartBlock>();

      smartBlock.shiftToHex.x = newRowShiftX;
      smartBlock.shiftToHex.y = 0.125f;
      smartBlock.shiftToHex *= blockWidth;

      smartBlock.rowIndex = rowIndex;
      smartBlock.blockHeight = blockHeight;
      if (isHex)
      {
        smartBlock.StartAsHex();
      }

      smartBlocks.Add(smartBlock);
    }

    rowIndex++;
	}

  void SwitchBlocks()
  {
    // Drops entries whose objects Unity has destroyed, since those compare equal to null, so
    // DoSwitch never calls into them.
    smartBlocks.RemoveAll(item => item == null);
    StartCoroutine(DoSwitch());
  }

  IEnumerator DoSwitch()
  {
    for (int i = 0; i < smartBlocks.Count; i++)
    {
      smartBlocks[i].numRows = rowIndex;
      smartBlocks[i].Switch();

      yield return new WaitForSeconds(0.01f);
    }

    isHex = !isHex;
    BuildLevelBlocks();
  }

  void OnGUI()
  {
    if (GUILayout.Button("Switch Blocks"))
    {
      SwitchBlocks();
    }
    if (GUILayout.Button("SetupLevelBlocks"))
    {
      SetupLevelBlocks();
    }
  }
}
