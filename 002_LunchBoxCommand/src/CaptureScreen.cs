/*
 * Takes a screenshot as a coroutine. ScreenShot takes the file name from the target path and
 * starts _ScreenShot. That coroutine waits for the connection panel animation, removes old files
 * at the target path and in persistentDataPath, captures at the end of the frame, polls for the
 * image file, and then moves it to the target path. The captured callback fires right after the
 * capture request. The end callback fires when the sequence finishes, whether or not the file
 * appeared.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Capture Screen ： スクリーンショット
/// </summary>
public class CaptureScreen : GMonoBehaviour
{

///-----------------------------------------------------------------------------------------------
/// public
///-----------------------------------------------------------------------------------------------
	/// <summary>
	/// スクリーンショット
	/// </summary>
	public void ScreenShot( string save_path, EventDelegate captured_call_back, EventDelegate end_call_back )
	{
		// Without an end callback no coroutine is started, so a caller that passes null gets no
		// capture at all.
		if ( end_call_back == null ){
			return;
		}

		// Keeps the text after the last slash, e.g. "dir/shot.png" gives "shot.png"; with no slash
		// LastIndexOf returns -1, so the whole string is kept.
		string file_name = save_path.Substring (save_path.LastIndexOf ("/") + 1);
		StartCoroutine( this._ScreenShot( save_path, file_name, captured_call_back, end_call_back ) );
	}

///-----------------------------------------------------------------------------------------------
/// private
///-----------------------------------------------------------------------------------------------
	/// <summary>
	/// スクリーンショット
	/// </summary>
	IEnumerator _ScreenShot( string save_path, string file_name, EventDelegate captured_call_back, EventDelegate end_call_back )
	{

		while( ConnectionPanel.IsAnimPlaying() ){
			// コネクションパネルアニメーション待ち
			yield return null;
		}

		// AndroidだけpersistentDataPathを渡してCaptureScreenshotすると落ちる
		string capture_path = string.Format( "{0}/{1}", Application.persistentDataPath, file_name );

		// 存在しているようある場合は削除
		try{
			// File.Delete does not throw for a file that does not exist, so this warning only logs
			// real failures such as a locked file.
			File.Delete( save_path );
		}catch( Exception ex ){
			Debug.LogWarning("CaptureScreen/ScreenShot save_file delete failed! name=" + save_path + ", ex=" + ex.ToString());
		}

		try{
			File.Delete( capture_path );
		}catch( Exception ex ){
			Debug.LogWarning("CaptureScreen/ScreenShot capture_file delete failed! name=" + capture_path + ", ex=" + ex.ToString());
		}

		DateTime delete_start_time = DateTime.Now;
		// Waits up to about two seconds for both deletions to show, so the existence poll below
		// cannot mistake a stale file for the new capture.
		while( ( File.Exists( save_path ) || 
				 File.Exists( capture_path ) ) 
				 && (DateTime.Now - delete_start_time).Seconds < 2 ){
			// 存在しているようなら削除待ち・・・
			yield return null;
		}


		// Waiting for the end of the frame lets the current frame finish rendering before the
		// capture is requested.
		yield return new WaitForEndOfFrame();

		// OS上にスクリーンショットを作成
		Application.CaptureScreenshot( file_name );

		yield return null;

		// Fires one frame after the capture request, before the file has been confirmed on disk.
		if( captured_call_back != null ){
			captured_call_back.Execute();
		}

		// 保存された画像のOS上部から読み込みだと黒画面が入る場合がある。スクリーンショットが取得できたか確認
		bool is_success = false;
		DateTime capture_start_time = DateTime.Now;
		// Polls once per frame for about ten seconds; is_success turns true as soon as the file
		// shows up under persistentDataPath.
		while ( (DateTime.Now - capture_start_time).Seconds < 10 ){
			if ( File.Exists( capture_path ) == true )
			{
				is_success = true;
				break;
			}
			yield return null;
		}

		if ( is_success == false ) {

			// だめだった場合
			Debug.LogWarning("CaptureScreen/ScreenShot capture failed! name=" + capture_path );
			
		}else{

			// OS上に保存された画像の保存インターバルを置うために待機
			yield return new WaitForSeconds(0.5f);

			// If the caller's path already equals the capture path, the file is left where it is
			// and no move is attempted.
			if( capture_path != save_path ){
				// AndroidだけpersistentDataPathを渡してCaptureScreenshotすると落ちる
				// なので、保存ファイルを移動
				try{
					File.Move( capture_path, save_path );
					
				}catch( Exception ex ){
					Debug.LogWarning("CaptureScreen/ScreenShot file move failed! name=" + capture_path + ", ex=" + ex.ToString());
				}
				
				// 目的の保存先に保存できているかチェック
				if( File.Exists( save_path ) == false ){
					Debug.LogWarning( "CaptureScreen/ScreenShot not found move file! name=" + capture_path );
				}
			}
		}

		// Reached on success and after each logged failure, so the caller is told that the
		// sequence has ended either way.
		end_call_back.Execute();
	}

}
