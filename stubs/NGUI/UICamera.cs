// Stand-in for NGUI's UICamera: no input is read; it holds the world position of the last touch, which the
// start or a test sets before it sends a tap message.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Vector3 lastWorldPosition = Vector3.zero;
}
