// Stand-in for Unity IAP (UnityEngine.Purchasing): the Google Play store's name, used in IDs.
namespace UnityEngine.Purchasing
{
	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}
}
