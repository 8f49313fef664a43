/*
 * Pairs an OSAppTheme value with a display string in a plain settable holder.
 */
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class Theme
    {
        public OSAppTheme AppTheme
        {
            get;
            set;
        }
        public string DisplayTheme
        {
            get;
            set;
        }
    }
}
