/*
 * Sets the attached UISprite's fillAmount; Start applies 0.5, half filled.
 */
using UnityEngine;

public class SpriteFill : MonoBehaviour {
	// デバッグ用スクリプト
	void Start ()
	{
		SetFillAngle(0.5f);
	}
	void Update ()
	{
	}

	public void SetFillAngle(float amount)
	{
		UISprite s = gameObject.GetComponent<UISprite>();
		s.fillAmount = amount;
	}
}
