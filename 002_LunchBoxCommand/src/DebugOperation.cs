/*
 * Debug readout that formats a transform's local position, rotation and scale into one label, and
 * raw input and placement values into a second label, one value per line.
 */
using UnityEngine;

public class DebugOperation : MonoBehaviour
{
	[SerializeField]
	private UILabel operationTransformLabel;

	[SerializeField]
	private UILabel unko;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	public void SetOperationTransform(Transform transform)
	{
		string str = "Pos  :" + transform.localPosition + "\n";
		// localRotation prints as a quaternion, not as Euler angles.
		str += "Rot  :" + transform.localRotation + "\n";
		str += "Scale:" + transform.localScale + "\n";
		this.operationTransformLabel.text = str;
	}

	public void SetOperation(Vector2 rawRect, Vector3 inputMouse, Vector3 mousePos, float scale, Vector3 buttonPos, float rot)
	{
		string str = "rawRect  :" + rawRect + "\n";
		str += "inputMouse:" + inputMouse + "\n";
		str += "mousePos :" + mousePos + "\n";
		str += "scale    :" + scale + "\n";
		str += "buttonPos:" + buttonPos + "\n";
		str += "rot      :" + rot;
		this.unko.text = str;
	}
}
