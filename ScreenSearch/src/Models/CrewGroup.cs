/*
 * An observable list of MovieCast entries under a Group heading. Cast returns the collection
 * itself, so a view can bind to the items through a named property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ScreenSearch.Models;

namespace ScreenSearch.Models
{
    public class CrewGroup : ObservableCollection<MovieCast>
    {
        string group;
        public string Group
        {
            get => group;
            set
            {
                // The ordinal comparison skips PropertyChanged when the value is unchanged, so
                // bindings are not refreshed for nothing.
                if (string.Equals(group, value, StringComparison.Ordinal)) return;
                group = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Group)));
            }
        }

        public ObservableCollection<MovieCast> Cast { get => this; }

        public CrewGroup(List<MovieCast> list) : base(list) { }
    }
}
