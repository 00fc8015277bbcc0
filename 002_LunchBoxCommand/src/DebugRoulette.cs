using UnityEngine;

/// <summary>
/// Roulette result hooks with empty bodies.
/// </summary>
public class DebugRoulette : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Success()
	{
	}

	public void Failed()
	{
	}

	public void Parupunte()
	{

	}
}
