using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace ScreenSearch.Droid
{
    /// <summary>
    /// The launcher activity: initialises Xamarin.Forms and loads the shared app.
    /// </summary>
    [Activity(Label = "Screen Search", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
