// Stand-in for NGUI's UITable: Reposition places the active children in order, each as wide and high as its widget.
using UnityEngine;

public class UITable : MonoBehaviour
{
	//1行の数.0なら折り返さない.
	public int columns = 0;
	public Vector2 padding = Vector2.zero;

	/// <summary>
	/// Places the active children left to right, each after the previous one's width plus padding, starting a new row
	/// after columns children, below the highest of the row. Inactive children are skipped and leave no gap.
	/// </summary>
	public void Reposition()
	{
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int column = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;

			UIWidget widget = child.GetComponent<UIWidget>();
			float w = widget ? widget.width : 0f;
			float h = widget ? widget.height : 0f;

			Vector3 pos = child.localPosition;
			pos.x = x + padding.x + w * 0.5f;
			pos.y = y - padding.y - h * 0.5f;
			child.localPosition = pos;

			x += w + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, h + padding.y * 2f);
			if (columns > 0 && ++column >= columns)
			{
				column = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
	}
}
