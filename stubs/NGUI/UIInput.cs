// Stand-in for NGUI's UIInput: no keyboard; it holds the character limit as the scene sets it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public int characterLimit = 0;
}
