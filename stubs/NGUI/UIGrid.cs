// Stand-in for NGUI's UIGrid: Reposition places the active children in order on a grid of fixed cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	//1列(行)の数.0なら折り返さない.
	public int maxPerLine = 0;

	/// <summary>
	/// Places the active children in their order: left to right (or top to bottom when vertical), starting a new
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
			if (arrangement == Arrangement.Horizontal)
			{
				pos.x = along * cellWidth;
				pos.y = -line * cellHeight;
			}
			else
			{
				pos.x = line * cellWidth;
				pos.y = -along * cellHeight;
			}
			child.localPosition = pos;
			++index;
		}
	}
}
