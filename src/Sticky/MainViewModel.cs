using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;

namespace Sticky
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private const string BackgroundFilename = "/Background.jpg";

        public MainViewModel()
        {
            this.StickyInfos = new ObservableCollection<StickyInfo>();
        }

        /// <summary>
        /// Every sticky kept in the application settings.
        /// </summary>
        public ObservableCollection<StickyInfo> StickyInfos { get; private set; }

        public bool IsDataLoaded { get; private set; }

        StickyInfo _TempStickyInfo;
        /// <summary>
        /// The sticky being edited, handed between the edit page and its sub pages.
        /// </summary>
        public StickyInfo TempStickyInfo
        {
            get { return _TempStickyInfo; }
            set
            {
                _TempStickyInfo = value;
                NotifyPropertyChanged("TempStickyInfo");
            }
        }

        //  Panorama item to show when the main page comes back.
        public bool isActivePinTab { get; set; }
        public bool isActiveUnpinTab { get; set; }

        /// <summary>
        /// The user's panorama background, or null when there is none.
        /// </summary>
        public BitmapImage BackgroundImage
        {
            get
            {
                using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (!isoStore.FileExists(BackgroundFilename))
                    {
                        return null;
                    }
                    using (IsolatedStorageFileStream stream = isoStore.OpenFile(BackgroundFilename, FileMode.Open, FileAccess.Read))
                    {
                        BitmapImage image = new BitmapImage();
                        image.SetSource(stream);
                        return image;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stickies from the application settings; other settings are skipped.
        /// </summary>
        public void LoadData()
        {
            foreach (object value in IsolatedStorageSettings.ApplicationSettings.Values)
            {
                StickyInfo info = value as StickyInfo;
                if (info != null)
                {
                    this.StickyInfos.Add(info);
                }
            }
            this.IsDataLoaded = true;
            NotifyPropertyChanged("IsDataLoaded");
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
