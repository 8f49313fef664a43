/*
 * Xamarin.Forms page whose layout comes from its XAML, compiled ahead of time and loaded when the
 * page is constructed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ScreenSearch.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsFormPage : ContentPage
    {
        public SettingsFormPage()
        {
            // Builds the XAML-declared controls, so it must run before any code touches named page
            // elements.
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
        }
    }
}
