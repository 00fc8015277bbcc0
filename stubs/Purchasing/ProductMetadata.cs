// Stand-in for Unity IAP (UnityEngine.Purchasing): what the store says of a product. The stand-in
// store has no catalogue: the title is the product's ID, the price zero, the rest empty.
namespace UnityEngine.Purchasing
{
	public class ProductMetadata
	{
		public string localizedTitle = string.Empty;
		public string localizedDescription = string.Empty;
		public string isoCurrencyCode = string.Empty;
		public decimal localizedPrice;
		public string localizedPriceString = string.Empty;
	}
}
