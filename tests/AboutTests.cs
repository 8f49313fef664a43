/*
 * Drives the About page through the shared device host and checks its side effects in the captured
 * app output. OpenAbout opens the menu, taps About and waits for the page, so each test starts
 * from the same place. The first test follows the review prompt, the store link and the privacy
 * link back to search. The second moves the stored last-prompt time to pin the thirty-day
 * boundary.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ScreenSearch.Pages;
using Xamarin.Essentials;
using Xunit;

namespace ScreenSearch.Tests
{
    public class AboutTests
    {
        static void OpenAbout(DeviceHost.AndroidDevice device)
        {
            device.ToggleMenu();
            device.Tap("About");
            device.WaitFor(() => device.VisiblePage is AboutPage);
        }

        [Fact]
        public void AboutAsksForAReviewAndOpensTheStore()
        {
            using var device = TestApp.Launch();
            OpenAbout(device);

            device.WaitFor(() => TestApp.Output.Contains("[open] market://details?id=com.screensearch.app"));
            Assert.Contains("[alert] Rate Request!: We value your continued feedback, please rate us. -> Rate Screen Search...", TestApp.Output);
            Assert.Contains("Screen Search version: 1.0", device.Texts());
            device.Tap("Privacy Policy");
            device.WaitFor(() => TestApp.Output.Contains("[open] https://privacy-policy.example/"));

            device.Tap("toolbar");
            device.WaitFor(() => device.VisiblePage is SearchPage);
        }

        [Fact]
        public void ReviewIsAskedAgainOnlyAfterThirtyDays()
        {
            using var device = TestApp.Launch();
            // At exactly thirty days back the prompt must not appear. The step below sets
            // thirty-one days and expects it, so the boundary falls between the two.
            Preferences.Set("laststorereviewprompt", DateTime.UtcNow.AddDays(-30));
            OpenAbout(device);
            device.WaitFor(() => TestApp.Output.Contains("[page] AboutPage"));
            device.Tap("toolbar");
            device.WaitFor(() => device.VisiblePage is SearchPage);
            Assert.DoesNotContain("Rate Request!", TestApp.Output);

            Preferences.Set("laststorereviewprompt", DateTime.UtcNow.AddDays(-31));
            OpenAbout(device);
            device.WaitFor(() => TestApp.Output.Contains("Rate Request!"));
        }
    }
}
