// Stand-in for Unity IAP (UnityEngine.Purchasing): a product as the game defined it.
namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;

		public ProductDefinition(string id, string store_specific_id, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = store_specific_id;
			this.type = type;
		}
	}
}
