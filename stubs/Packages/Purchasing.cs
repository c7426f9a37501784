// Stand-in for Unity IAP and its codeless purchase button: the store always answers unpaid.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        // There is no payment here: every purchase is declined.
        public void PurchaseProduct()
        {
            onPurchaseFailed.Invoke(new Product(new ProductDefinition(productId)), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
