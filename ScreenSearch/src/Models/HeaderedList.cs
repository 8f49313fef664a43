/*
 * Two observable collections listed under a year heading: MovieGroup holds ActorMovieCast items
 * and TVGroup holds ActorTVCast items. Each raises PropertyChanged for its heading only when the
 * value differs by ordinal comparison. Each also exposes itself through a named property for
 * binding, and Clone builds a new group with the same heading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ScreenSearch.Models;
using System.Collections.ObjectModel;

namespace ScreenSearch.Models
{
    public class MovieGroup : ObservableCollection<ActorMovieCast>, ICloneable<MovieGroup>
    {
        string releaseYear;
        public string ReleaseYear
        {
            get => releaseYear;
            set
            {
                if (string.Equals(releaseYear, value, StringComparison.Ordinal)) return;
                releaseYear = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ReleaseYear)));
            }
        }
        public ObservableCollection<ActorMovieCast> YearMovies { get => this; }
        public MovieGroup(List<ActorMovieCast> list) : base(list) { }

        /// <summary>
        /// ToList copies the items into a fresh list for the new group, so adding to or removing
        /// from the clone leaves this group's list unchanged.
        /// </summary>
        public MovieGroup Clone()
        {
            // The initializer sets the heading after construction, so the notification fires on
            // the new object before anything can have subscribed to it.
            var newCloned = new MovieGroup(this.YearMovies.ToList()) {
            ReleaseYear = this.ReleaseYear
            };
            return newCloned;
        }
    }

    public class TVGroup : ObservableCollection<ActorTVCast>, ICloneable<TVGroup>
    {
        string firstAirYear;
        public string FirstAirYear
        {
            get => firstAirYear;
            set
            {
                if (string.Equals(firstAirYear, value, StringComparison.Ordinal)) return;
                firstAirYear = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(FirstAirYear)));
            }
        }
        public ObservableCollection<ActorTVCast> YearTV { get => this; }
        public TVGroup(List<ActorTVCast> list) : base(list) { }
        /// <summary>
        /// Works like MovieGroup.Clone, with FirstAirYear carried over instead of ReleaseYear.
        /// </summary>
        public TVGroup Clone()
        {
            var newCloned = new TVGroup(this.YearTV.ToList()) {
                FirstAirYear = this.FirstAirYear
            };
            return newCloned;
        }

    }
}
