/*
 * A MonoBehaviour with only an empty constructor and no other behaviour.
 */
using UnityEngine;

public class Divinations : MonoBehaviour
{
	public Divinations()
	{

	}
}
