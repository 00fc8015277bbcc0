// Stand-in for Unity IAP (UnityEngine.Purchasing): the kind of a product.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
	}
}
