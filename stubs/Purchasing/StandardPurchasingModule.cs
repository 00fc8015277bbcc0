// Stand-in for Unity IAP (UnityEngine.Purchasing): the standard store module. It is the Google Play
// configuration too, keeping the public key it is given.
namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IGooglePlayConfiguration
	{
		public FakeStoreUIMode useFakeStoreUIMode;
		public string googlePlayPublicKey;

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}

		public void SetPublicKey(string key)
		{
			googlePlayPublicKey = key;
		}
	}
}
