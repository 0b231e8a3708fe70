/*
 * Observable model of one incomplete-item setting: a marker, starting and ending patterns and
 * several flags, keyed by a Guid that cannot change after construction. Each property setter
 * compares the new value with the stored one and raises PropertyChanged through ModelBase only on
 * a real change, so a bound view is notified once for each actual edit. The constructor assigns
 * through the same setters, but no handler can be attached yet at that point, so no events fire
 * while an item is being built.
 */
using System;
using System.ComponentModel;

namespace Symenex.IQ.Build.IncompleteItems.Settings
{
    /// <summary>
    /// Base for models that report property changes; derived setters pass their own property name
    /// as a string, so renaming a property means changing that string too.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected internal void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means that a handler removed on another thread between
            // the null check and the call cannot cause a null reference.
            var handler = PropertyChanged;


            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class IncompleteItem : ModelBase
    {
        private string _marker;
        private bool _repeatable;
        private string _startingPattern;
        private string _endingPattern;
        private bool _matchFormat;
        private bool _isBullet;
        private bool _showOnMenu;

        /// <summary>
        /// Id is set only here; IncompleteItemSettings and the adapter match items and rows by it.
        /// </summary>
        public Guid Id { get; private set; }
        public IncompleteItem(Guid id, string marker, bool repeatable, string startingPattern, string endingPattern, bool matchFormat, bool isBullet, bool showOnMenu)
        {
            Id = id;
            Marker = marker;
            Repeatable = repeatable;
            StartingPattern = startingPattern;
            EndingPattern = endingPattern;
            MatchFormat = matchFormat;
            IsBullet = isBullet;

            ShowOnMenu = showOnMenu;
        }

        public string Marker
        {
            get { return _marker; }
            set
            {
                // String equality is by value, so assigning an equal string raises no event.
                if (_marker == value)
                {
                    return;
                }
                _marker = value;
                this.OnPropertyChanged("Marker");
            }
        }

        public bool Repeatable
        {
            get { return _repeatable; }
            set
            {
                // For the bool properties, setting the same value is also silent; only a flip
                // raises PropertyChanged.
                if (_repeatable == value)
                {
                    return;
                }
                _repeatable = value;
                this.OnPropertyChanged("Repeatable");
            }
        }

        public string StartingPattern
        {
            get { return _startingPattern; }
            set
            {
                if (_startingPattern == value)
                {
                    return;
                }
                _startingPattern = value;
                this.OnPropertyChanged("StartingPattern");
            }
        }

        public string EndingPattern
        {
            get { return _endingPattern; }
            set
            {
                if (_endingPattern == value)
                {
                    return;
                }
                _endingPattern = value;
                this.OnPropertyChanged("EndingPattern");
            }
        }

        public bool MatchFormat
        {
            get { return _matchFormat; }
            set
            {
                if (_matchFormat == value)
                {
                    return;
                }
                _matchFormat = value;
                this.OnPropertyChanged("MatchFormat");
            }
        }

        public bool IsBullet
        {
            get { return _isBullet; }
            set
            {
                if (_isBullet == value)
                {
                    return;
                }
                _isBullet = value;
                this.OnPropertyChanged("IsBullet");
            }
        }

        /// <summary>
        /// The adapter stores this in column T6 and reads a missing value as true.
        /// </summary>
        public bool ShowOnMenu
        {
            get { return _showOnMenu; }
            set
            {
                if (_showOnMenu == value)
                {
                    return;
                }
                _showOnMenu = value;
                this.OnPropertyChanged("ShowOnMenu");
            }
        }
    }
}
