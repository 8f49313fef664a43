/*
 * Builds in code the data template for one search-history chip on SearchPage: a horizontal row
 * with the entry's search text and a rounded badge showing its result count. SearchHistoryTemplate
 * keeps a reference to the page and produces chip content by building the template and creating
 * its content. Tapping a chip runs HistoryTapCommand from the page's binding context, with the
 * tapped entry as its parameter.
 */
using FreshMvvm;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ValueConverters;
using Xamarin.CommunityToolkit.UI.Views;
using ScreenSearch.Services;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using XFShapeView;
using System.Runtime.CompilerServices;
using Xamarin.Forms.PancakeView;

namespace ScreenSearch.Pages
{
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// The history-chip template: each chip is the view CreateHistoryItemTemplate builds.
        /// </summary>
        private sealed class SearchHistoryTemplate
        {
            internal SearchPage root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Each call builds a new template and creates a fresh chip view from it.
                return root.CreateHistoryItemTemplate().CreateContent();
            }
        }

        // One history entry: the search text and a badge with its result count.
        private DataTemplate CreateHistoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(4)
                };
                TouchEffect.SetNativeAnimation(stack, true);

                var tap = new TapGestureRecognizer();
                // The source is the page, so the command is looked up on the page's binding
                // context rather than on the history entry.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.HistoryTapCommand", source: this));
                // "." passes the whole bound history entry to the command.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                stack.GestureRecognizers.Add(tap);

                object style;
                // Page resources are checked first, then application resources. If neither has the
                // key, `as Style` yields null and the label keeps its default look.
                if (!Resources.TryGetValue("labelMainOnBG", out style) && Application.Current != null)
                    Application.Current.Resources.TryGetValue("labelMainOnBG", out style);

                var textLabel = new Label
                {
                    Style = style as Style,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                textLabel.SetBinding(Label.TextProperty, new Binding("SearchText"));
                stack.Children.Add(textLabel);

                var countLabel = new RoundedLabel();
                countLabel.SetValue(RoundedLabel.RoundedRadiusProperty, 10d);
                countLabel.SetValue(Label.TextColorProperty, Color.White);
                countLabel.SetValue(RoundedLabel.RoundedBackgroundColorProperty, Color.Red);
                countLabel.SetBinding(Label.TextProperty, new Binding("ResultCount"));
                // With this set to false the badge stays visible when ResultCount is 0.
                countLabel.SetValue(RoundedLabel.HideWhenZeroProperty, false);
                countLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
                stack.Children.Add(countLabel);

                return stack;
            });
        }
    }
}
