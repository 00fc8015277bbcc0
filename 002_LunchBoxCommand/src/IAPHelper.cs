/*
 * Unity IAP store listener, kept as a single shared component instance. SetUp attaches or reuses
 * the component on a given GameObject and starts store initialization with the Google Play public
 * key and a list of consumable products. The store later calls OnInitialized or
 * OnInitializeFailed. Purchase allows only one purchase at a time and stores the caller's three
 * callbacks in shared fields. ProcessPurchase or OnPurchaseFailed then invokes the matching
 * callback and clears the in-progress flag. IsReady reports whether a new purchase can start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;

public class IAPHelper : MonoBehaviour, IStoreListener {
	public delegate void OnSuccess( Product product );
	public delegate void OnCanceled( Product product, PurchaseFailureReason reason );
	public delegate void OnFailed( Product product, PurchaseFailureReason reason );


	public class PurchaseItem {
		public string mProductId = string.Empty;
		public string mPurchaseIdOfGooglePlay = string.Empty;
		public string mPurchaseIdOfAppStore = string.Empty;


		public PurchaseItem( string product_id, string purchase_id_of_google_play = null, string purchase_id_of_app_store = null ) {
			mProductId = product_id;
			// Store IDs fall back in a chain: an empty Google Play ID becomes the product ID, and
			// an empty App Store ID becomes the Google Play ID. So PurchaseItem("coin") has all
			// three IDs equal to "coin".
			mPurchaseIdOfGooglePlay = string.IsNullOrEmpty( purchase_id_of_google_play ) ? mProductId : purchase_id_of_google_play;
			mPurchaseIdOfAppStore = string.IsNullOrEmpty( purchase_id_of_app_store ) ? mPurchaseIdOfGooglePlay : purchase_id_of_app_store;
		}
	}

	private IStoreController mStoreController;
	private IAppleExtensions mAppleExtensions;
	/// <summary>
	/// Set only when the store reports successful initialization; purchases are refused until then.
	/// </summary>
	private bool mPurchaseInitialized = false;
	/// <summary>
	/// Blocks a second purchase while one is waiting for a store result; ProcessPurchase and
	/// OnPurchaseFailed clear it.
	/// </summary>
	private bool mPurchaseInProgress = false;

	private OnSuccess mOnSuccess;
	private OnCanceled mOnCanceled;
	private OnFailed mOnFailed;


	//-----------------------------------------------------------------------------
	//
	//	IStoreListener funcs

	public void OnInitialized( IStoreController controller, IExtensionProvider extensions ) {
		mStoreController = controller;
		// Deferred purchases are only logged, so the in-progress flag stays set until the store
		// reports a final result.
		mAppleExtensions = extensions.GetExtension< IAppleExtensions >();
		mAppleExtensions.RegisterPurchaseDeferredListener( OnDeferred );


		Debug.Log( "IAPHelper/OnInitialized() Available items:" );
		// Logs the title, description, currency, price and formatted price of each purchasable
		// product.
		foreach( var item in controller.products.all ) {
			if (item.availableToPurchase) {
				Debug.Log( "  " + string.Join( " - ", new [] {
						item.metadata.localizedTitle,
						item.metadata.localizedDescription,
						item.metadata.isoCurrencyCode,
						item.metadata.localizedPrice.ToString(),
						item.metadata.localizedPriceString
					}));
			}
		}


		// Set last, after the controller is stored, so purchase never runs against a missing
		// controller.
		mPurchaseInitialized = true;
	}

	/// <summary>
	/// Only logs the reason; mPurchaseInitialized stays false, so every later Purchase returns
	/// false.
	/// </summary>
	public void OnInitializeFailed( InitializationFailureReason error ) {
		Debug.Log( "IAPHelper/OnInitializeFailed() Billing failed to initialize!" );
		switch( error ) {
		case InitializationFailureReason.AppNotKnown:
			Debug.LogWarning( "IAPHelper/OnInitializeFailed() Is your App correctly uploaded on the relevant publisher console?" );
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			Debug.LogWarning( "IAPHelper/OnInitializeFailed() Billing disabled!" );
			break;
		case InitializationFailureReason.NoProductsAvailable:
			Debug.LogWarning( "IAPHelper/OnInitializeFailed() No products available for purchase!" );
			break;
		}
	}

	public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs e ) {
		Debug.Log( "IAPHelper/ProcessPurchase() Purchase OK: " + e.purchasedProduct.definition.id );

		// The success callback runs before the in-progress flag is cleared, so IsReady still
		// reports false inside it.
		if ( mOnSuccess != null ) {
			mOnSuccess( e.purchasedProduct );
		}

		mPurchaseInProgress = false;

		// Complete tells Unity IAP that the purchase needs no further confirmation.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed( Product item, PurchaseFailureReason reason ) {
		// User cancellation and unavailable purchasing go to the cancel callback; every other
		// reason goes to the failure callback.
		if ( reason == PurchaseFailureReason.UserCancelled  ||  reason == PurchaseFailureReason.PurchasingUnavailable ) {
			Debug.Log( "IAPHelper/OnPurchaseFailed() Purchase canceled: " + item.definition.id + ", reason=" + reason );
			if ( mOnCanceled != null ) {
				mOnCanceled( item, reason );
			}

		} else {
			Debug.Log( "IAPHelper/OnPurchaseFailed() Purchase failed: " + item.definition.id + ", reason=" + reason );
			if ( mOnFailed != null ) {
				mOnFailed( item, reason );
			}
		}

		mPurchaseInProgress = false;
	}



	private void OnDeferred( Product item ) {
		Debug.Log( "IAPHelper/OnDeferred() Purchase deferred: " + item.definition.id );
	}



	private void init(  string google_play_api_key, List< PurchaseItem > purchase_item_lists ) {
		var module = StandardPurchasingModule.Instance();
		// This setting affects only Unity's fake store, which is used when no real store is
		// present.
		module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

		var builder = ConfigurationBuilder.Instance( module );
		builder.Configure< IGooglePlayConfiguration >().SetPublicKey( google_play_api_key );
		// Each item is added as a consumable, with only its Google Play ID mapped.
		foreach ( var list in purchase_item_lists ) {
			builder.AddProduct(
				list.mProductId, ProductType.Consumable,
				new IDs {
					{ list.mPurchaseIdOfGooglePlay, GooglePlay.Name }
				}
			);
		}

		// Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize( this, builder );
	}

	private bool purchase(  string product_id,
							OnSuccess on_success,
							OnCanceled on_canceled,
							OnFailed on_failed ) {
		if ( !mPurchaseInitialized ) {
			Debug.LogWarning( "IAPHelper/Purchase() ERROR! Initialization is not completed." );
			return false;
		}

		if ( mPurchaseInProgress ) {
			Debug.LogWarning( "IAPHelper/Purchase() ERROR! Process is running." );
			return false;
		}

		// The callbacks are replaced before the product lookup, so a failed lookup still leaves
		// the new ones stored.
		mOnSuccess = on_success;
		mOnCanceled = on_canceled;
		mOnFailed = on_failed;

		var product = mStoreController.products.WithID( product_id );
		// An unknown product ID returns false without setting the in-progress flag.
		if ( product == null ) {
			return false;
		}

		mStoreController.InitiatePurchase( product );

		mPurchaseInProgress = true;
		return true;
	}

	private void dispose() {
		Destroy( this );
		// Clearing the static instance lets a later SetUp attach a new component.
		mInstance = null;
	}

	private void OnDestroy() {
		dispose();
	}


	//-----------------------------------------------------------------------------
	//
	//	public interfaces

	private static IAPHelper mInstance = null;
	public static IAPHelper Instance { get { return mInstance; } }


	public static IAPHelper SetUp( GameObject go_parent, string google_play_api_key, List< PurchaseItem > purchase_item_lists ) {
		//失敗しておいて欲しい。。
		if ( !go_parent ) {
			return null;
		}

		//既にあったときは何もしない
		if ( mInstance ) {
			// Returns the existing instance without re-initializing, even for a different parent,
			// key or product list.
			return mInstance;
		}

		//あるか見てみる。ないかったらAddComponent
		mInstance = go_parent.GetComponent< IAPHelper >();
		if ( !mInstance ) {
			mInstance = go_parent.AddComponent< IAPHelper >();
		}

		if ( mInstance ) {
			mInstance.init( google_play_api_key, purchase_item_lists );
		}
		return mInstance;
	}


	/// <summary>
	/// True only when an instance exists, initialization succeeded and no purchase is pending.
	/// </summary>
	public static bool IsReady() {
		if ( !mInstance ) {
			return false;
		}

		if ( !mInstance.mPurchaseInitialized  ||  mInstance.mPurchaseInProgress ) {
			return false;
		}

		return true;
	}

	public static bool Purchase(	string product_id,
									OnSuccess on_success,
									OnCanceled on_canceled,
									OnFailed on_failed ) {
		if ( !mInstance ) {
			Debug.LogWarning( "IAPHelper/Purchase() ERROR! SetUp is required." );
			return false;
		}

		return mInstance.purchase( product_id, on_success, on_canceled, on_failed );
	}

}
