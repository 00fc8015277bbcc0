// Stand-in for the nend ad SDK's account (NendUnityPlugin.Common): the API key and spot ID an ad
// spot was set up with.
namespace NendUnityPlugin.Common
{
	public class Account
	{
		public string apiKey;
		public int spotId;

		public Account(string api_key, int spot_id)
		{
			apiKey = api_key;
			spotId = spot_id;
		}
	}
}
