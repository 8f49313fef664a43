// Stand-in for Plugin.StoreReview: the device's store; opening the review page hands the store's
// address for the package to the device, which shows it.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        Task RequestReview(bool launchStoreReviewPageDirect);

        void OpenStoreReviewPage(string packageName);
    }

    public static class CrossStoreReview
    {
        public static bool IsSupported => true;

        public static IStoreReview Current { get; } = new DeviceStore();

        class DeviceStore : IStoreReview
        {
            public Task RequestReview(bool launchStoreReviewPageDirect)
            {
                Console.WriteLine("[store] review requested");
                return Task.CompletedTask;
            }

            public void OpenStoreReviewPage(string packageName)
            {
                Console.WriteLine($"[open] market://details?id={packageName}");
            }
        }
    }
}
