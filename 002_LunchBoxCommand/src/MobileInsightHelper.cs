using UnityEngine;
using System;
using System.Collections.Generic;

public class MobileInsightHelper {

	private static bool initialize = false;

	private enum MI_EVENT_TYPE{
		MI_VIEW_PRODUCT        ,/*! [商品を見た]イベントの送信 */
		MI_ADD_CART            ,/*! [カートへ追加]イベントの送信 */
		MI_VIEW_BASKET         ,/*! [購入画面へ遷移]イベントの送信 */
		MI_CHECK_OUT           ,/*! [Webの決裁画面へ遷移]イベントの送信 */
		MI_PAYMENT_INFO        ,/*! [決裁画面へ戻ったイベント]イベントの送信 */
		MI_ADD_FAVORITE        ,/*! [商品をお気に入りに登録]イベントの送信 */
		MI_SEARCH              ,/*! [検索を行った]イベントの送信 */
		MI_SHARE               ,/*! [商品をシェアした]イベントの送信 */
		MI_REVIEW              ,/*! [レビューを付けた]イベントの送信 */
		MI_SIGN_UP             ,/*! [新規会員登録を行った]イベントの送信 */
		MI_LOGIN               ,/*! [ログインを行った]イベントの送信 */
		MI_INVITE              ,/*! [友達を招待した]イベントの送信 */
		MI_START_LEVEL         ,/*! [難易度選択を行った]イベントの送信 */
		MI_END_LEVEL           ,/*! [難易度を終了した]イベントの送信 */
		MI_TUTORIAL            ,/*! [チュートリアルの完了]イベントの送信 */
		MI_CUSTOM_1            ,/*! [CUSTOM_1の完了]イベントの送信 */
		MI_CUSTOM_2            ,/*! [CUSTOM_2の完了]イベントの送信 */
		MI_CUSTOM_3             /*! [CUSTOM_3の完了]イベントの送信 */
	}

	public enum EVENT_TYPE
	{
		EV_SNS_SHARE,// SNSシェア
		EV_GACHA_ADMV_FINISH,// たまごポン用動画視聴完了
		EV_GUDE1_LINK,// アプリ連動報酬獲得
		EV_TUTORIAL_FINISH,// チュートリアル完了
		EV_TV_ADMV_FINISH,// テレビ用動画視聴完了
		EV_FOOT_BANNER,// フッターバナークリック
		EV_ROULETTE_ADMV_FINISH,// ルーレット用動画視聴完了
		EV_END_BANNER,// 終了時バナークリック
		EV_BGN_BANNER,// 起動時バナークリック
		EV_WALL_GACHA,// ガチャ用オファーウォール広告
		EV_WALL_RECIPE,// レシピ用オファーウォール広告
		EV_WALL_PURCHASE_POP,// 購入ポップ用オファーウォール広告
	}

	private static KeyValuePair<string,MI_EVENT_TYPE>[] eventString = {
		new KeyValuePair<string,MI_EVENT_TYPE>("SNSシェア"             , MI_EVENT_TYPE.MI_SHARE),
		new KeyValuePair<string,MI_EVENT_TYPE>("たまごポン用動画視聴完了"    , MI_EVENT_TYPE.MI_ADD_CART),
		new KeyValuePair<string,MI_EVENT_TYPE>("アプリ連動報酬獲得"         , MI_EVENT_TYPE.MI_ADD_FAVORITE),
		new KeyValuePair<string,MI_EVENT_TYPE>("チュートリアル完了"         , MI_EVENT_TYPE.MI_TUTORIAL),
		new KeyValuePair<string,MI_EVENT_TYPE>("テレビ用動画視聴完了"        , MI_EVENT_TYPE.MI_VIEW_PRODUCT),
		new KeyValuePair<string,MI_EVENT_TYPE>("フッターバナークリック"       , MI_EVENT_TYPE.MI_CUSTOM_2),
		new KeyValuePair<string,MI_EVENT_TYPE>("ルーレット用動画視聴完了"      , MI_EVENT_TYPE.MI_VIEW_BASKET),
		new KeyValuePair<string,MI_EVENT_TYPE>("終了時バナークリック"        , MI_EVENT_TYPE.MI_CUSTOM_3),
		new KeyValuePair<string,MI_EVENT_TYPE>("起動時バナークリック"        , MI_EVENT_TYPE.MI_CUSTOM_1),
		new KeyValuePair<string,MI_EVENT_TYPE>("ガチャ用オファーウォール広告"   , MI_EVENT_TYPE.MI_CHECK_OUT),
		new KeyValuePair<string,MI_EVENT_TYPE>("レシピ用オファーウォール広告"   , MI_EVENT_TYPE.MI_PAYMENT_INFO),
		new KeyValuePair<string,MI_EVENT_TYPE>("購入ポップ用オファーウォール広告" , MI_EVENT_TYPE.MI_SIGN_UP),

	};

	public static void Init()
	{
		GameObject obj = GameObject.Find("MobileInsight");
		if( obj == null )
		{
			return;
		}

		MobileInsight mi = obj.GetComponent<MobileInsight>();		

		#if UNITY_ANDROID
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplication");

			object[] tmp = { context, mi.Android_APP_ID,
				mi.Android_APP_SECRET };

			AndroidJavaClass jc2 = new AndroidJavaClass(
				"jp.co.yahoo.android.mobileinsight.MobileInsight");
			jc2.CallStatic("init", tmp);

			jc2.Dispose();
			context.Dispose();
			jo.Dispose();
			jc.Dispose();		
		}
		#endif

		// セッション開始イベント
		MobileInsight.SendSessionStartEvent();

