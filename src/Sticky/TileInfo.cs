/*
 * Describes the appearance of one tile as an observable object: image file names, colours, text,
 * font size, alignment, and calendar options. Setters raise PropertyChanged both for the property
 * itself and for any computed property that depends on it. The computed brushes, TextAlignment and
 * images are rebuilt on every read. JpegImage and PhotoImage decode the file from the
 * /Shared/ShellContent/ folder each time they are read. ForegroundBrush and BackgroundBrush are
 * excluded from data-contract serialization, leaving the Color properties as their stored form.
 * TileChanged re-raises notifications so views re-read the computed values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.IO.IsolatedStorage;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Imaging;
using System.Runtime.Serialization;

namespace Sticky
{
    public class TileInfo : INotifyPropertyChanged
    {
        //  サブ画面の表示状態.
        Visibility _CalendarVisibility = Visibility.Collapsed;      //  サブ画面カレンダ.
        /// <summary>
        /// The display date defaults to the day the object is created.
        /// </summary>
        DateTime _CalendarDate = DateTime.Today;                    //  表示日.
        /// <summary>
        /// These nullable options all start as false.
        /// </summary>
        bool? _CalendarIsMondayFirst = false;                       //  週開始.
        bool? _CalendarIsBoldFont = false;                          //  太字.
        bool? _CalendarIsWeekNum = false;                           //  週番号表示.

        string _JpegFilename;
        public string JpegFilename
        {
            get { return _JpegFilename; }
            set
            {
                _JpegFilename = value;
                this.NotifyPropertyChanged("JpegFilename");
            }
        }
        Color _Foreground;
        public Color Foreground
        {
            get { return _Foreground; }
            set
            {
                _Foreground = value;
                NotifyPropertyChanged("Foreground");
                // ForegroundBrush is built from this colour, so it is notified as well.
                NotifyPropertyChanged("ForegroundBrush");
            }
        }
        Color _Background;
        public Color Background
        {
            get { return _Background; }
            set
            {
                _Background = value;
                NotifyPropertyChanged("Background");
                NotifyPropertyChanged("BackgroundBrush");
                // MixedBackgroundBrush falls back to the background colour when there is no photo,
                // so it is notified too.
                NotifyPropertyChanged("MixedBackgroundBrush");
            }
        }
        string _PhotoFilename;
        public string PhotoFilename
        {
            get { return _PhotoFilename; }
            set
            {
                _PhotoFilename = value;
                this.NotifyPropertyChanged("PhotoFilename");
            }
        }
        string _Text;
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                NotifyPropertyChanged("Text");
            }
        }
        double _FontSize;
        public double FontSize
        {
            get { return _FontSize; }
            set
            {
                _FontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        HorizontalAlignment _HorizontalAlignment = HorizontalAlignment.Left;
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _HorizontalAlignment; }
            set
            {
                _HorizontalAlignment = value;
                NotifyPropertyChanged("HorizontalAlignment");
                // TextAlignment is computed from this value, so its notification is raised as
                // well.
                NotifyPropertyChanged("TextAlignment");
            }
        }
        VerticalAlignment _VerticalAlignment = VerticalAlignment.Top;
        public VerticalAlignment VerticalAlignment
        {
            get { return _VerticalAlignment; }
            set
            {
                _VerticalAlignment = value;
                NotifyPropertyChanged("VerticalAlignment");
            }
        }
        /// <summary>
        /// Maps the horizontal alignment to a text alignment. Stretch and any other value map to
        /// Left.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                if (this.HorizontalAlignment == System.Windows.HorizontalAlignment.Left)
                {
                    return System.Windows.TextAlignment.Left;
                }
                else if (this.HorizontalAlignment == System.Windows.HorizontalAlignment.Right)
                {
                    return System.Windows.TextAlignment.Right;
                }
                else if (this.HorizontalAlignment == System.Windows.HorizontalAlignment.Center)
                {
                    return System.Windows.TextAlignment.Center;
                }
                else
                {
                    return System.Windows.TextAlignment.Left;
                }
            }
        }

        public Visibility CalendarVisibility
        {
            get { return _CalendarVisibility; }
            set
            {
                _CalendarVisibility = value;
                NotifyPropertyChanged("CalendarVisibility");
            }
        }
        public DateTime CalendarDate
        {
            get { return _CalendarDate; }
            set
            {
                _CalendarDate = value;
                NotifyPropertyChanged("CalendarDate");
            }
        }
        public bool? CalendarIsMondayFirst
        {
            get { return _CalendarIsMondayFirst; }
            set
            {
                _CalendarIsMondayFirst = value;
                NotifyPropertyChanged("CalendarIsMondayFirst");
            }
        }
        public bool? CalendarIsBoldFont
        {
            get { return _CalendarIsBoldFont; }
            set
            {
                _CalendarIsBoldFont = value;
                NotifyPropertyChanged("CalendarIsBoldFont");
            }
        }
        public bool? CalendarIsWeekNum
        {
            get { return _CalendarIsWeekNum; }
            set
            {
                _CalendarIsWeekNum = value;
                NotifyPropertyChanged("CalendarIsWeekNum");
            }
        }

        [IgnoreDataMember]
        public Brush ForegroundBrush
        {
            get
            {
                var brush = new SolidColorBrush(this.Foreground);
                return brush;
            }
            set
            {
                this.Foreground = (value as SolidColorBrush).Color;
                this.NotifyPropertyChanged("Foreground");
                this.NotifyPropertyChanged("ForegroundBrush");
            }
        }
        [IgnoreDataMember]
        public Brush BackgroundBrush
        {
            get
            {
                var brush = new SolidColorBrush(this.Background);
                return brush;
            }
            set
            {
                this.Background = (value as SolidColorBrush).Color;
                this.NotifyPropertyChanged("Background");
                this.NotifyPropertyChanged("BackgroundBrush");
                this.NotifyPropertyChanged("MixedBackgroundBrush");
            }
        }
        /// <summary>
        /// Returns null when PhotoImage is null, which happens when the file name is empty or the
        /// file is missing.
        /// </summary>
        public Brush PhotoBrush
        {
            get
            {
                var bi = PhotoImage;
                if (bi == null) return null;
                var brush = new ImageBrush()
                {
                    ImageSource = bi
                };
                return brush;
            }
        }

        public Brush MixedBackgroundBrush
        {
            get
            {
                // A photo takes precedence over the background colour. For example, with no stored
                // photo file this returns a solid brush of Background.
                var photoBrush = PhotoBrush;
                if (photoBrush == null) return BackgroundBrush;
                return photoBrush;
            }
        }

        public BitmapImage JpegImage
        {
            get
            {
                // A missing file also gives null. Each read opens isolated storage and decodes the
                // file again.
                if (this.JpegFilename == "") return null; // when "this" doesnt have an image
                var image = new BitmapImage();
                using (var storageRoot = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (storageRoot.FileExists("/Shared/ShellContent/" + this.JpegFilename))
                    {
                        using (var source = storageRoot.OpenFile("/Shared/ShellContent/" + this.JpegFilename, FileMode.Open, FileAccess.Read))
                        {
                            image.SetSource(source);
                        }
                    }
                    else
                    {
                        image = null;
                    }
                }
                return image;
            }
        }

        public BitmapImage PhotoImage
        {
            get
            {
                // Same lookup as JpegImage, but for the photo file in the folder the photo page
                // writes to.
                if (this.PhotoFilename == "") return null; // when "this" doesnt have an image
                var image = new BitmapImage();
                using (var storageRoot = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (storageRoot.FileExists("/Shared/ShellContent/" + this.PhotoFilename))
                    {
                        using (var source = storageRoot.OpenFile("/Shared/ShellContent/" + this.PhotoFilename, FileMode.Open, FileAccess.Read))
                        {
                            image.SetSource(source);
                        }
                    }
                    else
                    {
                        image = null;
                    }
                }
                return image;
            }
        }

        /// <summary>
        /// Raises notifications for the colour, photo and calendar properties so bound views
        /// re-read them, including a photo rewritten under the same file name. Text, FontSize, the
        /// alignments and the file names are not included.
        /// </summary>
        public void TileChanged()
        {
            NotifyPropertyChanged("Foreground");
            NotifyPropertyChanged("ForegroundBrush");
            NotifyPropertyChanged("Background");
            NotifyPropertyChanged("BackgroundBrush");
            NotifyPropertyChanged("PhotoImage");
            NotifyPropertyChanged("PhotoBrush");
            NotifyPropertyChanged("MixedBackgroundBrush");

            NotifyPropertyChanged("CalendarVisibility");
            NotifyPropertyChanged("CalendarDate");
            NotifyPropertyChanged("CalendarIsMondayFirst");
            NotifyPropertyChanged("CalendarIsBoldFont");
            NotifyPropertyChanged("CalendarIsWeekNum");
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
