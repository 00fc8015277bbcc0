/*
 * Tweens one GameObject's local position and scale linearly from start values to target values
 * after a delay. SetTarget must be called first: it stores the endpoints and timings, resets the
 * timer and snaps the object to the start values. The caller then calls IsAnimationFinish once per
 * frame, which both advances the tween and reports completion. CheckPlayStartTrigger, read after
 * that call, is true only on the frame playback began.
 */
using UnityEngine;

/**
 * ポップアップアニメーションクラス
 */
public class HomeAnimationManager
{
	// アニメーション対象オブジェクト.
	GameObject animationObject;

	//アニメーションの位置の数値
	Vector2 popupStartPosition = new Vector2(0, 0);
	Vector2 popupTargetPosition = new Vector2(0, 0);

	//アニメーションのスケール数値
	Vector2 popupStartScale = new Vector2(0, 0);
	Vector2 popupTargetScale = new Vector2(0, 0);

	// 現在時間.
	float currentTime = 0f;
	// スタートまでにかかる待ち時間.
	float startDelay = 0f;
	// 完了までにかかる時間.
	float animationTime = 0f;
	// アニメーション再生中フラグ.
	bool isAnimationPlay;
	bool isAnimationPlayPrev;

	/**
	 * アニメーション対象指定.
	 */
	public void SetTarget(GameObject gameObject, Vector2 startPosition, Vector2 targetPosition, Vector2 startScale, Vector2 targetScale, float second, float delay)
	{
		// アニメーション対象オブジェクトを登録.
		animationObject = gameObject;
		// アニメーションにかかる時間をセット.
		animationTime = second;
		// スタートまでにかかる時間をセット.
		startDelay = delay;

		//Positionの値をセット
		popupStartPosition = startPosition;
		popupTargetPosition = targetPosition;

		//popupStartScaleの値をセット
		popupStartScale = startScale;
		popupTargetScale = targetScale;

		// 時間をリセット.
		currentTime = 0;
		// 位置とスケールを開始値に.
		Transform t = animationObject.transform;
		// Assigning a Vector2 to localPosition and localScale sets the z component to 0.
		t.localPosition = popupStartPosition;
		t.localScale = popupStartScale;
		// アニメーション再生中フラグをオフ.
		isAnimationPlay = false;
		isAnimationPlayPrev = false;
	}

	/**
	 * アニメーションが終了したかどうか.
	 */
	public bool IsAnimationFinish()
	{
		// Stores last frame's flag so CheckPlayStartTrigger can detect the false-to-true change.
		isAnimationPlayPrev = isAnimationPlay;

		bool finishFrag = false;
		if (currentTime >= startDelay)
		{
			isAnimationPlay = true;
			Transform t = animationObject.transform;
			// Example: delay 0.5, duration 1.0, currentTime 1.0 gives lerpTime 0.5, halfway
			// between start and target; once it reaches 1 it is clamped and completion is
			// reported.
			float lerpTime = (currentTime - startDelay) / animationTime;
			if (lerpTime >= 1f)
			{
				lerpTime = 1f;
				finishFrag = true;
			}

			// 指定秒かけて位置を大きくする.
			t.localPosition = Vector2.Lerp(popupStartPosition, popupTargetPosition, lerpTime);
			t.localScale = Vector2.Lerp(popupStartScale, popupTargetScale, lerpTime);

		}
		// Time advances after the transform is applied, so the first call evaluates at time 0.
		currentTime += Time.deltaTime;

		return finishFrag;
	}

	public bool CheckPlayStartTrigger()
	{
		// isAnimationPlay is reset to false only in SetTarget, so this is true once per SetTarget,
		// on the first call at or past the delay.
		return !(isAnimationPlayPrev == isAnimationPlay);
	}
}
