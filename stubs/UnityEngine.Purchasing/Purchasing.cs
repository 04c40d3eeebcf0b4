// Stand-in for the in-app purchasing store and its purchase buttons. No store is reached, so it answers
// unpaid: a purchase fails and prints so. Only a test's own call may set Paid.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public readonly string id;

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public readonly ProductDefinition definition;

        public Product(string id)
        {
            definition = new ProductDefinition(id);
        }
    }

    public class IAPButton : MonoBehaviour
    {
        public static bool Paid;

        public string productId;
        public Action<Product> onPurchaseComplete;

        /// <summary>Buys this button's product and hands a completed purchase on.</summary>
        public void Purchase()
        {
            if (!Paid)
            {
                Engine.Print("purchase " + productId + " failed: unpaid");
                return;
            }
            onPurchaseComplete(new Product(productId));
        }
    }
}
