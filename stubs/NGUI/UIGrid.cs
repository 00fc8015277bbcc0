// Stand-in for NGUI's UIGrid: Reposition places the active children in order on a grid of fixed cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	//1列(行)の数.0なら折り返さない.
	public int maxPerLine = 0;

	/// <summary>
	/// Places the active children in their order: left to right, starting a new
	/// line after maxPerLine. Inactive children are skipped and leave no gap.
	/// </summary>
	public void Reposition()
	{
		int index = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;

			int along = maxPerLine > 0 ? index % maxPerLine : index;
			int line = maxPerLine > 0 ? index / maxPerLine : 0;
			Vector3 pos = child.localPosition;
			pos.x = along * cellWidth;
			pos.y = -line * cellHeight;
			child.localPosition = pos;
			++index;
		}
	}
}
