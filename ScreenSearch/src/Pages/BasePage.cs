/*
 * Base class for pages that uses the FreshMvvm content page.
 */
using FreshMvvm;
using Xamarin.Forms;

namespace ScreenSearch.Pages
{
    public class BasePage : FreshBaseContentPage
    {
    }
}
