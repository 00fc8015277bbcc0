// Stand-in for Unity IAP (UnityEngine.Purchasing): the Google Play store's configuration.
namespace UnityEngine.Purchasing
{
	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}
}
