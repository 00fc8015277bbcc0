// Stand-in for the nend ad SDK's account (NendUnityPlugin.Common): its namespace, which NendAdHelper.cs
// names in a using directive without using any of its types; this class keeps the namespace there.
namespace NendUnityPlugin.Common
{
	public class Account
	{
	}
}
