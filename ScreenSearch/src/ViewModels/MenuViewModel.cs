/*
 * Menu page model with no state of its own; it relies entirely on BaseViewModel's commands and
 * appearance handling.
 */
using System;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        public MenuViewModel()
        {
        }
        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
        }
    }
}
