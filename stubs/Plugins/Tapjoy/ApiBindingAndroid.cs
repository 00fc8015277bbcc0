// Stand-in for the Tapjoy SDK's Android API binding (TapjoyUnity.Internal.ApiBindingAndroid): there
// is no Java VM; installing the binding marks it installed, and the SDK's automatic connect that
// follows fails (Tapjoy.OnConnectFailure), as there is no Tapjoy service.
namespace TapjoyUnity.Internal
{
	public static class ApiBindingAndroid
	{
		public static bool installed;

		public static void Install()
		{
			if (installed)
			{
				return;
			}
			installed = true;
			Tapjoy.Connect();
		}
	}
}
