// Stand-in for Unity IAP (UnityEngine.Purchasing): the App Store's extensions; a deferred purchase
// (e.g. waiting for a parent's approval) is reported to the listener registered here.
using System;

namespace UnityEngine.Purchasing
{
	public interface IAppleExtensions
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}
}
