/*
 * Asks for an app store rating when the view appears, at most once per thirty-odd days, and
 * exposes a command that opens a fixed web page through the system launcher.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Plugin.StoreReview;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {

        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            if (CrossStoreReview.IsSupported)
            {
                // Days counts whole days, so 30 days 23 hours gives 30 and is skipped. With
                // nothing saved, MinValue makes the gap huge, so the first appearance prompts.
                if ((DateTime.UtcNow - Preferences.Get(key: "laststorereviewprompt", defaultValue: DateTime.MinValue)).Days > 30)
                {
                    // The time is stored before prompting, so a declined or failed request still
                    // waits another 30 days.
                    Preferences.Set(key: "laststorereviewprompt", value: DateTime.UtcNow);
                    // iOS 10.3 and later use the built-in review sheet. Other platforms get a
                    // confirm dialog first.
                    if (Device.RuntimePlatform == Device.iOS && DeviceInfo.Version >= new Version(version: "10.3"))
                    {
                        await CrossStoreReview.Current.RequestReview(launchStoreReviewPageDirect: false);
                    }
                    else
                    {
                        if (await UserDialogs.Instance.ConfirmAsync(message: "We value your continued feedback, please rate us.", title: "Rate Request!", okText: "Rate Screen Search...", cancelText: "Not Now"))
                        {
                            CrossStoreReview.Current.OpenStoreReviewPage(packageName: AppInfo.PackageName);
                        }
                    }
                }
            }
        }

        public ICommand GoToPPCommand => new Command(async () => {
            await Launcher.OpenAsync(uri: new Uri(uriString: "https://privacy-policy.example/"));
        });

        
    }
}
