/*
 * Purchase reporting in two forms, void calls and awaitable Tasks; InstanceClient turns each
 * record's price and currency into the message's state.
 */
using System.Threading.Tasks;
using WelneVio.Models;

namespace WelneVio.Clients {
    /// <summary>
    /// Purchases made in the app.
    /// </summary>
    internal interface ICommerceApi {
        void InAppPurchaseComplete(InAppPurchaseRecord purchase);
        void TrialConversionComplete(TrialConversionRecord purchase);
    }

    internal interface IAsyncCommerceApi {
        Task InAppPurchaseCompleteAsync(InAppPurchaseRecord purchase);
        Task TrialConversionCompleteAsync(TrialConversionRecord purchase);
    }
}
