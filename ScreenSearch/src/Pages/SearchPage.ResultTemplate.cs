/*
 * Builds the visual tree for one search-result row in code and returns it as a ViewCell.
 * LoadDataTemplate creates a fresh tree on each call. The row's item supplies image, text, score
 * and icon values. The page's BindingContext supplies the tap command, the poster size and tablet
 * visibility. Styles and converters come through FindResource, and the page itself through
 * FindReference. Both helpers walk parentValues, so that array has to be filled before any row is
 * built.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using XFShapeView;

namespace ScreenSearch.Pages
{
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// The search-result row template; SearchPage.Layout sets root and the XAML-style parent chain.
        /// </summary>
        private sealed partial class SearchResultTemplate
        {
            internal SearchPage root;
            /// <summary>
            /// The ordered chain that both lookups search. Earlier entries win over later ones.
            /// Because both helpers iterate it with foreach, a null array makes every lookup throw
            /// NullReferenceException.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call creates new controls, so rows never share views. Bindings without a source
            /// resolve against the row's own item. Bindings with source: page read through the
            /// page's current BindingContext.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The page is resolved first, so a missing "page" name throws KeyNotFoundException
                // before any view is built.
                var page = FindReference("page");

                var cell = new ViewCell();
                // Sets the iOS default cell background to transparent, so the rounded, styled
                // frame is the only visible background.
                cell.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Cell.DefaultBackgroundColorProperty, Color.Transparent);

                var frame = new Frame
                {
                    Style = (Style)FindResource("bgFrame"),
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    CornerRadius = 10f,
                    HasShadow = false,
                };
                // Keeping children input-visible lets the inner views still receive touches while
                // the frame carries the touch effect.
                frame.SetValue(TouchEffect.ShouldMakeChildrenInputTransparentProperty, false);
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                frame.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.SelectCommand", source: page));
                // "." binds to the whole row item, so a tap runs the page's SelectCommand with the
                // tapped item as its parameter.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(2d, 0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                var posterFrame = new Xamarin.Forms.PancakeView.PancakeView
                {
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(5, 5, 0, 5),
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(10, 0, 0, 10),
                    VerticalOptions = LayoutOptions.Center,
                };
                posterFrame.SetValue(Xamarin.Forms.PancakeView.PancakeView.BorderProperty, new Xamarin.Forms.PancakeView.Border
                {
                    Color = Color.Black,
                    Thickness = 1,
                });
                // The frame's visibility is driven by the same small_image_url the poster loads,
                // through the stringNullOrEmptyBoolConverter resource.
                posterFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("small_image_url", converter: (IValueConverter)FindResource("stringNullOrEmptyBoolConverter")));

                var poster = new CachedImage
                {
                    DownsampleToViewSize = false,
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                };
                poster.SetBinding(CachedImage.SourceProperty, new Binding("small_image_url"));
                // Height and width come from the page's view model, so every row shares one poster
                // size and resizes when those values change.
                poster.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.ImageHeight", source: page));
                poster.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ImageWidth", source: page));
                posterFrame.Content = poster;
                row.Children.Add(posterFrame);

                var texts = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5),
                };

                var mainLabel = new Label
                {
                    Style = (Style)FindResource("labelMainOnBG"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                mainLabel.SetBinding(Label.TextProperty, new Binding("MainText"));
                texts.Children.Add(mainLabel);

                var subLabel = new Label
                {
                    Style = (Style)FindResource("labelSubOnBG"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                subLabel.SetBinding(Label.TextProperty, new Binding("SubText"));
                // Visibility uses the same converter as the poster frame, applied to SubText.
                subLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SubText", converter: (IValueConverter)FindResource("stringNullOrEmptyBoolConverter")));
                texts.Children.Add(subLabel);
                row.Children.Add(texts);

                // The width is fixed once per row from Device.Idiom: 300 on a tablet, 0 otherwise.
                // Visibility separately follows the page's IsTablet value.
                var overviewLabel = new Label
                {
                    Margin = new Thickness(0, 5),
                    WidthRequest = Device.Idiom == TargetIdiom.Tablet ? 300 : 0,
                    TextColor = Color.Gray,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 4,
                    BackgroundColor = Color.Gainsboro,
                };
                overviewLabel.SetBinding(Label.TextProperty, new Binding("Overview"));
                overviewLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsTablet", source: page));
                row.Children.Add(overviewLabel);

                var scoreLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                    Padding = new Thickness(2, 0, 2, 0),
                };

                var scoreView = new ShapeView
                {
                    Style = (Style)FindResource("score"),
                };
                // Three converters read the same vote_average, driving progress, border colour and
                // visibility. Each one is looked up again for every row built.
                scoreView.SetBinding(ShapeView.ProgressProperty, new Binding("vote_average", converter: (IValueConverter)FindResource("voteAveragePercent")));
                scoreView.SetBinding(ShapeView.ProgressBorderColorProperty, new Binding("vote_average", converter: (IValueConverter)FindResource("voteAverageColour")));
                scoreView.SetBinding(VisualElement.IsVisibleProperty, new Binding("vote_average", converter: (IValueConverter)FindResource("positiveIsTrue")));

                var scoreLabel = new Label
                {
                    TextColor = Color.Black,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // Binds FormattedText, so the voteAverageFormatter converter supplies a formatted
                // string rather than plain text.
                scoreLabel.SetBinding(Label.FormattedTextProperty, new Binding("vote_average", converter: (IValueConverter)FindResource("voteAverageFormatter")));
                scoreView.Content = scoreLabel;
                scoreLayout.Children.Add(scoreView);

                var icon = new SvgCachedImage
                {
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    WidthRequest = 30,
                };
                // The icon binds to SvgCachedImage through CachedImage.SourceProperty, the
                // base-class property.
                icon.SetBinding(CachedImage.SourceProperty, new Binding("Icon"));
                scoreLayout.Children.Add(icon);
                row.Children.Add(scoreLayout);

                frame.Content = row;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Searches parentValues in order. The first VisualElement whose non-null Resources
            /// holds the key wins. Entries that are not VisualElements are skipped. Next come
            /// Application.Current.Resources, and failing both it throws KeyNotFoundException
            /// naming the key. For example, if the first and third chain entries both define
            /// "score", the first entry's value is returned.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        return resource;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// For each BindableObject in parentValues, it asks that object's name scope for the
            /// name. A null scope is skipped through ?. and the next entry is tried. The first
            /// non-null match is returned, otherwise KeyNotFoundException is thrown.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        var found = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                throw new KeyNotFoundException($"Can not find the object referenced by `{name}`");
            }
        }
    }
}
