/*
 * Page that uses its binding context as a TV view model and, when its credits or similar sections
 * appear, runs the matching view model command to load them.
 */
using System;
using ScreenSearch.Models;
using ScreenSearch.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVTabbedPage : ContentPage
    {

        public TVTabbedPage()
        {
            InitializeComponent();
        }

        public TVViewModel ViewModel
        {
            // Yields null when BindingContext is unset or is not a TVViewModel.
            get => BindingContext as TVViewModel;
            set
            {
                // Assigning the same instance again neither resets BindingContext nor raises a
                // change.
                if (object.Equals(ViewModel, value))
                    return;

                BindingContext = value;
                // The caller name fills in the property name, so listeners see "ViewModel" change.
                OnPropertyChanged();
            }
        }

        #region Events
        private void Credits_Appearing(object sender, EventArgs e)
        {
            // ViewModel must already be set when this section appears.
            ViewModel.GetTVCreditsCommand.Execute(null);
        }

        private void Similar_Appearing(object sender, EventArgs e)
        {
            ViewModel.GetSimilarNextPageCommand.Execute(true);
        }

        #endregion
    }
}
