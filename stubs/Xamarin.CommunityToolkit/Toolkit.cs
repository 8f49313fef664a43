// Stand-in for Xamarin.CommunityToolkit: the tab view, expander, event-to-command behaviour,
// touch and tint effects and the theme markup that the app uses. Nothing is drawn; a tap is the
// host running an element's TouchEffect command.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Behaviors")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Extensions")]

namespace Xamarin.CommunityToolkit
{
    /// <summary>
    /// Names the stand-in assembly; the app imports the bare namespace.
    /// </summary>
    public static class ToolkitInfo
    {
    }
}

namespace Xamarin.CommunityToolkit.ValueConverters
{
    /// <summary>
    /// The app imports this namespace and uses none of its converters.
    /// </summary>
    public static class ConverterInfo
    {
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    /// <summary>
    /// A value that follows the app's theme, as the core AppThemeBinding markup does.
    /// </summary>
    public class AppThemeBindingExtension : Xamarin.Forms.Xaml.AppThemeBindingExtension
    {
    }
}

namespace Xamarin.CommunityToolkit.Behaviors
{
    /// <summary>
    /// Runs Command when the named event of the attached element fires: with CommandParameter
    /// when set, else with the event's arguments.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        VisualElement element;
        EventInfo eventInfo;
        Delegate handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            element = bindable;
            // A behaviour does not inherit the binding context, so it follows its element's.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName) ?? throw new ArgumentException($"No event {EventName} on {bindable.GetType().Name}");
            handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo?.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            element = null;
            base.OnDetachingFrom(bindable);
        }

