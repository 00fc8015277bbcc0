/*
 * Plays named Animator states and sound effects for one cookware. AnimatorPlay turns the enum into
 * a state name and stores it in animatorName, which the Is checks compare. PlayAnimStartCooking
 * can defer the start animation as a request that Update plays when its wait ends. Init must run
 * first, because it fetches the Animator that every play call uses, and sounds are looked up under
 * mPrefabName.
 */
using UnityEngine;

public class MainCookWareAnim : GMonoBehaviour {

	public enum AnimeType {
		None
		, Idle
		, CookingStart
		, CookingFinish
		, EggGet
		, Cooking
		, Cooked
	};
	private AnimeType currentAnimeType = AnimeType.None;
	private AnimeType requestAnimeType = AnimeType.None;
	/// <summary>
	/// -1 means no deferred request is pending.
	/// </summary>
	private float     requestWaitSecond;
	[SerializeField] protected string mPrefabName;

	private Animator animator;
	private string animatorName;

	void Awake() {
		currentAnimeType = AnimeType.None;
		requestAnimeType = AnimeType.None;
		requestWaitSecond = -1.0f;
	}

	// Update is called once per frame
	void Update()
	{
		if( requestWaitSecond >= 0.0f ) {
			requestWaitSecond -= Time.deltaTime;
			if( requestWaitSecond <= 0.0f ) {
				requestWaitSecond = -1.0f;

				// The deferred animation is skipped if it is already the current one. Only
				// CookingStart also plays the egg sound.
				if( currentAnimeType != requestAnimeType ) {
					AnimatorPlay( requestAnimeType );
					if(requestAnimeType == MainCookWareAnim.AnimeType.CookingStart) {
						globalObject.soundManager.PlaySE( SoundManager.eSEName.egg_jump.ToString() );
					}
				}
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="prefab_name">プレハブ名.</param>
	public virtual void Init(string prefab_name) {
		mPrefabName = prefab_name;
		animator = this.GetComponent<Animator>();
	}

	/// <summary>
	/// False until a play call maps to a named state.
	/// </summary>
	public bool	IsValid()		{ return (animatorName != null); }
	public bool	IsIdle()		{ return (animatorName == "Idle")			? true : false; }
	public bool	IsStartCooking(){ return (animatorName == "CookingStart")	? true : false; }
	public bool	IsCooking()		{ return (animatorName == "Cooking")		? true : false; }
	public bool	IsCooked()		{ return (animatorName == "Cooked")			? true : false; }

	public virtual void PlayAnimIdle()
	{
		AnimatorPlay( MainCookWareAnim.AnimeType.Idle );
	}

	public virtual void PlayAnimStartCooking(float requestWaitSecond = 0.0f)
	{
		// A positive wait defers the start; zero or less plays now with its sound. An immediate
		// call does not clear a request already pending.
		if(requestWaitSecond > 0.0f) {
			this.requestWaitSecond = requestWaitSecond;
			this.requestAnimeType = MainCookWareAnim.AnimeType.CookingStart;
		}
		else {
			AnimatorPlay( MainCookWareAnim.AnimeType.CookingStart );
			globalObject.soundManager.PlaySE( SoundManager.eSEName.egg_jump.ToString() );
		}
	}

	public virtual void StartCookingAnim_Finished() {
	}


	public virtual void PlayAnimCookingFinish()
	{
		AnimatorPlay( MainCookWareAnim.AnimeType.CookingFinish );
	}

	public virtual void CookingFinishAnim_Finished() {
	}

	public virtual void PlayAnimEggGet()
	{
		Debug.Log( "MainCookWareAnim/Cooking" + mPrefabName );
		AnimatorPlay( MainCookWareAnim.AnimeType.EggGet );
	}

	public virtual void PlayAnimCooking()
	{
		AnimatorPlay( MainCookWareAnim.AnimeType.Cooking );
	}

	/// <summary>
	/// Does nothing while layer 0 is still in the CookingFinish state.
	/// </summary>
	public virtual void PlayAnimCooked()
	{
		// CookingFinishから分岐してくるためCookingFinishのアニメ再生中は流れないようにする.
		if( animator.GetCurrentAnimatorStateInfo(0).IsName("CookingFinish") ) {
			return;
		}
		AnimatorPlay( MainCookWareAnim.AnimeType.Cooked );
	}

	public void PlayCookingSE()
	{
		globalObject.soundManager.PlaySEinAB( mPrefabName, "Cooking" );
	}

	public void PlayCookingFinishSE()
	{
		globalObject.soundManager.PlaySEinAB( mPrefabName, "Cook_Finish" );
	}

	public void OpenMicrowavePlaySE() {
		globalObject.soundManager.PlaySEinAB(mPrefabName, "Cooking");
	}

	private void AnimatorPlay( MainCookWareAnim.AnimeType animeType ) {
		string stateName = null;
		switch( animeType ) {
		case MainCookWareAnim.AnimeType.Idle: stateName = "Idle"; break;
		case MainCookWareAnim.AnimeType.CookingStart: stateName  = "CookingStart"; break;
		case MainCookWareAnim.AnimeType.CookingFinish: stateName = "CookingFinish"; break;
		case MainCookWareAnim.AnimeType.EggGet: stateName = "EggGet"; break;
		case MainCookWareAnim.AnimeType.Cooking: stateName = "Cooking"; break;
		case MainCookWareAnim.AnimeType.Cooked: stateName = "Cooked"; break;
		}
		// The name and type are recorded even when no state matches, so None sets animatorName to
		// null.
		animatorName = stateName;
		currentAnimeType = animeType;

		// Types without a state name play nothing.
		if( stateName != null ) {
			animator.Play( stateName );
		}
	}

	public void AnimatorStop()
	{
		// Stopping means switching to Idle.
		AnimatorPlay( MainCookWareAnim.AnimeType.Idle );
	}
}
