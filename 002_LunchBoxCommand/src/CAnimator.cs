/*
 * Static helpers that look up the Animator on a given GameObject and forward one call to it:
 * enable or disable it, play, cross-fade, set a bool parameter, change speed or update mode, or
 * read the current state's length and position. Each method first rejects a null or destroyed
 * object and one without an Animator, returning false, 0 or 1 instead of throwing. Reads use layer
 * 0; play calls pass layer -1. GoIsPlayFinished builds on GoGetPlayPosition, so that method's
 * fallback of 1 makes a missing object or Animator count as finished.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// アニメーター.
/// </summary>
public class CAnimator
{
	/// <summary>
	/// 指定したゲームオブジェクトのアニメーションを ON/OFF する.
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <param name="is_enable">true/false</param>
	/// <returns>true/false</returns>
	static	public	bool	SetEnable( GameObject go, bool is_enable )
	{
		// `!go` uses Unity's overloaded bool conversion, so a destroyed object is rejected as well
		// as a null one.
		if ( !go ) return false;

		Animator anim;
		anim = go.GetComponent<Animator>();
		if ( anim == null ) return false;

		anim.enabled = is_enable;
		return true;
	}
	
	/// <summary>
	/// 指定したゲームオブジェクトの再生時間
	/// </summary>
	static	public	float	GoGetPlayTime( GameObject go )
	{
		if( !go ) return 0.0f;

		Animator anim;
		anim = go.GetComponent<Animator>();
		if( anim == null ) return 0.0f;

		// Length in seconds of the current state on layer 0 only; other layers are not looked at.
		return anim.GetCurrentAnimatorStateInfo(0).length;
	}
	
	/// <summary>
	/// 指定したゲームオブジェクトのアニメを再生する.
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <param name="state_name">再生するアニメステート名</param>
	/// <param name="normalized_time">再生開始位置.速度に影響されないスケールを使用して指定.デフォルト=-inf:"前回"</param>
	/// <returns>true/false</returns>
	static	public	bool	GoPlay( GameObject go, string state_name, float normalized_time = float.NegativeInfinity )
	{
		if( !go || string.IsNullOrEmpty( state_name ) ) return false;

		Animator anim;
		anim = go.GetComponent<Animator>();
		if( anim == null ) return false;

		// Layer -1 lets the Animator play the first state with this name on any layer.
		anim.Play( state_name, -1, normalized_time );
		return true;
	}
	
	/// <summary>
	/// 指定したゲームオブジェクトのアニメを直接ブレンドしながら再生する.
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <param name="state_name">再生するアニメステート名</param>
	/// <param name="transition_duration">除法ブレンド時間(sec) デフォルト=0.2sec</param>
	/// <param name="normalized_time">再生開始位置.速度に影響されないスケールを使用して指定.デフォルト=-inf:"前回"</param>
	/// <returns>true/false</returns>
	static	public	bool	GoPlayCrossFade( GameObject go, string state_name, float transition_duration = 0.2f, float normalized_time = float.NegativeInfinity )
	{
		if( !go || string.IsNullOrEmpty( state_name ) ) return false;

		Animator anim;
		anim = go.GetComponent<Animator>();
		if( anim == null ) return false;

		// Blends from the current state into state_name over transition_duration seconds, with
		// layer -1 as in GoPlay.
		anim.CrossFade( state_name, transition_duration, -1, normalized_time );
		return true;
	}

	/// <summary>
	/// 指定したゲームオブジェクトのAnimatorに設定された _bool_ state_name にtrueを設定し,  
	/// Transition を伴った再生を行う.
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <param name="state_name">設定するstate名</param>
	/// <returns>true/false</returns>
	static	public	bool	GoChangeState( GameObject go, string state_name )
	{
		if( !go || string.IsNullOrEmpty( state_name ) ) return false;

		Animator anim;
		anim = go.GetComponent<Animator>();
		if( anim == null ) return false;

		// The name is used as a bool parameter, not a state, so a change only happens through a
		// transition the controller has on it; nothing in this class sets it back to false.
		anim.SetBool( state_name, true );
		return true;
	}


	/// <summary>
	/// 指定したゲームオブジェクトのアニメ再生位置を取得する.(0.0f - 1.0f)
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <returns>0.0f - 1.0f</returns>
	static	public	float	GoGetPlayPosition( GameObject go )
	{
		// Returns 1 when nothing can be read, so GoIsPlayFinished reports a missing object or
		// Animator as finished.
		if( !go ) return 1.0f;

		Animator anim;
		anim = go.GetComponent<Animator>();
		if( anim == null ) return 1.0f;

		AnimatorStateInfo state;
		state = anim.GetCurrentAnimatorStateInfo( 0 );
		// On looping states normalizedTime keeps growing, for example 2.3 after two full loops;
		// the modulo keeps only the fraction 0.3, so a loop never reaches 1 here.
		if( state.loop ) return state.normalizedTime % 1.0f;
		// Non-looping states can pass 1 and are returned unchanged, which the >= test in
		// GoIsPlayFinished accepts.
		return state.normalizedTime;
	}
	
	/// <summary>
	/// 指定したゲームオブジェクトのアニメが終了しているか.<br/>
	/// ※ ループアニメは再生位置が周期ごとに 0 に戻るため判別できない.
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <returns>true/false</returns>
	static	public	bool	GoIsPlayFinished( GameObject go )
	{
		float time = GoGetPlayPosition( go );
		if( time >= 1.0f ) return true;
		return false;
	}
	
	/// <summary>
	/// 指定したゲームオブジェクトのAnimatorの再生速度を指定する.
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <param name="speed">倍率</param>
	/// <param name="is_children">子を含むか</param>
	/// <returns>true/false</returns>
	static	public	bool	GoSetSpeed( GameObject go, float speed, bool is_children = false )
	{
		if( !go ) return false;

		List<Animator>	go_list = new List<Animator>();

		if( is_children )
		{
			// The true argument includes inactive children, and the root's own Animator is part of
			// the result too.
			Animator[] children = go.GetComponentsInChildren<Animator>( true );
			if( children != null )
			{
				go_list = new List<Animator>( children );
			}
		} else
		{
			Animator animator = go.GetComponent<Animator>();
			if( animator != null )
			{
				go_list.Add( animator );
			}
		}

		// False only when no Animator was found; otherwise every one found gets the same speed.
		if( go_list.Count == 0 ) return false;	// 見つからなかった.

		go_list.ForEach( anim =>
		{
			anim.speed = speed;
		} );

		return true;
	}
	
	/// <summary>
	/// タイムスケール(Time.timeScale)を影響させるか.
	/// </summary>
	/// <param name="go">ゲームオブジェクトインスタンス</param>
	/// <param name="is_enable">true/false</param>
	/// <returns>true/false</returns>
	static	public	bool	GoEnablePlayTimeScale( GameObject go, bool is_enable )
	{
		if( !go ) return false;

		Animator anim;
		anim = go.GetComponent<Animator>();
		if( anim == null ) return false;

		// trueでTime.timeScaleに依存.falseだと依存しない.
		if( is_enable )
		{
			// Normal follows Time.timeScale, so a timeScale of 0 freezes the animation;
			// UnscaledTime keeps it running in real time, for example while the game is paused.
			anim.updateMode = AnimatorUpdateMode.Normal;
		} else
		{
			anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
		return true;
	}
}
