/*
 * Sends HTTP requests through Unity's WWW class from one component instance kept in a static
 * field, and gives each request a nonzero id that callers use to poll, read or cancel it. New
 * requests wait in mAddConnects and join the live list at the start of the next Update. Update
 * then checks each live request for completion, error or stalled progress, marks it finished once
 * and fires its callbacks. Kill only queues an id, and the connection is disposed after the
 * polling loop. SetUp must run first; until then the request and query methods return 0, false or
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class CWww : GMonoBehaviour
{
	//---------------------------------------------------------------------
	//Public Class&Def
	//---------------------------------------------------------------------
	public delegate void OnComplete();
	public delegate void OnFinished(string res_str);

	public class Param
	{
		public string mKey = string.Empty;
		public string mVal = string.Empty;

		public Param(string key, string val)
		{
			mKey = key;
			mVal = val;
		}
	};

	//---------------------------------------------------------------------
	//Private Class&Def
	//---------------------------------------------------------------------
	public const uint TIME_OUT_DEF = 15;
	/// <summary>
	/// Record for one request. mIsFinished is set once and never cleared, and Update skips finished
	/// entries, so each callback runs at most once. mTimeOutStart holds Time.realtimeSinceStartup
	/// from the last time progress moved.
	/// </summary>
	private class Connect
	{
		public Connect(uint gid, WWW www, uint time_out_sec)
		{
			mGid = gid;
			mWww = www;
			mTimeOutSec = time_out_sec;
			mTimeOutStart = 0;
		} 
		public uint mGid = 0;
		public WWW mWww = null;
		public bool mIsFinished = false;
		public bool mIsTimeout = false;
		public uint mTimeOutSec = TIME_OUT_DEF;
		public double mTimeOutStart = 0;
		public float mProgress = 0;
		public OnComplete mOnComplete = null;
		public OnFinished mOnFinished = null;
	};

	//---------------------------------------------------------------------
	//Private Menber
	//---------------------------------------------------------------------
	private static CWww mInstance = null;
	private static string mAppVer = null;
	/// <summary>
	/// Copied into each Connect when it is created, so SetTimeOut affects only later requests; a
	/// value of 0 turns the stall timeout off.
	/// </summary>
	private uint mTimeOutSecDef = TIME_OUT_DEF;
	private uint mGenerateGid = 0;
	private List<Connect> mConnects = new List<Connect>();
	/// <summary>
	/// Requests made since the last Update. Keeping them out of mConnects lets a callback issue a
	/// new request while Update is enumerating mConnects.
	/// </summary>
	private List<Connect> mAddConnects = new List<Connect>();
	private List<uint> mKillConnects = new List<uint>();

	//---------------------------------------------------------------------
	//Private Method
	//---------------------------------------------------------------------
	private static GameObject mGoParent = null;
	private int searchIdx(uint gid)
	{
		if (gid == 0)
		{
			return -1;
		}

		for (int i = 0; i < mConnects.Count; i++)
		{
			if (gid == mConnects[i].mGid)
			{
				return i;
			}
		}
		return -1;
	}

	private Connect searchCon(uint gid)
	{
		if (gid == 0)
		{
			return null;
		}

		foreach (Connect con in mConnects)
		{
			if (gid == con.mGid)
			{
				return con;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Increments the counter, wrapping to 1 once it reaches 0xFFFFFFF0, and repeats while a live
	/// connection holds that id. Id 0 is never produced, so 0 can mean failure to callers.
	/// </summary>
	private uint generateGid()
	{
		do
		{
			mGenerateGid++;
			if (mGenerateGid >= 0xFFFFFFF0) mGenerateGid = 1;
		}
		while (searchCon(mGenerateGid) != null);

		return mGenerateGid;
	}

	private Connect createCon(WWW www)
	{
		if (www == null)
		{
			return null;
		}

		uint gid = generateGid();
		Connect con = new Connect(gid, www, mTimeOutSecDef);
		mAddConnects.Add(con);
		
		return con;
	}

	private bool removeCon()
	{
		if (mConnects.Count == 0)
		{
			return false;
		}

		foreach (Connect con in mConnects)
		{
			if (con.mWww != null)
			{
				con.mWww.Dispose();
				con.mWww = null;
			}
		}
		
		mConnects.Clear();

		return true;
	}

	private bool removeCon(uint gid)
	{
		int idx = -1;
		for (int i = 0; i < mConnects.Count; i++)
		{
			if (gid == mConnects[i].mGid)
			{
				idx = i;
				break;
			}
		}
		if (0 <= idx)
		{
			Connect con = mConnects[idx];
			if (con.mWww != null)
			{
				con.mWww.Dispose();
				con.mWww = null;
			}
			mConnects.RemoveAt(idx);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A non-null prms sends a POST form; a null prms sends a plain request with no form. If SetUp
	/// was given an app version and prms has no app_ver key, one is appended: prms {id=5} posts
	/// id=5 followed by app_ver set to the stored version. Returns the new id, or 0 when url is
	/// null.
	/// </summary>
	private uint request(string url, Param[] prms = null, OnComplete on_complete = null, OnFinished on_finished = null)
	{
		if (url == null) return 0;

		WWW www = null;

		if (prms != null)
		{
			//アプリVerが指定されていて、「prms」に「app_ver」が無かったら追加しておく.
			if (!string.IsNullOrEmpty(mAppVer))
			{
				List<Param> prm_l = new List<Param>(prms);
				Param find_prm = prm_l.Find(prm => prm.mKey == "app_ver");
				if (find_prm == null)
				{
					prm_l.Add(new Param("app_ver", mAppVer));
					prms = prm_l.ToArray();
				}
			}

			WWWForm www_form = new WWWForm();
			foreach (Param prm in prms)
			{
				www_form.AddField(prm.mKey, prm.mVal);
			}
			www = new WWW(url, www_form);
		}
		else
		{
			www = new WWW(url);
		}

		Connect con = createCon(www);
		if (con == null)
		{
			return 0;
		}

		con.mProgress = 0;
		// Starts the stall timer at creation, so a request that never reports progress times out
		// mTimeOutSec seconds after this call.
		con.mTimeOutStart = Time.realtimeSinceStartup;
		con.mOnComplete = on_complete;
		con.mOnFinished = on_finished;

		return con.mGid;
	}

	private bool isFinished(uint gid)
	{
		Connect con = searchCon(gid);
		if (con == null) con = mAddConnects.Find(c => c.mGid == gid);
		// An unknown or killed gid counts as finished, so a polling loop on a stale id ends. A gid
		// still staged in mAddConnects counts as not finished.
		if (con == null || con.mWww == null) return true;

		return con.mIsFinished;
	}

	/// <summary>
	/// Like isTimeout, this looks only in mConnects, so a request issued in the current frame is
	/// not found until the next Update.
	/// </summary>
	private WWW getWww(uint gid)
	{
		Connect con = searchCon(gid);
		if (con == null) return null;

		return con.mWww;
	}

	private bool isTimeout(uint gid)
	{
		Connect con = searchCon(gid);
		if (con == null) return false;

		return con.mIsTimeout;
	}

	/// <summary>
	/// Returns null until Update has marked the request finished and the WWW reports isDone, so a
	/// timed-out request gives null as long as its WWW is not done.
	/// </summary>
	private string getText(uint gid)
	{
		Connect con = searchCon(gid);
		if (con == null || con.mWww == null || !con.mIsFinished) return null;
		if (!con.mWww.isDone) return null;

		return con.mWww.text;
	}

	private byte[] getBytes(uint gid)
	{
		Connect con = searchCon(gid);
		if (con == null || con.mWww == null || !con.mIsFinished) return null;
		if (!con.mWww.isDone) return null;

		return con.mWww.bytes;
	}

	//=====================================================================
	//MonoBehaviour Function
	//=====================================================================
	void Awake()
	{
		// The first instance to wake becomes the singleton; any later one removes only its own
		// component, leaving its GameObject in place.
		if (mInstance == null)
		{
			mInstance = this;

			mConnects.Clear();
			mAddConnects.Clear();
			mKillConnects.Clear();
		}
		else
		{
			Destroy(this);
			return;
		}

		return ;
	}

	void Update()
	{
		if (mAddConnects.Count != 0)
		{
			foreach (Connect con in mAddConnects)
			{
				mConnects.Add(con);
			}
			mAddConnects.Clear();
		}

		if (mConnects.Count > 0)
		{
			foreach (Connect con in mConnects)
			{
				if (con.mIsFinished)
				{
				}
				else
				{
					if (con.mWww != null && con.mWww.error == null && !con.mWww.isDone)
					{
						// Progress is compared in tenths. 0.12 and 0.14 both round to 1, so the
						// timer keeps running, while 0.16 rounds to 2 and restarts it. With
						// mTimeOutSec 15 and no such step for 15 real seconds, the request is
						// marked timed out and finished.
						if (con.mTimeOutSec != 0)
						{
							//進捗情報が10%以上変わっていたら時間を更新する.
							if (Mathf.RoundToInt(con.mProgress * 10) != Mathf.RoundToInt(con.mWww.progress * 10))
							{
								con.mProgress = con.mWww.progress;
								con.mTimeOutStart = Time.realtimeSinceStartup;
							}
							else
							{
								if (Time.realtimeSinceStartup >= con.mTimeOutStart + con.mTimeOutSec)
								{
									con.mIsTimeout = true;
									con.mIsFinished = true;
								}
							}
						}
					}
					else
					{
						con.mIsFinished = true;
					}

					if (con.mIsFinished)
					{
						//通信完了時の処理.
						if (con.mOnComplete != null)
						{
							con.mOnComplete();
						}

						// The handler gets the response text when the WWW is done, and an empty
						// string otherwise, as after a timeout.
						if (con.mOnFinished != null)
						{
							if (con.mWww != null && con.mWww.isDone)
							{
								con.mOnFinished(con.mWww.text);
							}
							else
							{
								con.mOnFinished(string.Empty);
							}
						}
					}
				}
			}

			//停止要求があった処理をkillする.
			if (mKillConnects.Count > 0)
			{
				// Queued kills dispose and drop their connections only after every callback of
				// this frame has run, and the queue is processed only while mConnects is
				// non-empty.
				foreach (uint gid in mKillConnects)
				{
					removeCon(gid);
				}
				mKillConnects.Clear();
			}
		}

		return ;
	}

	void OnDestroy()
	{
		if (mInstance == this) dispose();
	}

	//=====================================================================
	//Public Method
	//=====================================================================
	//破棄
	private static void dispose()
	{
		if (mInstance != null)
		{
			// Clears the connection list before the component is destroyed. The component Destroy
			// is deferred by Unity, so its OnDestroy runs later, when mInstance no longer refers
			// to it.
			mInstance.removeCon();
		}
					
		if (mInstance != null)
		{
			mInstance.removeCon ();
			GameObject.Destroy(mInstance);
			mInstance = null;
		}

		if (mGoParent == null) return;

		CWww www = mGoParent.GetComponent<CWww>();
		if (www != null)
		{
			GameObject.Destroy(www);
		}
		mGoParent = null;
	}
	
	//構築
	public static void SetUp(GameObject script_go, string app_ver = null)
	{
		if (!script_go) return;

		//破棄を実行.
		CWww prev = mInstance;
		dispose();

		//まずは指定のゲームオブジェクトに既にアタッチされているスクリプトを取得.
		mInstance = script_go.GetComponent<CWww>();
		// 破棄待ちの旧インスタンスは使わない(残すと新しいスクリプトのAwakeが自分を破棄する).
		if (mInstance == prev) mInstance = null;
		if (!mInstance)
		{
			//アタッチされていなかったらアタッチを試みる.
			mInstance = script_go.AddComponent<CWww>();
		}
		if (!mInstance)
		{
			//スクリプトアタッチに失敗していたら終了.
			return;
		}

		//情報を覚えておく.
		mGoParent = script_go;
		mAppVer = app_ver;
		
		return;
	}

	//タイムアウト秒数指定
	public static void SetTimeOut(uint sec = 0)
	{
		if (mInstance == null)
		{
			return;
		}
		mInstance.mTimeOutSecDef = sec;
	}

	//リクエスト発行
	public static uint Request(string url, Param[] prms = null, OnComplete on_complete = null)
	{
		// Returns the id to poll with, or 0 when SetUp has not run or url is null.
		if (mInstance == null) return 0;

		return mInstance.request(url, prms, on_complete, null);
	}
	public static uint Request(string url, Param[] prms, OnFinished on_finished)
	{
		if (mInstance == null) return 0;
		
		return mInstance.request(url, prms, null, on_finished);
	}

	//リクエスト停止
	public static bool Kill(uint gid)
	{
		if (mInstance == null) return false;
				
		// The request is not stopped at once: the id is only queued, and its callbacks can still
		// fire in the Update that removes it. After that, IsFinished reports true for the id.
		mInstance.mKillConnects.Add(gid);
		
		return true;
	}

	//通信が完了しているか取得.
	public static bool IsFinished(uint gid)
	{
		if (mInstance == null) return false;
		
		return mInstance.isFinished(gid);
	}

	//通信情報を取得(完了している事が前提)
	public static WWW GetWww(uint gid)
	{
		if (mInstance == null) return null;
		return mInstance.getWww(gid);
	}

	//通信がタイムアウトしたかを取得.
	public static bool IsTimeout(uint gid)
	{
		if (mInstance == null) return false;

		return mInstance.isTimeout(gid);
	}

	//通信結果文字列を取得(完了している事が前提)
	public static string GetText(uint gid)
	{
		if (mInstance == null) return null;
		return mInstance.getText(gid);
	}

	//通信結果バイナリを取得(完了している事が前提)
	public static byte[] GetBytes(uint gid)
	{
		if (mInstance == null) return null;
		return mInstance.getBytes(gid);
	}
}
