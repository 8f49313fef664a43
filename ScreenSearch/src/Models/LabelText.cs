/*
 * SQLite row holding a label's English text, the text to translate and its translation, keyed
 * uniquely by PropertyName.
 */
using System.ComponentModel;
using PropertyChanged;
using SQLite;

namespace ScreenSearch.Models
{
    public class LabelText : INotifyPropertyChanged
    {
        [PrimaryKey]
        public string PropertyName { get; set; }

        public string English { get; set; }

        public string ToTranslate { get; set; }

        public string Translation { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
