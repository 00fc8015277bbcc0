/*
 * Displays a time penalty with up to three digit sprites, each named "Second" plus its digit.
 * Leading zero digits are hidden, and the minus sprite moves into the slot of the leftmost hidden
 * digit.
 */
using UnityEngine;

public class MinusTimeEffect : MonoBehaviour
{

	private UISprite mOneDigitSprite;
    private UISprite mTwoDigitSprite;
    private UISprite mThreeDigitSprite;
    private UISprite mMinusSprite;

	private UISprite oneDigitSprite
	{
		get
		{
			if( mOneDigitSprite == null )
			{
                mOneDigitSprite = transform.FindChild("OneDigit").GetComponent<UISprite>();
			}

			return mOneDigitSprite;
		}
	}
	
	private UISprite twoDigitSprite
	{
		get
		{
			if( mTwoDigitSprite == null )
			{
                mTwoDigitSprite = transform.FindChild("TwoDigit").GetComponent<UISprite>();
			}
			
			return mTwoDigitSprite;
		}
	}
	
	private UISprite threeDigitSprite
	{
		get
		{
			if( mThreeDigitSprite == null )
			{
                mThreeDigitSprite = transform.FindChild("ThreeDigit").GetComponent<UISprite>();
			}
			
			return mThreeDigitSprite;
		}
	}
	
	private UISprite minusSprite
	{
		get
		{
			if( mMinusSprite == null )
			{
                mMinusSprite = transform.FindChild("MinusSprite").GetComponent<UISprite>();
			}
			
			return mMinusSprite;
		}
	}

	//初期化
	public void Init( int value )
	{
		//1桁目のスプライト
		int oneDigit = value % 10;
		//2桁目のスプライト
		int twoDigit = (value / 10) % 10;
		//3桁目のスプライト
		int threeDigit = (value / 100) % 10;

		// Example: value 7 gives digits 7, 0, 0 and 45 gives 5, 4, 0. Values of 1000 or more keep
		// only the last three digits, so 1234 shows 234.
		oneDigitSprite.spriteName = "Second" + oneDigit;
		twoDigitSprite.spriteName = "Second" + twoDigit;
		threeDigitSprite.spriteName = "Second" + threeDigit;

		// For 45 the hundreds digit is 0, so it is hidden and the minus takes its slot beside the
		// tens digit.
		if(threeDigit <= 0)
		{
			threeDigitSprite.gameObject.SetActive(false);
            minusSprite.transform.localPosition = threeDigitSprite.transform.localPosition;
		}

		// For 7 both upper digits are 0, and this second step replaces the first move by putting
		// the minus in the tens slot.
		if(twoDigit <= 0 && threeDigit <= 0)
		{
			twoDigitSprite.gameObject.SetActive(false);
            minusSprite.transform.localPosition = twoDigitSprite.transform.localPosition;
		}
	}

	/// <summary>
	/// 削除.
	/// </summary>
	public void Delete()
	{
		Destroy(gameObject);
	}
}
