/*
 * Shows a rotating ticker of active item-boost messages, each followed by its remaining time.
 * ItemUsedRoot keeps one Message per boost still running at Init; Update alternates between IDLE,
 * where the current message shows for mDisplayTime seconds, and CHANGE, where the next message is
 * chosen and swapped in after mMoveTime seconds. Expired messages are dropped at each change, and
 * the ticker hides when none remain. Each ItemMessage label redraws every frame so its countdown
 * stays live.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemMessage : MonoBehaviour
{
	private UILabel mLabelMessage;
	private UILabel labelMessage{
		get{
			if(mLabelMessage == null){
				mLabelMessage = GetComponent<UILabel> ();
			}
			return mLabelMessage;
		}
	}

	private ItemUsedRoot.Message mMessage;

	// Update is called once per frame
	void Update ()
	{
		if (mMessage != null) {
			labelMessage.text = mMessage.mText + GDUtillity.GetDistanceTime (GameCtrl.GetNowDateTime(), mMessage.mEndTime);
		}
	}

	public void SetMessage (ItemUsedRoot.Message message)
	{
		if (message == null) {
			// A null message shows a placeholder and stops the per-frame redraw.
			labelMessage.text = "ないよ";
		}
		mMessage = message;
	}
}

public class ItemUsedRoot : GMonoBehaviour 
{
	public class Message
	{
		public bool mTimeDisp;
		public string mText;
		public bool mDisplay;
		public DateTime mEndTime = DateTime.MinValue;

		public bool IsOver (DateTime now)
		{
			// Counts as expired once the end time is reached.
			return mEndTime <= now;
		}
	}
	private GameObject mAnimeObj;
	private GameObject animeObj {
		get {
			if(mAnimeObj == null){
				mAnimeObj = gameObject.GoFindChild ("ItemUsed");
			}
			return mAnimeObj;
		}
	}

	private ItemMessage mMessageLabel;

	private ItemMessage messageLabel {
		get {
			if(mMessageLabel == null){
				mMessageLabel = gameObject.ComponentFindChild<ItemMessage> ("ItemUsed/TransformObject/Panel(32)ItemMessage/Grid/CurrentItemMessage");
			}
			return mMessageLabel;
		}
	}

	private ItemMessage mNextMessageLabel;
	private ItemMessage nextMessageLabel {
		get {
			if(mNextMessageLabel == null){
				mNextMessageLabel = gameObject.ComponentFindChild<ItemMessage> ("ItemUsed/TransformObject/Panel(32)ItemMessage/Grid/NextItemMessage");
			}
			return mNextMessageLabel;
		}
	}

	[SerializeField] private bool mIsEnable = false;

	/// <summary>
	/// Seconds a message stays before the change starts; mMoveTime is the seconds until the swap,
	/// so each message cycles in about 4 seconds.
	/// </summary>
	private float mDisplayTime = 3;
	private float mMoveTime = 1;
	
	private List<Message> mMessages;

	public void Init(){
		mIsEnable = false;
		animeObj.SetActive (false);
		mMessages = new List<Message> ();
		g2User.Data userData = g2User.GetUserData ();
		if (userData.mGetTapItemUseTime > GameCtrl.GetNowDateTime ()) {
			AddItemMessage (StaticDataLoader.GetCommonTextByKey ("tap_gp_boost_text"), userData.mGetTapItemUseTime);
		}
		if (userData.mGetRareSerifRateItemTime > GameCtrl.GetNowDateTime ()) {
			AddItemMessage (StaticDataLoader.GetCommonTextByKey ("rare_serif_boost_text"), userData.mGetRareSerifRateItemTime);
		}
		if (userData.mGetHideSeekRateItemTime > GameCtrl.GetNowDateTime ()) {
			AddItemMessage (StaticDataLoader.GetCommonTextByKey ("hide_seek_boost_text"), userData.mGetHideSeekRateItemTime);
		}
		if (userData.mGetSoySauceHeavenItemTime > GameCtrl.GetNowDateTime ()) {
			AddItemMessage (StaticDataLoader.GetCommonTextByKey ("soy_sauce_heaven_boost_text"), userData.mGetSoySauceHeavenItemTime);
		}
		if (userData.mGetEventPointUpItemTime > GameCtrl.GetNowDateTime ()) {
			AddItemMessage (StaticDataLoader.GetCommonTextByKey ("event_point_up_text"), userData.mGetEventPointUpItemTime);
		}
	}

	public void AddItemMessage(string message, DateTime endTime)
	{
		if (mMessages == null) {
			mMessages = new List<Message> ();
		}

		Message mes = new Message ();
		mes.mText = message;
		mes.mEndTime = endTime;
		mes.mDisplay = false;
		// The first message becomes current at once and restarts the cycle in IDLE with the timer
		// at 0; later messages only join the list.
		if (mMessages.Count == 0) {
			mCurrentMessage = mes;
			messageLabel.SetMessage (mCurrentMessage);
			mIsEnable = true;
			animeObj.SetActive (true);

			m_eState = eState.IDLE;
			mNowTime = 0;
		}
		mMessages.Add (mes);
	}

	private Message mCurrentMessage;
	private Message mNextMessage;
	private void ChangeMessage(){
		mCurrentMessage.mDisplay = true;
		// Expired entries are removed before choosing the next one, so an expired message is never
		// picked.
		RemoveMessages ();
		if (mMessages.Count <= 0) {
			mIsEnable = false;
			animeObj.SetActive (false);
		} else {
			// Next is the entry after current, wrapping to 0; if current just expired, IndexOf
			// gives -1 and the next is index 0.
			int idx = mMessages.IndexOf(mCurrentMessage);
			idx++;
			if (idx >= mMessages.Count) {
				idx = 0;
			}
			mNextMessage = mMessages [idx];
			// With only the current message left there is no next, so the swap leaves it in place.
			if(mNextMessage == mCurrentMessage){
				mNextMessage = null;
			}
			nextMessageLabel.SetMessage (mNextMessage);
		}
	}

	private void RemoveMessages(){
		DateTime now = GameCtrl.GetNowDateTime ();
		for(int idx = mMessages.Count - 1; idx >= 0; idx--){
			if(mMessages[idx].IsOver(now)){
				mMessages.RemoveAt (idx);
			}
		}
	}

	private void SwapMessage(){
		// Only swaps when a different next message was chosen; the next label is cleared after the
		// swap.
		if (mNextMessage != null && mCurrentMessage != mNextMessage) {
			mCurrentMessage = mNextMessage;
			mNextMessage = null;
			nextMessageLabel.SetMessage (null);
			messageLabel.SetMessage (mCurrentMessage);
		}
	}

	private enum eState{
		IDLE,
		CHANGE,
	}

	[SerializeField] private eState m_eState;
	private float mNowTime;
	
	// Update is called once per frame
	public void Update ()
	{
		if (mIsEnable == false)	return;
		mNowTime += Time.deltaTime;
		switch (m_eState) {
		case eState.CHANGE:
			if (mMoveTime <= mNowTime) {
				m_eState = eState.IDLE;
				mNowTime = 0;
				SwapMessage ();
			}
			break;
		case eState.IDLE:
			if(mDisplayTime <= mNowTime) {
				ChangeMessage();
				m_eState = eState.CHANGE;
				mNowTime = 0;
			}
			break;
		}
	}

	public bool CheckItemEnable()
	{
		return mIsEnable;
	}
}
