// Stand-in for NGUI's UIDragScrollView: no dragging is read; callers only turn it on and off.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
