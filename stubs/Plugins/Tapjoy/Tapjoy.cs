// Stand-in for the Tapjoy offer-wall SDK's main class (TapjoyUnity.Tapjoy): there is no Tapjoy
// service here, so a connect always fails (OnConnectFailure), and the user values and the tracked
// purchases and events it is given go nowhere.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;

		// A connect attempt: with no service it fails.
		public static void Connect()
		{
			if (OnConnectFailure != null)
			{
				OnConnectFailure();
			}
		}

		public static void SetUserID(string user_id)
		{
		}

		public static void SetUserLevel(int user_level)
		{
		}

		public static void SetUserFriendCount(int friend_count)
		{
		}

		public static void SetUserCohortVariable(int variable_index, string value)
		{
		}

		public static void TrackPurchase(string product_id, string currency_code, double price, string campaign_id)
		{
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2,
			string value1_name, long value1, string value2_name, long value2, string value3_name, long value3)
		{
		}
	}
}
