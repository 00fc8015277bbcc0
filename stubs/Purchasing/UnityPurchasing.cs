// Stand-in for Unity IAP (UnityEngine.Purchasing): starts the billing. There is no app store here:
// the stand-in store (StandInStore) initialises with the products asked for, and answers every
// purchase unpaid.
namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}

			StandInStore store = new StandInStore(listener, builder.products);
			listener.OnInitialized(store, store);
		}
	}
}
