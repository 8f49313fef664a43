/*
 * Tablet actor view model that loads credits lazily as the carousel moves. Position 1 runs the
 * movie credits command, 2 runs the TV credits command, and other values only notify.
 */
namespace ScreenSearch.ViewModels
{
    public class ActorCarouselTabletViewModel : ActorViewModel
    {
        private int position;
        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                // Skipping equal values stops a binding write-back from fetching again. Returning
                // to page 1 or 2 later still reruns its command.
                if (position == value)
                {
                    return;
                }
                position = value;
                RaisePropertyChanged(propertyName: nameof(Position));
                // Position 0, or any value above 2, only raises the change notification and
                // fetches nothing.
                switch (position)
                {

                    case 1:
                        GetMovieCreditsCommand.Execute(null);
                        break;
                    case 2:
                        GetTVCreditsCommand.Execute(null);
                        break;
                    default:
                        break;
                }
            }
        }

        public ActorCarouselTabletViewModel()
        {

        }
    }
}
