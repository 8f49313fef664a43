/*
 * Tablet TV detail model whose Position tracks the carousel page and loads that page's data when
 * it is shown: page 1 loads credits, page 2 reviews and page 3 similar shows. Page 0 and any other
 * value load nothing.
 */
using FreshMvvm;
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class TVCarouselTabletViewModel : TVViewModel
    {
        private int position;
        public int Position
        {
            get => position;
            set
            {
                // Setting the current position again neither notifies nor reloads.
                if (position == value)
                { return; }
                position = value;
                RaisePropertyChanged(nameof(Position));
                switch (position)
                {
                    case 1:
                        GetTVCreditsCommand.Execute(null);
                        break;
                    case 2:
                        GetReviewsCommand.Execute(null);
                        break;
                    case 3:
                        GetSimilarCommand.Execute(null);
                        break;
                    case 0:
                    default:
                        break;
                }
            }
        }

        public TVCarouselTabletViewModel()
        {

        }
    }
}
