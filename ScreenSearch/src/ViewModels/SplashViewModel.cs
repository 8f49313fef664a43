/*
 * Plays the splash animation and then replaces the root navigation with "Main". After a short
 * pause the icon shrinks. It then grows and fades while App.startUp is awaited, so the switch
 * waits for both startup and the animation.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Svg.Forms;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class SplashViewModel : BaseViewModel
    {
        public SplashViewModel() { }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            SvgCachedImage SplashIcon = CurrentPage.FindByName("SplashIcon") as SvgCachedImage;


            await Task.Delay(300);
            // The animation takes 500 ms on iOS and 750 ms on other platforms.
            uint anilen = (uint)(DeviceInfo.Platform == DevicePlatform.iOS ? 500 : 750);

            await SplashIcon.ScaleTo(0.05, anilen, Easing.CubicInOut);

            await Task.WhenAll
            (
                App.startUp,
                SplashIcon.ScaleTo(100, anilen, Easing.CubicInOut),
                SplashIcon.FadeTo(0, anilen, Easing.CubicInOut)
            );

            CoreMethods.SwitchOutRootNavigation("Main");
        }
    }
}
