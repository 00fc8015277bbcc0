// Stand-in for Unity IAP (UnityEngine.Purchasing): the standard store module. It is the Google Play
// configuration too; the stand-in store checks no receipt, so the public key it is given is not kept.
namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IGooglePlayConfiguration
	{
		public FakeStoreUIMode useFakeStoreUIMode;

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}

		public void SetPublicKey(string key)
		{
		}
	}
}
