/*
 * Reparents a table object and then restores its previous local position and scale, because
 * assigning transform.parent keeps world-space values and would otherwise change them.
 */
using UnityEngine;

public class BaseTableObject : GMonoBehaviour
{
	/// <summary>
	/// テーブル上のオブジェクトの初期化
	/// </summary>
	/// <param name="parent">置く親</param>
	public virtual void Init( Transform parent , int roomIndex)
	{
		// 現在のローカル位置とスケールを保持したまま、親を付け替える.
		var pos = transform.localPosition;
		var scale = transform.localScale;
		transform.parent = parent;
		transform.localPosition = pos;
		transform.localScale = scale;
	}
}
