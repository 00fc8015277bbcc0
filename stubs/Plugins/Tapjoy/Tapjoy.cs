// Stand-in for the Tapjoy offer-wall SDK's main class (TapjoyUnity.Tapjoy): there is no Tapjoy
// service here, so a connect always fails (OnConnectFailure); the user values and the tracked
// purchases and events it is given are kept.
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;

		public static string userId;
		public static int userLevel;
		public static int userFriendCount;
		public static Dictionary<int, string> userCohortVariables = new Dictionary<int, string>();
		// Each tracked purchase or event, as the list of arguments it was given.
		public static List<object[]> tracked = new List<object[]>();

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
			userId = user_id;
		}

		public static void SetUserLevel(int user_level)
		{
			userLevel = user_level;
		}

		public static void SetUserFriendCount(int friend_count)
		{
			userFriendCount = friend_count;
		}

		public static void SetUserCohortVariable(int variable_index, string value)
		{
			userCohortVariables[variable_index] = value;
		}

		public static void TrackPurchase(string product_id, string currency_code, double price, string campaign_id)
		{
			tracked.Add(new object[] { product_id, currency_code, price, campaign_id });
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			tracked.Add(new object[] { category, name, parameter1, parameter2, value });
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2,
			string value1_name, long value1, string value2_name, long value2, string value3_name, long value3)
		{
			tracked.Add(new object[] { category, name, parameter1, parameter2, value1_name, value1, value2_name, value2, value3_name, value3 });
		}
	}
}
