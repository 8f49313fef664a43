/*
 * Tablet movie page model whose carousel Position loads each panel's data when that slide is
 * reached.
 */
using Xamarin.Forms;

namespace ScreenSearch.ViewModels
{
    public class MovieCarouselTabletViewModel : MovieViewModel
    {
        int position = 0;
        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                if (position == value) return;
                position = value;
                this.RaisePropertyChanged(nameof(Position));
                // Only a change of slide gets this far. Slide 1 runs the credits command, 2 the
                // reviews command and 3 the similar-titles command; slide 0 and any higher index
                // load nothing.
                switch (position)
                {
                    case 0:
                        break;
                    case 1:
                        GetMovieCreditsCommand.Execute(null);
                        break;
                    case 2:
                        GetReviewsCommand.Execute(null);
                        break;
                    case 3:
                        GetSimilarCommand.Execute(null);
                        break;
                }
            }
        }
        public MovieCarouselTabletViewModel()
        {

        }
    }
}
