/*
 * Shows a calorie number as digit sprites, turning on one child named n_digit for each decimal
 * place counted from the ones place; zero or below shows a single 0.
 */
using UnityEngine;

public class Calory : MonoBehaviour
{
	public Calory()
	{
		
	}

	public void Init(int num)
	{
		if (num <= 0)
		{
			UISprite s = transform.FindChild("Grid/1_digit").GetComponent<UISprite>();
			s.gameObject.SetActive(true);
			s.spriteName = "BentoCalorie0";
			return;
		}

		// Digit count, e.g. 12345 gives 5. At i=3 the digit is 12345 % 1000 = 345, then 345 / 100
		// = 3, and at i=4 the 3_camma child is also shown.
		int keta = (int)Mathf.Log10(num) + 1;
		for (int i = 1; i <= keta; i++)
		{
			//カンマ表示
			if (i % 4 == 0)
				transform.FindChild("Grid/" + (i - 1) + "_camma").gameObject.SetActive(true);

			UISprite s = transform.FindChild("Grid/" + i + "_digit").GetComponent<UISprite>();
			s.gameObject.SetActive(true);
			
			//数値取得
			int n = num % (int)Mathf.Pow(10, i);
			if(i > 1) n = n / (int)Mathf.Pow(10, i-1);

			s.spriteName = "BentoCalorie" + n;


		}
	}

	void Start ()
	{
		
	}
}
