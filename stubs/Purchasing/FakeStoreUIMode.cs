// Stand-in for Unity IAP (UnityEngine.Purchasing): how the editor's fake store would ask the user;
// kept by the module, no UI is shown.
namespace UnityEngine.Purchasing
{
	public enum FakeStoreUIMode
	{
		StandardUser,
	}
}