		initialize = true;
	}

	private static void _CallMIEvent( 	MI_EVENT_TYPE type, 	// イベントタイプ
										string name, 			// イベント名
										string key, 			// パラメータキー
										string value	)		// パラメータ値
	{
		// 初期化していなければ実施しない
		if(!initialize)
		{
			return;
		}
		string param = "{"+type+":\""+name+"\", "+key+":\""+value+"\"}";
		
		if( type == MI_EVENT_TYPE.MI_VIEW_PRODUCT || 
			type == MI_EVENT_TYPE.MI_ADD_CART || 
			type == MI_EVENT_TYPE.MI_VIEW_BASKET || 
			type == MI_EVENT_TYPE.MI_CHECK_OUT || 
			type == MI_EVENT_TYPE.MI_PAYMENT_INFO || 
			type == MI_EVENT_TYPE.MI_ADD_FAVORITE || 
			type == MI_EVENT_TYPE.MI_SIGN_UP ){

			MobileInsightCurrency currency = new MobileInsightCurrency();
			currency.SetHardCurrency(MICurrencyType.JPY);
			
			var items = new List<MobileInsightItem>();
			items.Add(new MobileInsightItem(param, 1, 100.0f));
			
			string time = DateTime.Now.ToString("yyyy/MM/dd");

			if( type == MI_EVENT_TYPE.MI_VIEW_PRODUCT )
			{
				MobileInsight.SendViewProductEvent(currency, items, true, time, time);
			}
			else if( type == MI_EVENT_TYPE.MI_ADD_CART )
			{
				MobileInsight.SendAddCartEvent(currency, items, true, time, time);
			}
			else if ( type == MI_EVENT_TYPE.MI_VIEW_BASKET )
			{
				MobileInsight.SendViewBasketEvent(currency, items, true, time, time);
			}
			else if ( type == MI_EVENT_TYPE.MI_CHECK_OUT )
			{
				MobileInsight.SendCheckOutEvent(currency, items, true, time, time);

			}
			else if ( type == MI_EVENT_TYPE.MI_PAYMENT_INFO )
			{
				MobileInsight.SendPaymentInfoEvent(currency, items, true, time, time);

			}
			else if ( type == MI_EVENT_TYPE.MI_ADD_FAVORITE )
			{
				MobileInsight.SendAddFavoriteEvent(currency, items, true, time, time);

			}
			else if ( type == MI_EVENT_TYPE.MI_SIGN_UP )
			{
				MobileInsight.SendAddFavoriteEvent(currency, items, true, time, time);

			}
		}
		else if( type == MI_EVENT_TYPE.MI_SEARCH )
		{

				MobileInsight.SendSearchEvent(param);
		}
		else if( type == MI_EVENT_TYPE.MI_SHARE )
		{
				MobileInsight.SendShareEvent(
					param,
					Application.productName,
					Application.platform.ToString(),
					MIEventContentType.Game_App
					);
		}
		else if( type == MI_EVENT_TYPE.MI_REVIEW )
		{
				MobileInsight.SendReviewEvent(
					0 ,
					Application.productName,
					Application.platform.ToString(),
					param
					);
		}
		else if( type == MI_EVENT_TYPE.MI_LOGIN )
		{
				MobileInsight.SendLoginEvent(param, true, "status");
		}
		else if( type == MI_EVENT_TYPE.MI_INVITE )
		{
				MobileInsight.SendInviteEvent(param);
		}
		else if( type == MI_EVENT_TYPE.MI_START_LEVEL )
		{
				MobileInsight.SendStartLevelEvent(param, 0);
		}
		else if( type == MI_EVENT_TYPE.MI_END_LEVEL )
		{
				MobileInsight.SendEndLevelEvent(param, 0 , true);
		}
		else if( type == MI_EVENT_TYPE.MI_TUTORIAL )
		{
				MobileInsight.SendTutorialEvent(param, true);
		}

		else if( type == MI_EVENT_TYPE.MI_CUSTOM_1 )
		{
				MobileInsight.SendCustom1Event(name, key, value, string.Empty);
		}
		else if( type == MI_EVENT_TYPE.MI_CUSTOM_2 )
		{
				MobileInsight.SendCustom2Event(name, key, value, string.Empty);
		}
		else if( type == MI_EVENT_TYPE.MI_CUSTOM_3 )
		{
				MobileInsight.SendCustom3Event(name, key, value, string.Empty);
		}
	}

	public static void SendEvent (EVENT_TYPE type)
	{
		_CallMIEvent(eventString[(int)type].Value, eventString[(int)type].Key, "param", "" );
	}

	public static void SendEventWithParam (EVENT_TYPE type ,string key ,string value)
	{
		_CallMIEvent(eventString[(int)type].Value, eventString[(int)type].Key, key, value );
	}

	public static void SendPurchaseEvent (
  		    string  productId,      /* 購入商品ID */
	        string  transactionId,  /* 購入トランザクションID */
            float    jpy,                  /* 決済価格（円） */
			Dictionary<string, string> dict
		      )
	{
		// 初期化していなければ実施しない
		if(!initialize)
		{
			return;
		}

		MobileInsightCurrency currency = new MobileInsightCurrency();
		currency.SetHardCurrency(MICurrencyType.JPY);
		
		var items = new List<MobileInsightItem>();
		items.Add(new MobileInsightItem(productId, 1, jpy));
		
		string time = DateTime.Now.ToString("yyyy/MM/dd");

		MobileInsight.SendPurchaseEvent(
			currency, 
			items, 
			transactionId, 
			true, 
			time, 
			time);
	}
}
