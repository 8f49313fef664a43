/*
 * Checks the Android startup order and the custom renderers by inspecting the live view tree on
 * the UI thread through device.Run. The first test confirms that the splash page comes before
 * search. It also checks that the main page is a master-detail shell, with search in the detail
 * stack and the menu as flyout. The second test finds the counter label and the search bar in the
 * tree and reads their native backgrounds and padding.
 */
using System.Collections.Generic;
using System.Linq;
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
                var views = Tree(device.VisiblePage).ToList();
                // HideWhenZero singles out the counter among the rounded labels. Single throws if
                // none or several match.
                var counter = (RoundedLabelRenderer)Platform.GetRenderer(views.OfType<RoundedLabel>().Single(l => l.HideWhenZero));
                Assert.Equal(30f, ((GradientDrawable)counter.Control.Background).CornerRadius);
                Assert.Equal(20, counter.Control.PaddingLeft);
                Assert.Equal(20, counter.Control.PaddingRight);

                var bar = (SearchBarRenderer)Platform.GetRenderer(views.OfType<SearchBar>().Single());
                // The plate is reached by its platform resource identifier under the native search
                // control, then its background colour is read.
                var plate = bar.Control.FindViewById(bar.Resources.GetIdentifier("android:id/search_plate", null, null));
                Assert.Equal(Android.Graphics.Color.Transparent, ((ColorDrawable)plate.Background).Color);
            });
        }

        /// <summary>
        /// The element and every view under it, shown or hidden.
        /// </summary>
        static IEnumerable<Element> Tree(Element element) => ((IElementController)element).LogicalChildren.SelectMany(Tree).Prepend(element);
    }
}
