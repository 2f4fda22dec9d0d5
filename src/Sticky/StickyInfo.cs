/*
 * Holds one sticky note's data as an observable object: key, pin status, creation date, front and
 * back tiles, and alarm settings. Each setter stores its value and raises PropertyChanged so bound
 * views update. Save and Delete store or remove the object itself in the application's
 * IsolatedStorageSettings under its Key, and persist straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Scheduler;

namespace Sticky
{
    public class StickyInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Numeric values are fixed at 0 for pinned and 1 for unpinned.
        /// </summary>
        public enum Statuses
        {
            //  Pin exists.
            Pin = 0,
            //  Pin doesn't exist.
            Unpin = 1,
        }

        string _Key;
        /// <summary>
        /// Key is the settings entry name that Save and Delete use.
        /// </summary>
        public string Key
        {
            get { return _Key; }
            set
            {
                _Key = value;
                this.NotifyPropertyChanged("Key");
            }
        }
        Statuses _Status;
        public Statuses Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }
        DateTime _Created;
        public DateTime Created
        {
            get { return _Created; }
            set
            {
                _Created = value;
                NotifyPropertyChanged("Created");
                // CreatedText is derived from Created, so both notifications are raised.
                NotifyPropertyChanged("CreatedText");
            }
        }
        public string CreatedText
        {
            get
            {
                // The "d" format gives the short date pattern of the current culture.
                return string.Format("{0:d}", Created);
            }
        }
        TileInfo _FrontTile;
        public TileInfo FrontTile
        {
            get { return _FrontTile; }
            set
            {
                _FrontTile = value;
                NotifyPropertyChanged("FrontTile");
            }
        }
        bool _IsEnabledBackTile;
        public bool IsEnabledBackTile
        {
            get { return _IsEnabledBackTile; }
            set
            {
                _IsEnabledBackTile = value;
                NotifyPropertyChanged("IsEnabledBackTile");
            }
        }
        TileInfo _BackTile;
        public TileInfo BackTile
        {
            get { return _BackTile; }
            set
            {
                _BackTile = value;
                NotifyPropertyChanged("BackTile");
            }
        }
        bool _IsEnabledAlarm;
        public bool IsEnabledAlarm
        {
            get { return _IsEnabledAlarm; }
            set
            {
                _IsEnabledAlarm = value;
                NotifyPropertyChanged("IsEnabledAlarm");
            }
        }
        DateTime? _AlarmDate;
        public DateTime? AlarmDate
        {
            get { return _AlarmDate; }
            set
            {
                _AlarmDate = value;
                NotifyPropertyChanged("AlarmDate");
            }
        }
        DateTime? _AlarmTime;
        /// <summary>
        /// The alarm date and time are separate nullable values, and nothing in this class combines
        /// them.
        /// </summary>
        public DateTime? AlarmTime
        {
            get { return _AlarmTime; }
            set
            {
                _AlarmTime = value;
                NotifyPropertyChanged("AlarmTime");
            }
        }
        /// <summary>
        /// Defaults to no recurrence.
        /// </summary>
        RecurrenceInterval _AlarmInterval = RecurrenceInterval.None;
        public RecurrenceInterval AlarmInterval
        {
            get { return _AlarmInterval; }
            set
            {
                _AlarmInterval = value;
                NotifyPropertyChanged("AlarmInterval");
            }
        }

        /// <summary>
        /// Replaces the existing entry or adds a new one, then writes the settings to storage.
        /// Raising Key afterwards makes views bound to Key refresh even though its value did not
        /// change.
        /// </summary>
        public void Save()
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (settings.Contains(this.Key))
            {
                settings[this.Key] = this;
            }
            else
            {
                settings.Add(this.Key, this);
            }
            settings.Save();

            this.NotifyPropertyChanged("Key");
        }

        /// <summary>
        /// Removes the entry only if it exists, but writes the settings and raises Key either way.
        /// </summary>
        public void Delete()
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (settings.Contains(this.Key))
            {
                settings.Remove(this.Key);
            }
            settings.Save();

            this.NotifyPropertyChanged("Key");
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // The handler is copied to a local first so an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
