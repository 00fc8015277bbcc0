/*
 * Shows one gold-egg product and runs its purchase when clicked. It sends a pre-purchase request,
 * then the store purchase, then the receipt to the server. The connection panel stays up until one
 * of these paths calls PlayFinish.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 課金アイテム(金のたまご)の購入ボタン。事前リクエストのあとストアで購入し、
/// レシートをファイルに残してからサーバーに送る。送れなかったレシートは次の起動で送られる
/// </summary>
public class ButtonPurchaseItem : GMonoBehaviour
{
	private PopupPurchase		mPopupPurchase;
	private DataPurchase.Data	mPurchaseData;

	public void Init( PopupPurchase popup_purchase, DataPurchase.Data purchase_data )
	{
		mPopupPurchase	= popup_purchase;
		mPurchaseData	= purchase_data;

		// Fills the name, description, price and count labels from the product data.
		Common.GoSetLabelText( Common.GoFindChild( gameObject, "Name" ), mPurchaseData.mName );
		Common.GoSetLabelText( Common.GoFindChild( gameObject, "Description" ), mPurchaseData.mDescription );
		Common.GoSetLabelText( Common.GoFindChild( gameObject, "Price" ), mPurchaseData.mPrice.ToString() );
		Common.GoSetLabelText( Common.GoFindChild( gameObject, "Num" ), mPurchaseData.mJewelNum.ToString() );
	}

	void OnClick()
	{
		// ポップアップが待機中のときだけ
		if( !mPopupPurchase.IsIdle() ) return;
		// Nothing happens if the store is not ready.
		if( !IAPHelper.IsReady() ) return;

		ConnectionPanel.PlayRequest();
		PurchaseServer.RequestPurchaseBefore( mPurchaseData.mProductId, delegate( string res_str ) {
			// When the pre-request fails, the store purchase never starts.
			if( !BaseServer.IsSuccess( res_str ) )
			{
				ConnectionPanel.PlayFinish();
				PopupConnectionError.Open( PopupConnectionError.eType.OK, res_str, null, true );
				return;
			}

			// A false return means no store callback will come, so the panel is closed here.
			if( !IAPHelper.Purchase( mPurchaseData.mProductId, OnPurchaseSuccess, OnPurchaseCanceled, OnPurchaseFailed ) )
			{
				ConnectionPanel.PlayFinish();
			}
		} );
	}

	private void OnPurchaseSuccess( Product product )
	{
		// 送る前にレシートを残す
		UserPurchase.PurchaseInfo info = UserPurchase.MakeReceipt( product.definition.id, product.receipt, true, product.metadata.isoCurrencyCode, (double)product.metadata.localizedPrice );
		// The receipt is saved to file before the server request, so a failed request or a quit
		// leaves it on disk.
		UserPurchase.WriteReceiptFile();

		TapJoyHelper.TrackPurchase( info.mProductId, info.mIsoCurrencySymbol, info.mPriceInLocalCurrency );

		PurchaseServer.RequestPurchase( info.mProductId, info.mReceipt, info.mIsRegister, delegate( string res_str ) {
			ConnectionPanel.PlayFinish();
			if( BaseServer.IsSuccess( res_str ) )
			{
				// レシート処理終了
				UserPurchase.SetValidReceipt( false );
				// Marks the receipt handled, writes that state, then deletes the file.
				UserPurchase.WriteReceiptFile();
				UserPurchase.DeleteReceiptFile();
			}
			else
			{
				// On failure the receipt file is kept.
				PopupConnectionError.Open( PopupConnectionError.eType.OK, res_str, null, true );
			}
		} );
	}

	private void OnPurchaseCanceled( Product product, PurchaseFailureReason reason )
	{
		// A cancel or failure only closes the panel; nothing is recorded.
		ConnectionPanel.PlayFinish();
	}

	private void OnPurchaseFailed( Product product, PurchaseFailureReason reason )
	{
		ConnectionPanel.PlayFinish();
	}
}
