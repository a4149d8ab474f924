// Stands in for Backtory's in-app billing (Cafe Bazaar): no store here, so every purchase answers unpaid.
namespace Backtory.InAppPurchase.Public
{
    public class IapResult
    {
        public int ResultCode;
    }

    public class Purchase
    {
        public string ProductId;
        public string PurchaseToken;
    }

    public class SkuDetails
    {
    }

    public interface IBacktoryIapListener
    {
        void OnPurchaseFinished(IapResult result, Purchase purchase, string webhookMessage);
        void OnConsumptionFinished(IapResult result, string sku, string purchaseToken, string webhookMessage);
    }

    public class BacktoryIap
    {
        // Only a test sets this: purchases then answer paid (result 0 with a token). Nothing in the game or host sets it.
        public static bool PaidForTest;

        const int Ok = 0, Unpaid = 1;
        readonly IBacktoryIapListener listener;

        public BacktoryIap(string publicKey, IBacktoryIapListener listener, string appMarketPackage)
        {
            this.listener = listener;
        }

        public void SecurePurchase(string sku, string developerPayload, string webhookMetadata)
        {
            string token = PaidForTest ? System.Guid.NewGuid().ToString("N") : null;
            UnityEngine.Engine.Log("[iap] purchase " + sku + " -> " + (token != null ? "paid" : "unpaid"));
            UnityEngine.Engine.Post(() => listener.OnPurchaseFinished(new IapResult { ResultCode = token != null ? Ok : Unpaid }, new Purchase { ProductId = sku, PurchaseToken = token }, null));
        }

        // Consumes what a paid purchase gave (it has a token).
        public void SecureConsume(string sku, string purchaseToken, string webhookMetadata)
        {
            bool paid = purchaseToken != null;
            UnityEngine.Engine.Log("[iap] consume " + sku + " -> " + (paid ? "consumed" : "no token"));
            UnityEngine.Engine.Post(() => listener.OnConsumptionFinished(new IapResult { ResultCode = paid ? Ok : Unpaid }, sku, purchaseToken, null));
        }
    }
}
