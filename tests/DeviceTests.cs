using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using ScreenSearch.Droid;
using ScreenSearch.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace ScreenSearch.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void MainActivityStartsTheShellWithSearchAndMenu()
        {
            using var device = TestApp.Launch();

            Assert.Contains("[appcenter] started", TestApp.Output);
            Assert.True(TestApp.Output.IndexOf("[page] SplashPage") < TestApp.Output.IndexOf("[page] SearchPage"));
            device.Run(() =>
            {
                var shell = Assert.IsType<FreshMvvm.FreshMasterDetailNavigationContainer>(Application.Current.MainPage);
                Assert.IsType<SearchPage>(((NavigationPage)shell.Detail).CurrentPage);
                Assert.IsType<MenuPage>(shell.Flyout);
            });
        }

        [Fact]
        public void RenderersRoundTheLabelAndClearTheSearchPlate()
        {
            using var device = TestApp.Launch();

            device.Run(() =>
            {
                var context = new Context(3);
                var badge = (RoundedLabelRenderer)Platform.CreateRendererWithContext(new RoundedLabel { RoundedRadius = 10, Text = "7" }, context);
                Assert.Equal(30f, ((GradientDrawable)badge.Control.Background).CornerRadius);
                Assert.Equal(20, badge.Control.PaddingLeft);
                Assert.Equal(20, badge.Control.PaddingRight);

                var pill = (RoundedLabelRenderer)Platform.CreateRendererWithContext(new RoundedLabel { RoundedRadius = 0, Text = "42" }, context);
                Assert.Equal((float)(3 * pill.GetDesiredSize(0, 0).Request.Height / 2), ((GradientDrawable)pill.Control.Background).CornerRadius);
                Assert.Equal(15, pill.Control.PaddingLeft);

                var bar = (SearchBarRenderer)Platform.CreateRendererWithContext(new SearchBar(), context);
                var plate = bar.Control.FindViewById(context.Resources.GetIdentifier("android:id/search_plate", null, null));
                Assert.Equal(Android.Graphics.Color.Transparent, ((ColorDrawable)plate.Background).Color);
            });
        }
    }
}
