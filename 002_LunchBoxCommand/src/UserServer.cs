/*
 * Handles the user start-up calls: creating a user, loading user data, syncing the server clock
 * and syncing data versions. ReqCreateUserData sends an empty uid and stores the uid the server
 * returns, both in a file and in g2User.mGuid. It then applies the same user, game-control and
 * asset bundle data that ReqGetUserData applies for an existing user. The two sync calls turn any
 * failed reply into the error string, so their callbacks never see the raw failure text.
 */
using System.Collections.Generic;
using UnityEngine;


public class UserServer : BaseServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		/// <summary>
		/// server_time is passed to GameCtrl together with game_ctrl, and only when game_ctrl is
		/// present.
		/// </summary>
		public long server_time;
		public g2User.Data user_data;
		public GameCtrl.Data game_ctrl;
		public List<ABDownloadManager.ABVersion> asset_bundle_datas;
		public string uid = string.Empty;
		public string test_ab_url;
		public string develop_ab_url;
		public string aws_ab_url;
		public string store_url;
	}

	private class receiveDataSync
	{
		public string result = "FAILED";
		public long server_time;
	}

	private class receiveDataVersion
	{
		public string result = "FAILED";
		public GameVersion.Data versions = new GameVersion.Data();
	}
	

	private static uint mWwwGid = 0;

	//=============================================================================
	// ユーザーデータ生成
	//=============================================================================
	public static	void	ReqCreateUserData(OnFinished on_finished = null)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", string.Empty),
			new CWww.Param("user_agent", ((int)Constants.GetUserAgent()).ToString()),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "user/initialize",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);

					// uidが無い場合は生成されていない場合はゲーム進行してはいけない
					if (string.IsNullOrEmpty(receive_data.uid))
					{
						// This return also skips on_finished and ReleaseRequest, so a caller
						// waiting on the callback gets none when the reply has no uid.
						return;
					}

					Debug.Log("create_uid : " + receive_data.uid);
					// The file is written before the in-memory id is set, so later requests that
					// read mGuid use the same uid that was saved.
					g2User.WriteGuidFile(receive_data.uid);
					g2User.mGuid = receive_data.uid;
					// Of the URLs in the reply, only aws_ab_url is passed on as the asset bundle
					// location.
					string asset_bundle_url = receive_data.aws_ab_url;

					// ライフ反映
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
					}
					if (receive_data.game_ctrl != null)
					{
						GameCtrl.SetGameCtrlData(receive_data.game_ctrl, receive_data.server_time, asset_bundle_url, receive_data.store_url);
					}

					if(receive_data.asset_bundle_datas != null)
					{
						DataAssetBundles.SetAssetBundlesData(receive_data.asset_bundle_datas);
					}

					// ユーザーレヴェル設定
					TapJoyHelper.SetUserLevel(1);
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}


	//=============================================================================
	// ユーザーデータ取得
	//=============================================================================
	public static	void	ReqGetUserData(OnFinished on_finished = null)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "user/get_user_datas",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
					// The same URL choice applies here, so GameCtrl gets the aws URL and the store
					// URL whenever game_ctrl is present.
					string asset_bundle_url = receive_data.aws_ab_url;

					// ライフ反映
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
					}
					if (receive_data.game_ctrl != null)
					{
						GameCtrl.SetGameCtrlData(receive_data.game_ctrl, receive_data.server_time, asset_bundle_url, receive_data.store_url);
					}

					if(receive_data.asset_bundle_datas != null)
					{
						DataAssetBundles.SetAssetBundlesData(receive_data.asset_bundle_datas);
					}
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}


	//=============================================================================
	// サーバー時間同期
	//=============================================================================
	public static	void	ReqSyncServerTime(OnFinished on_finished = null)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "user/get_server_time",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					receiveDataSync receive_data = MiniJsonWrapper.ToObject<receiveDataSync>(res_str);
					
					if(receive_data != null)
					{
						// If the parse gives null, the clock stays as it was but res_str keeps the
						// raw success text.
						GameCtrl.SetServerTime(receive_data.server_time);
					}
				}
				else{
					// Any reply that is not a success becomes the error string before on_finished
					// sees it.
					res_str = RES_STR_DEFAULT_DATA_ERROR;
				}
				
				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}

	
	//=============================================================================
	// バイナリーファイルバージョン同期
	//=============================================================================
	public static	void	ReqSyncVersion(OnFinished on_finished = null)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "user/get_versions",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					receiveDataVersion receive_data = MiniJsonWrapper.ToObject<receiveDataVersion>(res_str);
					
					if(receive_data.versions != null)
					{
						// GameVersion receives the whole versions object from the reply.
						GameVersion.SetData(receive_data.versions);
					}
				}
				else{
					// As with the time sync, any failed reply reaches the callback as the error
					// string.
					res_str = RES_STR_DEFAULT_DATA_ERROR;
				}
				
				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}
}
