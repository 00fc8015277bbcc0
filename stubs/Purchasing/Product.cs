// Stand-in for Unity IAP (UnityEngine.Purchasing): a product of the stand-in store.
namespace UnityEngine.Purchasing
{
	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
		// The store's receipt for the purchase: none until the stand-in store answers one paid.
		public string receipt;

		public Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
			metadata.localizedTitle = definition.id;
			availableToPurchase = true;
		}
	}
}
