/*
 * Plays press, release, click and drag-out states on an Animator whose controller is cloned from
 * Resources in Awake; while an attached UIButton is disabled, every handler returns without
 * playing.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour {
	private Animator mButtonAnimator = null;
	private UIButton mUIButton;

	private Animator buttonAnimator {
		get {
			if (mButtonAnimator == null) {
				mButtonAnimator = gameObject.GetComponent<Animator>();
			}
			return mButtonAnimator;
		}
	}

	private void OnClick() {
		// UIButtonが使えない状態なら何もしないで終了
		if (mUIButton != null && !mUIButton.isEnabled) { return; }

		buttonAnimator.Play("ButtonPush");
	}

	private void OnPress(bool isPress)	{
		// UIButtonが使えない状態なら何もしないで終了
		if (mUIButton != null && !mUIButton.isEnabled) { return; }

		if (isPress) {
			buttonAnimator.Play("ButtonPress");

		} else {
			buttonAnimator.Play("ButtonIdle");
		}
	}

	private void OnDragOut() {
		// UIButtonが使えない状態なら何もしないで終了
		if (mUIButton != null && !mUIButton.isEnabled) { return; }
		buttonAnimator.Play("ButtonIdle");
	}

	private void Awake()
	{
		mUIButton = GetComponent<UIButton>();

		Animator animator = gameObject.GetComponent<Animator>();
		// The Animator must exist before buttonAnimator is first read, since that getter only
		// looks the component up and caches it.
		if (!animator) gameObject.AddComponent<Animator>();

		buttonAnimator.runtimeAnimatorController = Instantiate(Resources.Load("Button/ButtonAnimator")) as RuntimeAnimatorController;
	}

}
