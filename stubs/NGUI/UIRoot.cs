// Stand-in for NGUI's UIRoot: holds the maximum height of the virtual screen as the scene sets it.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int maximumHeight = 0;
}
