/*
 * Shows one ingredient sprite with its animation. Idle plays at once; the other types wait a delay
 * counted down in Update before showing the sprite and playing.
 */
using UnityEngine;

public class FoodStuff : GMonoBehaviour {

	public enum AnimeType
	{
		Idle = 0,
		SetLeft = 1,
		SetRight = 2,
	}

	[SerializeField] private AnimeType currentAnimeType;
	/// <summary>
	/// Indices match the AnimeType values 0, 1 and 2.
	/// </summary>
	private readonly string[] AnimNames = { "FoodStuffIdle","FoodStuffEntryLeft","FoodStuffEntryRight" };

	private Animator mAnimator;
	private UISprite mSprite;
	
	private Animator animator
	{
		get {
			if( mAnimator == null ) {
				mAnimator = this.GetComponent<Animator>();
			}
			return mAnimator;
		}
	}
	
	private UISprite sprite
	{
		get {
			if( mSprite == null ) {
				mSprite = transform.FindChild("TransformObject/Sprite").GetComponent<UISprite>();
			}
			return mSprite;
		}
	}
	
	[SerializeField] private float animationDelaySecond;

	public void Init(int foodstuff_id, AnimeType type, float _animationDelaySecond)
	{
		currentAnimeType = type;
		animationDelaySecond = _animationDelaySecond;


		// The sprite stays hidden until its animation starts.
		sprite.enabled = false;
		// The id is padded to two digits: 7 gives "Material07".
		sprite.spriteName = "Material" + foodstuff_id.ToString("D2");

		if (currentAnimeType == AnimeType.Idle) {
			sprite.enabled = true;
			animator.Play( AnimNames[(int)currentAnimeType] );
			// -1 turns off the countdown in Update.
			animationDelaySecond = -1.0f;
		}
	}


	void Update()
	{
		// A delay of 0 plays on the first frame. Once the value goes below zero, the countdown
		// stops, so the animation starts only once.
		if(animationDelaySecond >= 0.0f)
		{
			animationDelaySecond -= Time.deltaTime;

			//遅延処理が終わってから画像を出す
			if (animationDelaySecond <= 0.0f)
			{
				sprite.enabled = true;
				animator.Play( AnimNames[(int)currentAnimeType] );
			}

			return;
		}
	}
}
