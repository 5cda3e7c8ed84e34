/*
 * Contracts for in-app purchases: a handler that checks SKUs, takes results and gives an Android
 * key, and a result that can be finished.
 */
namespace GoogleMobileAds.Api
{

    public interface IInAppPurchaseHandler
    {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get;}
    }

    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        void FinishPurchase();
    }
}
