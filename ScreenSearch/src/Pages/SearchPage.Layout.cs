using FFImageLoading.Svg.Forms;
using FreshMvvm;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace ScreenSearch.Pages
{
    public partial class SearchPage : ContentPage
    {
        private SearchPage page;

        /// <summary>
        /// Builds the page in code; grid children stack in insertion order, later ones drawn on
        /// top.
        /// </summary>
        private void InitializeComponent()
        {
            ImageSource Svg(string file) => (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(file);

            var resources = new ResourceDictionary();
            resources.Add("boolReverser", new BoolReverser());
            resources.Add("positiveIsTrue", new PositiveIsTrue());
            resources.Add("voteAverageColour", new VoteAverageColour());
            resources.Add("voteAverageFormatter", new VoteAverageFormatter());
            resources.Add("voteAveragePercent", new VoteAveragePercent());
            resources.Add("stringNullOrEmptyBoolConverter", new StringNullOrEmptyBoolConverter());

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("page", this);
            if (StyleId == null)
                StyleId = "page";
            this.page = this;

            Resources = resources;
            Title = "Screen Search";

            var appResources = Application.Current.Resources;

            var stackLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            var grid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var cachedImage = new SvgCachedImage
            {
                Source = Svg("skull.svg"),
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                InputTransparent = true
            };
            cachedImage.SetBinding(VisualElement.WidthRequestProperty, "SkullWidth");
            cachedImage.SetOnAppTheme<double>(VisualElement.OpacityProperty, 0.02, 0.08);
            cachedImage.SetBinding(VisualElement.IsVisibleProperty, "BGSkullVisibile");
            grid.Children.Add(cachedImage);

            var maskLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            maskLayout.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, appResources["LightBackgroundColour"], appResources["DarkBackgroundColour"]);
            maskLayout.SetBinding(VisualElement.IsVisibleProperty, "MaskVisibile");
            grid.Children.Add(maskLayout);

            var contentLayout = new StackLayout { Margin = new Thickness(0), Padding = new Thickness(0) };
            var searchLayout = new StackLayout { Margin = new Thickness(5), Padding = new Thickness(0) };

            var pcv = new Xamarin.Forms.PancakeView.PancakeView
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(10, 0, 0, 10),
                WidthRequest = Device.Idiom == TargetIdiom.Tablet ? 300 : -1
            };
            pcv.SetBinding(VisualElement.BackgroundColorProperty, "SearchBarBG");
            pcv.SetBinding(Xamarin.Forms.PancakeView.PancakeView.BorderProperty, "pcvborder");

            var searchBar = new SearchBar
            {
                Margin = new Thickness(0),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                PlaceholderColor = Color.LightGray,
                CancelButtonColor = Color.LightGray
            };
            searchBar.SetBinding(VisualElement.BackgroundColorProperty, "SearchBarBG");
            searchBar.SetBinding(SearchBar.TextProperty, "Query");
            searchBar.SetBinding(SearchBar.PlaceholderProperty, "LabelText[SearchText]");
            searchBar.Effects.Add(new SearchBarEffect());
            var eventToCommandBehavior = new EventToCommandBehavior { EventName = "Focused" };
            eventToCommandBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ResetCommand");
            searchBar.Behaviors.Add(eventToCommandBehavior);
            var eventToCommandBehavior1 = new EventToCommandBehavior { EventName = "SearchButtonPressed" };
            eventToCommandBehavior1.SetBinding(EventToCommandBehavior.CommandProperty, "SearchCommand");
            searchBar.Behaviors.Add(eventToCommandBehavior1);
            var eventToCommandBehavior2 = new EventToCommandBehavior { EventName = "TextChanged" };
            eventToCommandBehavior2.SetBinding(EventToCommandBehavior.CommandProperty, "ResetWhenNullCommand");
            searchBar.Behaviors.Add(eventToCommandBehavior2);
            pcv.Content = searchBar;
            searchLayout.Children.Add(pcv);

            var resultIconsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            resultIconsLayout.SetBinding(VisualElement.IsVisibleProperty, "HasResults");

            var cachedImage1 = new SvgCachedImage { Source = Svg("filmsvg.svg"), WidthRequest = 30, Aspect = Aspect.AspectFit };
            cachedImage1.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            resultIconsLayout.Children.Add(cachedImage1);
            var cachedImage2 = new SvgCachedImage { Source = Svg("tvsvg.svg"), WidthRequest = 30, Aspect = Aspect.AspectFit };
            cachedImage2.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            resultIconsLayout.Children.Add(cachedImage2);
            var cachedImage3 = new SvgCachedImage { Source = Svg("personsvg.svg"), WidthRequest = 30, Aspect = Aspect.AspectFit };
            cachedImage3.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            resultIconsLayout.Children.Add(cachedImage3);

            var roundedLabel = new RoundedLabel { TextColor = Color.White, VerticalOptions = LayoutOptions.Start };
            roundedLabel.SetValue(RoundedLabel.RoundedRadiusProperty, 10d);
            roundedLabel.SetValue(RoundedLabel.RoundedBackgroundColorProperty, Color.Red);
            roundedLabel.SetBinding(Label.TextProperty, "TotalResults");
            roundedLabel.SetValue(RoundedLabel.HideWhenZeroProperty, true);
            resultIconsLayout.Children.Add(roundedLabel);
            searchLayout.Children.Add(resultIconsLayout);

            var historyLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            var frame = new Frame
            {
                Style = (Style)appResources["bgFrame"],
                CornerRadius = 10,
                Padding = new Thickness(0),
                Margin = new Thickness(20, 5),
                HasShadow = false
            };
            frame.SetBinding(VisualElement.IsVisibleProperty, "NoResults");
            var historyScrollView = new ScrollView();
            var flexLayout = new FlexLayout
            {
                Direction = FlexDirection.Row,
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.SpaceEvenly
            };
            flexLayout.SetBinding(BindableLayout.ItemsSourceProperty, "SearchHistoryList");
            var historyTemplateLoader = new SearchHistoryTemplate { root = this };
            var dataTemplate = new DataTemplate(historyTemplateLoader.LoadDataTemplate);
            historyTemplateLoader.parentValues = new object[] { dataTemplate, flexLayout, historyScrollView, frame, historyLayout, searchLayout, contentLayout, grid, stackLayout, this };
            BindableLayout.SetItemTemplate(flexLayout, dataTemplate);
            historyScrollView.Content = flexLayout;
            frame.Content = historyScrollView;
            historyLayout.Children.Add(frame);
            searchLayout.Children.Add(historyLayout);
            contentLayout.Children.Add(searchLayout);

            var listView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                BackgroundColor = Color.Transparent,
                SelectionMode = ListViewSelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = false,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "SearchResults");
            listView.SetBinding(VisualElement.IsVisibleProperty, "HasResults");
            var eventToCommandBehavior3 = new EventToCommandBehavior { EventName = "ItemAppearing" };
            eventToCommandBehavior3.SetBinding(EventToCommandBehavior.CommandProperty, "ItemAppearingCommand");
            listView.Behaviors.Add(eventToCommandBehavior3);
            var resultTemplateLoader = new SearchResultTemplate { root = this };
            var dataTemplate1 = new DataTemplate(resultTemplateLoader.LoadDataTemplate);
            resultTemplateLoader.parentValues = new object[] { dataTemplate1, listView, contentLayout, grid, stackLayout, this };
            listView.ItemTemplate = dataTemplate1;
            contentLayout.Children.Add(listView);

            var noResultsScrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
            noResultsScrollView.SetBinding(VisualElement.IsVisibleProperty, "NoResults");
            var noResultsLayout = new StackLayout();
            var stackLayout4 = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };

            var grid1 = new Grid { HorizontalOptions = LayoutOptions.Center };
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cachedImage4 = new SvgCachedImage { Source = Svg("filmsvg.svg") };
            cachedImage4.SetValue(Grid.RowProperty, 0);
            cachedImage4.SetValue(Grid.ColumnProperty, 0);
            cachedImage4.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            grid1.Children.Add(cachedImage4);
            var label = new Label { FontSize = ((double)new FontSizeConverter().ConvertFromInvariantString("Large")) };
            label.SetValue(Grid.RowProperty, 0);
            label.SetValue(Grid.ColumnProperty, 1);
            label.SetBinding(Label.TextProperty, "LabelText[MoviesText]");
            label.VerticalOptions = LayoutOptions.Center;
            grid1.Children.Add(label);

            var cachedImage5 = new SvgCachedImage { Source = Svg("tvsvg.svg") };
            cachedImage5.SetValue(Grid.RowProperty, 1);
            cachedImage5.SetValue(Grid.ColumnProperty, 0);
            cachedImage5.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            grid1.Children.Add(cachedImage5);
            var label1 = new Label { FontSize = ((double)new FontSizeConverter().ConvertFromInvariantString("Large")) };
            label1.SetValue(Grid.RowProperty, 1);
            label1.SetValue(Grid.ColumnProperty, 1);
            label1.SetBinding(Label.TextProperty, "LabelText[TVText]");
            label1.VerticalOptions = LayoutOptions.Center;
            grid1.Children.Add(label1);

            var cachedImage6 = new SvgCachedImage { Source = Svg("personsvg.svg") };
            cachedImage6.SetValue(Grid.RowProperty, 2);
            cachedImage6.SetValue(Grid.ColumnProperty, 0);
            cachedImage6.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            grid1.Children.Add(cachedImage6);
            var label2 = new Label { FontSize = ((double)new FontSizeConverter().ConvertFromInvariantString("Large")) };
            label2.SetValue(Grid.RowProperty, 2);
            label2.SetValue(Grid.ColumnProperty, 1);
            label2.SetBinding(Label.TextProperty, "LabelText[PeopleText]");
            label2.VerticalOptions = LayoutOptions.Center;
            grid1.Children.Add(label2);
            stackLayout4.Children.Add(grid1);

            var activityIndicator = new ActivityIndicator { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsSearching");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsSearching");
            stackLayout4.Children.Add(activityIndicator);
            noResultsLayout.Children.Add(stackLayout4);

            var stackLayout6 = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 20)
            };
            var cachedImage7 = new SvgCachedImage
            {
                Source = Svg("screensearchoutline.svg"),
                WidthRequest = 125,
                HeightRequest = 75,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.Fill
            };
            cachedImage7.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            stackLayout6.Children.Add(cachedImage7);
            var cachedImage8 = new SvgCachedImage
            {
                Source = Svg("skull.svg"),
                WidthRequest = 50,
                HeightRequest = 75,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit
            };
            stackLayout6.Children.Add(cachedImage8);
            noResultsLayout.Children.Add(stackLayout6);
            noResultsScrollView.Content = noResultsLayout;
            contentLayout.Children.Add(noResultsScrollView);

            grid.Children.Add(contentLayout);
            stackLayout.Children.Add(grid);
            Content = stackLayout;
        }
    }
}
