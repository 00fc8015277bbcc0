// Stand-in for Unity IAP (UnityEngine.Purchasing): gives a store's extensions.
namespace UnityEngine.Purchasing
{
	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}
}
