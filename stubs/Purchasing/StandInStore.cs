// Stand-in for the app store behind Unity IAP (not part of Unity's API): holds the products it was
// initialised with and answers each purchase on the next frame, as a store answers later. Every
// purchase answers unpaid (OnPurchaseFailed, PaymentDeclined); only a test may set paysPurchases to
// have it answer paid (ProcessPurchase).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		// Tests only: true makes the store answer purchases paid. Nothing in the game or the start sets it.
		public static bool paysPurchases = false;

		private IStoreListener mListener;
		private ProductCollection mProducts;
		private List<Product> mPending = new List<Product>();
		private StandInStoreAnswerer mAnswerer;

		public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			mListener = listener;
			List<Product> products = new List<Product>();
			foreach (ProductDefinition definition in definitions)
			{
				products.Add(new Product(definition));
			}
			mProducts = new ProductCollection(products);
		}

		public ProductCollection products
		{
			get { return mProducts; }
		}

		public void InitiatePurchase(Product product)
		{
			mPending.Add(product);
			if (!mAnswerer)
			{
				GameObject go = new GameObject("StandInStore");
				Object.DontDestroyOnLoad(go);
				mAnswerer = go.AddComponent<StandInStoreAnswerer>();
				mAnswerer.store = this;
			}
		}

		public T GetExtension<T>()
		{
			return (this is T) ? (T)(object)this : default(T);
		}

		// No purchase is ever deferred here, so the listener is never called.
		public void RegisterPurchaseDeferredListener(Action<Product> callback)
		{
		}

		// Answers the purchases asked for so far.
		public void Answer()
		{
			Product[] pending = mPending.ToArray();
			mPending.Clear();
			foreach (Product product in pending)
			{
				if (paysPurchases)
				{
					Dictionary<string, string> receipt = new Dictionary<string, string>();
					receipt["Store"] = "StandInStore";
					receipt["TransactionID"] = Guid.NewGuid().ToString("N");
					receipt["ProductID"] = product.definition.storeSpecificId;
					product.receipt = System.Text.Json.JsonSerializer.Serialize(receipt);
					mListener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
				{
					mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}
	}
}
