// Stand-in for Unity IAP (UnityEngine.Purchasing): why a purchase failed. The stand-in store
// answers PaymentDeclined to every purchase that is not paid.
namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		PaymentDeclined,
		UserCancelled,
	}
}
