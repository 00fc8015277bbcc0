// Stand-in for Unity IAP (UnityEngine.Purchasing): the products the store was initialised with.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ProductCollection
	{
		private List<Product> mProducts;

		public ProductCollection(List<Product> products)
		{
			mProducts = products;
		}

		public Product[] all
		{
			get { return mProducts.ToArray(); }
		}

		public Product WithID(string id)
		{
			return mProducts.Find(p => p.definition.id == id);
		}
	}
}
