// Stand-in for Unity IAP (UnityEngine.Purchasing): why the billing failed to initialise.
namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}
}
