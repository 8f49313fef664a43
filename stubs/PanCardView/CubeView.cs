// Stand-in for PanCardView: a carousel that shows the view at SelectedIndex; moving it (a swipe
// or an arrow tap on the device) sets SelectedIndex.
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    [ContentProperty(nameof(Children))]
    public class CubeView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CubeView), propertyChanged: (b, o, n) => ((CubeView)b).ShowSelected());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CubeView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CubeView)b).ShowSelected());

        public CubeView()
        {
            Children.CollectionChanged += (s, e) =>
            {
                foreach (var control in Children.OfType<Controls.CardControl>())
                {
                    control.Owner = this;
                }
            };
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public ObservableCollection<View> Children { get; } = new ObservableCollection<View>();

        public int ItemsCount => ItemsSource?.Cast<object>().Count() ?? 0;

        /// <summary>
        /// These flags are only stored and nothing here reads them, while in PanCardView they set
        /// the swipe direction and whether the user can pan the cards.
        /// </summary>
        public bool IsHorizontalOrientation { get; set; }

        public bool IsUserInteractionEnabled { get; set; }

        public bool IsNextItemPanInteractionEnabled { get; set; }

        public bool IsUserInteractionInCourse { get; set; }

        public bool IsVerticalSwipeEnabled { get; set; }

        void ShowSelected()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            Content = items != null && SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] as View : null;
        }
    }
}

namespace PanCardView.Controls
{
    /// <summary>
    /// A control laid over the carousel.
    /// </summary>
    public abstract class CardControl : ContentView
    {
        internal CubeView Owner { get; set; }
    }

    /// <summary>
    /// An arrow whose tap moves the carousel by Step.
    /// </summary>
    public abstract class ArrowControl : CardControl
    {
        protected ArrowControl(int step)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                var index = Owner.SelectedIndex + step;
                if (index >= 0 && index < Owner.ItemsCount)
                {
                    Owner.SelectedIndex = index;
                }
            };
            GestureRecognizers.Add(tap);
        }

        public ImageSource ImageSource { get; set; }

        public int ToFadeDuration { get; set; }
    }

    public class LeftArrowControl : ArrowControl
    {
        public LeftArrowControl() : base(-1)
        {
        }
    }

    public class RightArrowControl : ArrowControl
    {
        public RightArrowControl() : base(1)
        {
        }
    }

    public class IndicatorsControl : CardControl
    {
        public Style SelectedIndicatorStyle { get; set; }

        public Style UnselectedIndicatorStyle { get; set; }
    }
}

namespace PanCardView.Processors
{
    /// <summary>
    /// The pages import this namespace and use none of its processors.
    /// </summary>
    public static class ProcessorInfo
    {
    }
}
