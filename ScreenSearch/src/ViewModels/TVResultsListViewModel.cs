/*
 * Base for lists of TV results, where picking a result opens its detail page. Tablets get the
 * carousel model and other devices the tabbed one. The "SelectCommand" click flag blocks repeated
 * taps while navigation is under way. It is cleared each time the list appears again, and the
 * Flyout message is sent then too.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using ScreenSearch.Helpers;
using ScreenSearch.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class TVResultsListViewModel : ResultsListViewModel<TVListResult>
    {
        public TVResultsListViewModel() { }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            clickRegulator.ClickDone("SelectCommand");
            MessagingCenter.Instance.Send(Application.Current, Events.Flyout, true);
        }

        private async Task SelectAsync(TVListResult tvlr)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // The tapped result is handed to the pushed model as its init data.
                await CoreMethods.PushPageModel<TVCarouselTabletViewModel>(tvlr, modal: false);
            }
            else
            {
                await CoreMethods.PushPageModel<TVTabbedViewModel>(tvlr, modal: false);
            }
        }

        public Command SelectCommand
        {
            get
            {
                return new Command<TVListResult>(async (tvlr) =>
                {
                    // A true result means a selection is still pending, so this tap is ignored.
                    if (clickRegulator.SetClicked("SelectCommand", false))
                    {
                        return;
                    }
                    await SelectAsync(tvlr);
                });
            }
        }
    }
}
