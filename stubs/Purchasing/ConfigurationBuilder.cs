// Stand-in for Unity IAP (UnityEngine.Purchasing): collects the products the game asks for, for
// UnityPurchasing.Initialize.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// AddProduct keeps the Google Play ID, else the plain ID, whatever store runs, unlike Unity
	/// IAP, which picks the running store's ID.
	/// </summary>
	public class ConfigurationBuilder
	{
		public StandardPurchasingModule module;
		public List<ProductDefinition> products = new List<ProductDefinition>();

		private ConfigurationBuilder(StandardPurchasingModule module)
		{
			this.module = module;
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder(module);
		}

		public T Configure<T>()
		{
			return (T)(object)module;
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs store_ids)
		{
			string store_specific_id = id;
			foreach (KeyValuePair<string, string> pair in store_ids)
			{
				if (pair.Key == GooglePlay.Name)
				{
					store_specific_id = pair.Value;
				}
			}
			products.Add(new ProductDefinition(id, store_specific_id, type));
			return this;
		}
	}
}
