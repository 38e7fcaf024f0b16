// Stand-in for the store's billing service: the product catalogue with prices (the game's
// products, read from BillingProducts.txt beside this file), purchases and the purchases a player
// owns (for restore). A purchase answers unpaid unless a test's own call has set PayForPurchases;
// the data is kept in memory for the run. Each purchase request is logged with its answer.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Servers
{
	public static class BillingService
	{
		static Dictionary<string, string> prices = LoadProducts();
		static List<string> owned = new List<string>();

		/// <summary>
		/// Whether the person pays when the store asks; false, unless a test sets it.
		/// </summary>
		public static bool PayForPurchases { get; set; }

		public static void AddProduct(string productId, string formattedPrice)
		{
			prices[productId] = formattedPrice;
		}

		public static void Reset()
		{
			prices = LoadProducts();
			owned.Clear();
			PayForPurchases = false;
		}

		static Dictionary<string, string> LoadProducts()
		{
			Dictionary<string, string> products = new Dictionary<string, string>();
			using (StreamReader reader = new StreamReader(typeof(BillingService).Assembly.GetManifestResourceStream("BillingProducts.txt")))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int separator = line.IndexOf('=');
					if (separator > 0 && !line.StartsWith("#"))
					{
						products[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
					}
				}
			}
			return products;
		}

		/// <summary>
		/// The store's price text of a product, or null when the store doesn't sell it.
		/// </summary>
		public static string GetPrice(string productId)
		{
			string price;
			return prices.TryGetValue(productId, out price) ? price : null;
		}

		/// <summary>
		/// Asks the person to pay for a product; true when paid, and the product is then owned.
		/// </summary>
		public static bool Purchase(string productId)
		{
			bool paid = prices.ContainsKey(productId) && PayForPurchases;
			Debug.Log("[Billing] purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
			if (paid)
			{
				owned.Add(productId);
			}
			return paid;
		}

		/// <summary>
		/// Uses up an owned product, so it can be bought again and isn't restored.
		/// </summary>
		public static void Consume(string productId)
		{
			owned.Remove(productId);
		}

		public static List<string> GetOwnedProducts()
		{
			return new List<string>(owned);
		}
	}
}
