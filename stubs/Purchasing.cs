// Stand-in for the Unity IAP plug-in (UnityEngine.Purchasing); only the members the game uses. There is no store
// here: no purchase ever completes, except one that a test makes with Store.CompletePurchaseForTest.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public static class Store
    {
        // Raised for every completed purchase; the game's IAPManager listens here.
        public static event Action<PurchaseEventArgs> PurchaseCompleted;

        public static void CompletePurchaseForTest(string productId)
        {
            Debug.Log("Store: purchase of '" + productId + "' completed");
            PurchaseCompleted?.Invoke(new PurchaseEventArgs(new Product(new ProductDefinition(productId))));
        }
    }
}
