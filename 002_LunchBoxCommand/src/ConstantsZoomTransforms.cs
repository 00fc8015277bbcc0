/*
 * Shared read-only default position (zero) and scale (one) vectors.
 */
using UnityEngine;

public class ConstantsZoomTransforms {
	public static readonly Vector3 MainPos = Vector3.zero;
	public static readonly Vector3 MainScale = Vector3.one;
}
