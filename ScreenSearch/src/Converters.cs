using System;
using System.Collections;
using System.Globalization;
using ScreenSearch.Models;
using Xamarin.Forms;

namespace ScreenSearch
{
    /// <summary>
    /// The opposite of a bool.
    /// </summary>
    public class BoolReverser : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    /// <summary>
    /// True for a non-empty text, a non-empty list or any other value that is not null.
    /// </summary>
    public class HasDataFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case null:
                    return false;
                case string text:
                    return !string.IsNullOrWhiteSpace(text);
                case ICollection list:
                    return list.Count > 0;
                default:
                    return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// True for a runtime of more than 0 minutes.
    /// </summary>
    public class RuntimeHasDataFormatter : PositiveIsTrue
    {
    }

    /// <summary>
    /// Minutes as hours and minutes, e.g. 136 gives "2h 16m".
    /// </summary>
    public class RuntimeFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            var minutes = System.Convert.ToInt64(value);
            return minutes >= 60 ? $"{minutes / 60}h {minutes % 60}m" : $"{minutes}m";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// An English word such as a status, in the chosen language.
    /// </summary>
    public class LanguageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is string word ? App.TMDBService.GetTranslation(word) : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A vote average out of 10 as a percentage, e.g. 7.5 gives 75.
    /// </summary>
    public class VoteAveragePercent : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Math.Round(System.Convert.ToDouble(value) * 10);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The score ring's colour: green from 7, gold from 4, red below.
    /// </summary>
    public class VoteAverageColour : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var vote = System.Convert.ToDouble(value);
            return vote >= 7 ? Color.Green : vote >= 4 ? Color.Gold : Color.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The percentage with a small "%", e.g. 7.5 gives "75%".
    /// </summary>
    public class VoteAverageFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formatted = new FormattedString();
            formatted.Spans.Add(new Span { Text = Math.Round(System.Convert.ToDouble(value) * 10).ToString(CultureInfo.InvariantCulture), FontAttributes = FontAttributes.Bold });
            formatted.Spans.Add(new Span { Text = "%", FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) });
            return formatted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// True for a number above 0.
    /// </summary>
    public class PositiveIsTrue : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null && System.Convert.ToDouble(value) > 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// True for a text that is neither null nor empty.
    /// </summary>
    public class StringNullOrEmptyBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// NoDataText in place of a missing or empty value.
    /// </summary>
    public class NoDataConverter : BindableObject, IValueConverter
    {
        public static readonly BindableProperty NoDataTextProperty = BindableProperty.Create(nameof(NoDataText), typeof(string), typeof(NoDataConverter));

        public string NoDataText
        {
            get { return (string)GetValue(NoDataTextProperty); }
            set { SetValue(NoDataTextProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => string.IsNullOrWhiteSpace(value?.ToString()) ? NoDataText : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A date in the culture's short pattern.
    /// </summary>
    public class ShortDateFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => DateTime.TryParse(value?.ToString(), out var date) ? date.ToString(culture.DateTimeFormat.ShortDatePattern) : string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A country's release date in the culture's short pattern.
    /// </summary>
    public class ReleaseFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is Country country && DateTime.TryParse(country.release_date, out var date) ? date.ToString(culture.DateTimeFormat.ShortDatePattern) : string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A country's certification as "cert: X", or nothing without one.
    /// </summary>
    public class CertificationFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is Country country && !string.IsNullOrWhiteSpace(country.certification) ? $"cert: {country.certification}" : string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