        void OnElementBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = element.BindingContext;
        }

        void OnEvent(object sender, object eventArgs)
        {
            var parameter = CommandParameter ?? eventArgs;
            if (Command?.CanExecute(parameter) == true)
            {
                Command.Execute(parameter);
            }
        }
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// Touch settings attached to an element; a tap runs Command with CommandParameter while
    /// IsAvailable is true. The animation settings only look.
    /// </summary>
    public static class TouchEffect
    {
        /// <summary>
        /// These values are only stored and no native effect is added, so a real touch neither
        /// scales, rotates, animates nor runs anything, unlike the toolkit's TouchEffect.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null);

        public static readonly BindableProperty IsAvailableProperty = BindableProperty.CreateAttached("IsAvailable", typeof(bool), typeof(TouchEffect), true);

        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);

        /// <summary>
        /// The toolkit makes the element's children input-transparent when this is true; here the
        /// flag changes nothing.
        /// </summary>
        public static readonly BindableProperty ShouldMakeChildrenInputTransparentProperty = BindableProperty.CreateAttached("ShouldMakeChildrenInputTransparent", typeof(bool), typeof(TouchEffect), true);

        public static readonly BindableProperty AnimationDurationProperty = BindableProperty.CreateAttached("AnimationDuration", typeof(int), typeof(TouchEffect), 0);

        public static readonly BindableProperty AnimationEasingProperty = BindableProperty.CreateAttached("AnimationEasing", typeof(Easing), typeof(TouchEffect), null);

        public static readonly BindableProperty PressedScaleProperty = BindableProperty.CreateAttached("PressedScale", typeof(double), typeof(TouchEffect), 1.0);

        public static readonly BindableProperty NormalRotationProperty = BindableProperty.CreateAttached("NormalRotation", typeof(double), typeof(TouchEffect), 0.0);

        public static readonly BindableProperty DisallowTouchThresholdProperty = BindableProperty.CreateAttached("DisallowTouchThreshold", typeof(int), typeof(TouchEffect), 0);

        public static ICommand GetCommand(BindableObject bindable) => (ICommand)bindable.GetValue(CommandProperty);

        public static void SetCommand(BindableObject bindable, ICommand value) => bindable.SetValue(CommandProperty, value);

        public static object GetCommandParameter(BindableObject bindable) => bindable.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject bindable, object value) => bindable.SetValue(CommandParameterProperty, value);

        public static bool GetIsAvailable(BindableObject bindable) => (bool)bindable.GetValue(IsAvailableProperty);

        public static void SetIsAvailable(BindableObject bindable, bool value) => bindable.SetValue(IsAvailableProperty, value);

        public static bool GetNativeAnimation(BindableObject bindable) => (bool)bindable.GetValue(NativeAnimationProperty);

        public static void SetNativeAnimation(BindableObject bindable, bool value) => bindable.SetValue(NativeAnimationProperty, value);

        public static bool GetShouldMakeChildrenInputTransparent(BindableObject bindable) => (bool)bindable.GetValue(ShouldMakeChildrenInputTransparentProperty);

        public static void SetShouldMakeChildrenInputTransparent(BindableObject bindable, bool value) => bindable.SetValue(ShouldMakeChildrenInputTransparentProperty, value);

        public static int GetAnimationDuration(BindableObject bindable) => (int)bindable.GetValue(AnimationDurationProperty);

        public static void SetAnimationDuration(BindableObject bindable, int value) => bindable.SetValue(AnimationDurationProperty, value);

        public static Easing GetAnimationEasing(BindableObject bindable) => (Easing)bindable.GetValue(AnimationEasingProperty);

        public static void SetAnimationEasing(BindableObject bindable, Easing value) => bindable.SetValue(AnimationEasingProperty, value);

        public static double GetPressedScale(BindableObject bindable) => (double)bindable.GetValue(PressedScaleProperty);

        public static void SetPressedScale(BindableObject bindable, double value) => bindable.SetValue(PressedScaleProperty, value);

        public static double GetNormalRotation(BindableObject bindable) => (double)bindable.GetValue(NormalRotationProperty);

        public static void SetNormalRotation(BindableObject bindable, double value) => bindable.SetValue(NormalRotationProperty, value);

        public static int GetDisallowTouchThreshold(BindableObject bindable) => (int)bindable.GetValue(DisallowTouchThresholdProperty);

        public static void SetDisallowTouchThreshold(BindableObject bindable, int value) => bindable.SetValue(DisallowTouchThresholdProperty, value);
    }

    /// <summary>
    /// The tint of an icon, attached to the image.
    /// </summary>
    public static class IconTintColorEffect
    {
        /// <summary>
        /// The colour is stored but no icon is tinted, as no effect is attached, whereas the
        /// toolkit's effect recolours the image.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), Color.Default);

        public static Color GetTintColor(BindableObject bindable) => (Color)bindable.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject bindable, Color value) => bindable.SetValue(TintColorProperty, value);
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum TabStripPlacement
    {
        Top,
        Bottom,
    }

    public enum TabIndicatorPlacement
    {
        Top,
        Center,
        Bottom,
    }

    /// <summary>
    /// Shows the content of the tab at SelectedIndex; choosing a tab sets SelectedIndex.
    /// </summary>
    [ContentProperty(nameof(TabItems))]
    public class TabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((TabView)b).ShowSelected());

        public static readonly BindableProperty TabStripBackgroundColorProperty = BindableProperty.Create(nameof(TabStripBackgroundColor), typeof(Color), typeof(TabView), Color.Default);

        public TabView()
        {
            TabItems.CollectionChanged += (s, e) => ShowSelected();
        }

        public ObservableCollection<TabViewItem> TabItems { get; } = new ObservableCollection<TabViewItem>();

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public Color TabStripBackgroundColor
        {
            get { return (Color)GetValue(TabStripBackgroundColorProperty); }
            set { SetValue(TabStripBackgroundColorProperty, value); }
        }

        /// <summary>
        /// These and the properties below are plain stored values with no effect, where the toolkit
        /// lays out, swipes and animates the tab strip from them; no tab headers are drawn here.
        /// </summary>
        public bool IsTabTransitionEnabled { get; set; }

        public bool IsSwipeEnabled { get; set; }

        public TabStripPlacement TabStripPlacement { get; set; }

        public double TabStripHeight { get; set; }

        public TabIndicatorPlacement TabIndicatorPlacement { get; set; }

        public double TabIndicatorHeight { get; set; }

        public Color TabContentBackgroundColor { get; set; }

        public View TabIndicatorView { get; set; }

        /// <summary>
        /// What a tap on a tab's header does.
        /// </summary>
        public void SelectTab(TabViewItem item)
        {
            SelectedIndex = TabItems.IndexOf(item);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The tabs that are not shown still bind their headers.
            foreach (var item in TabItems)
            {
                SetInheritedBindingContext(item, BindingContext);
            }
        }

        /// <summary>
        /// Shows the selected item first: taking the old one out of Content clears its binding
        /// context, which is then set again.
        /// </summary>
        void ShowSelected()
        {
            Content = SelectedIndex >= 0 && SelectedIndex < TabItems.Count ? TabItems[SelectedIndex] : null;
            foreach (var item in TabItems)
            {
                SetInheritedBindingContext(item, BindingContext);
                item.IsSelected = TabItems.IndexOf(item) == SelectedIndex;
            }
        }
    }

    public class TabViewItem : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TabViewItem));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// These are stored only; no header text is drawn with them.
        /// </summary>
        public Color TextColor { get; set; }

        public Color TextColorSelected { get; set; }

        public double FontSize { get; set; }

        public bool IsSelected { get; internal set; }
    }

    /// <summary>
    /// A header and a content that shows while IsExpanded; a tap on the header toggles it and
    /// runs Command.
    /// </summary>
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Expander)b).OnExpandedChanged());

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Expander));

        readonly TapGestureRecognizer headerTap;

        public Expander()
        {
            headerTap = new TapGestureRecognizer();
            headerTap.Tapped += (s, e) => IsExpanded = !IsExpanded;
        }

        public View Header
        {
            get { return (View)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        void Arrange()
        {
            Children.Clear();
            if (Header != null)
            {
                Header.GestureRecognizers.Remove(headerTap);
                Header.GestureRecognizers.Add(headerTap);
                Children.Add(Header);
            }
            if (Content != null)
            {
                // Visibility switches at once, with none of the expand or collapse animation the
                // toolkit's Expander plays.
                Content.IsVisible = IsExpanded;
                Children.Add(Content);
            }
        }

        void OnExpandedChanged()
        {
            if (Content != null)
            {
                Content.IsVisible = IsExpanded;
            }
            if (Command?.CanExecute(null) == true)
            {
                Command.Execute(null);
            }
        }
    }
}
