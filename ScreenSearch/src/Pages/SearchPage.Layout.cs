/*
 * Builds the page's control tree in code, binding each control to named properties of its binding
 * context.
 */
using FFImageLoading.Svg.Forms;
using FreshMvvm;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace ScreenSearch.Pages
{
    public partial class SearchPage : ContentPage
    {
        /// <summary>
        /// Set to this page by InitializeComponent.
        /// </summary>
        private SearchPage page;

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

            var backgroundSkull = new SvgCachedImage
            {
                Source = Svg("skull.svg"),
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                InputTransparent = true
            };
            backgroundSkull.SetBinding(VisualElement.WidthRequestProperty, "SkullWidth");
            backgroundSkull.SetOnAppTheme<double>(VisualElement.OpacityProperty, 0.02, 0.08);
            backgroundSkull.SetBinding(VisualElement.IsVisibleProperty, "BGSkullVisibile");
            grid.Children.Add(backgroundSkull);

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
            var focusedBehavior = new EventToCommandBehavior { EventName = "Focused" };
            focusedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ResetCommand");
            searchBar.Behaviors.Add(focusedBehavior);
            var searchButtonBehavior = new EventToCommandBehavior { EventName = "SearchButtonPressed" };
            searchButtonBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchCommand");
            searchBar.Behaviors.Add(searchButtonBehavior);
            var textChangedBehavior = new EventToCommandBehavior { EventName = "TextChanged" };
            textChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ResetWhenNullCommand");
            searchBar.Behaviors.Add(textChangedBehavior);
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

            var filmIcon = new SvgCachedImage { Source = Svg("filmsvg.svg"), WidthRequest = 30, Aspect = Aspect.AspectFit };
            filmIcon.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            resultIconsLayout.Children.Add(filmIcon);
            var tvIcon = new SvgCachedImage { Source = Svg("tvsvg.svg"), WidthRequest = 30, Aspect = Aspect.AspectFit };
            tvIcon.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            resultIconsLayout.Children.Add(tvIcon);
            var personIcon = new SvgCachedImage { Source = Svg("personsvg.svg"), WidthRequest = 30, Aspect = Aspect.AspectFit };
            personIcon.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            resultIconsLayout.Children.Add(personIcon);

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
            var historyTemplate = new DataTemplate(historyTemplateLoader.LoadDataTemplate);
            historyTemplateLoader.parentValues = new object[] { historyTemplate, flexLayout, historyScrollView, frame, historyLayout, searchLayout, contentLayout, grid, stackLayout, this };
            BindableLayout.SetItemTemplate(flexLayout, historyTemplate);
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
            var itemAppearingBehavior = new EventToCommandBehavior { EventName = "ItemAppearing" };
            itemAppearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemAppearingCommand");
            listView.Behaviors.Add(itemAppearingBehavior);
            var resultTemplateLoader = new SearchResultTemplate { root = this };
            var resultTemplate = new DataTemplate(resultTemplateLoader.LoadDataTemplate);
            resultTemplateLoader.parentValues = new object[] { resultTemplate, listView, contentLayout, grid, stackLayout, this };
            listView.ItemTemplate = resultTemplate;
            contentLayout.Children.Add(listView);

            var noResultsScrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
            noResultsScrollView.SetBinding(VisualElement.IsVisibleProperty, "NoResults");
            var noResultsLayout = new StackLayout();
            var legendLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };

            var legendGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
            legendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            legendGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            legendGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            legendGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            legendGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            legendGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var filmLegendIcon = new SvgCachedImage { Source = Svg("filmsvg.svg") };
            filmLegendIcon.SetValue(Grid.RowProperty, 0);
            filmLegendIcon.SetValue(Grid.ColumnProperty, 0);
            filmLegendIcon.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            legendGrid.Children.Add(filmLegendIcon);
            var moviesLabel = new Label { FontSize = ((double)new FontSizeConverter().ConvertFromInvariantString("Large")) };
            moviesLabel.SetValue(Grid.RowProperty, 0);
            moviesLabel.SetValue(Grid.ColumnProperty, 1);
            moviesLabel.SetBinding(Label.TextProperty, "LabelText[MoviesText]");
            moviesLabel.VerticalOptions = LayoutOptions.Center;
            legendGrid.Children.Add(moviesLabel);

            var tvLegendIcon = new SvgCachedImage { Source = Svg("tvsvg.svg") };
            tvLegendIcon.SetValue(Grid.RowProperty, 1);
            tvLegendIcon.SetValue(Grid.ColumnProperty, 0);
            tvLegendIcon.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            legendGrid.Children.Add(tvLegendIcon);
            var tvLabel = new Label { FontSize = ((double)new FontSizeConverter().ConvertFromInvariantString("Large")) };
            tvLabel.SetValue(Grid.RowProperty, 1);
            tvLabel.SetValue(Grid.ColumnProperty, 1);
            tvLabel.SetBinding(Label.TextProperty, "LabelText[TVText]");
            tvLabel.VerticalOptions = LayoutOptions.Center;
            legendGrid.Children.Add(tvLabel);

            var personLegendIcon = new SvgCachedImage { Source = Svg("personsvg.svg") };
            personLegendIcon.SetValue(Grid.RowProperty, 2);
            personLegendIcon.SetValue(Grid.ColumnProperty, 0);
            personLegendIcon.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            legendGrid.Children.Add(personLegendIcon);
            var peopleLabel = new Label { FontSize = ((double)new FontSizeConverter().ConvertFromInvariantString("Large")) };
            peopleLabel.SetValue(Grid.RowProperty, 2);
            peopleLabel.SetValue(Grid.ColumnProperty, 1);
            peopleLabel.SetBinding(Label.TextProperty, "LabelText[PeopleText]");
            peopleLabel.VerticalOptions = LayoutOptions.Center;
            legendGrid.Children.Add(peopleLabel);
            legendLayout.Children.Add(legendGrid);

            var activityIndicator = new ActivityIndicator { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsSearching");
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsSearching");
            legendLayout.Children.Add(activityIndicator);
            noResultsLayout.Children.Add(legendLayout);

            var logoLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 20)
            };
            var logoImage = new SvgCachedImage
            {
                Source = Svg("screensearchoutline.svg"),
                WidthRequest = 125,
                HeightRequest = 75,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.Fill
            };
            logoImage.SetBinding(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, new Binding("IconColour", BindingMode.OneWay));
            logoLayout.Children.Add(logoImage);
            var logoSkull = new SvgCachedImage
            {
                Source = Svg("skull.svg"),
                WidthRequest = 50,
                HeightRequest = 75,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit
            };
            logoLayout.Children.Add(logoSkull);
            noResultsLayout.Children.Add(logoLayout);
            noResultsScrollView.Content = noResultsLayout;
            contentLayout.Children.Add(noResultsScrollView);

            grid.Children.Add(contentLayout);
            stackLayout.Children.Add(grid);
            Content = stackLayout;
        }
    }
}
