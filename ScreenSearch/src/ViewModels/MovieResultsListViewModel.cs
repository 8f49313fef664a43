/*
 * Movie search results list: tapping a movie opens the tablet carousel or the phone tabbed page,
 * with repeat taps turned away.
 */
using FreshMvvm;
using ScreenSearch.Models;
using ScreenSearch.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class MovieResultsListViewModel : ResultsListViewModel<MovieListResult>
    {
        public MovieResultsListViewModel()
        {
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // SelectCommand never releases its key itself. The key is released here when the list
            // appears again, and the Flyout message resets the icon colours in subscribed page
            // models.
            clickRegulator.ClickDone("SelectCommand");
            MessagingCenter.Instance.Send(Application.Current, Events.Flyout, true);
        }

        async Task SelectAsync(MovieListResult mlr)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
                await CoreMethods.PushPageModel<MovieCarouselTabletViewModel>(mlr);
            else
                await CoreMethods.PushPageModel<MovieTabbedViewModel>(mlr);
        }

        public Command SelectCommand => new Command<MovieListResult>(async mlr =>
        {
            if (clickRegulator.SetClicked("SelectCommand"))
                return;

            await SelectAsync(mlr);
        });
    }
}
