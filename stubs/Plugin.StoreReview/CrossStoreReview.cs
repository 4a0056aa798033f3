// Stand-in for Plugin.StoreReview: there is no store here, so the review page is printed.
using System;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReview();
    }

    public interface IStoreReview
    {
        void OpenStoreReviewPage(string appId);
    }

    internal class StoreReview : IStoreReview
    {
        public void OpenStoreReviewPage(string appId) => Console.WriteLine($"[store] review page of {appId}");
    }
}
