// Stand-in for the app store behind Unity IAP (not part of Unity's API): the behaviour that lets
// StandInStore answer its purchases a frame later, as a store answers later.
namespace UnityEngine.Purchasing
{
	public class StandInStoreAnswerer : MonoBehaviour
	{
		public StandInStore store;

		private void Update()
		{
			if (store != null)
			{
				store.Answer();
			}
		}
	}
}
