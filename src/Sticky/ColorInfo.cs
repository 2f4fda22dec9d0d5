/*
 * Holds one named color that views can bind to, and raises change notifications so they refresh.
 * Setting OriginalColor also sets Color. Setting Color or Brightness announces Color, ColorBrush,
 * OriginalColorBrush and Brightness together, because all four are computed from the same stored
 * color. Brightness is read and written by converting the color to HSBColor and back.
 * OriginalColorBrush shows the phone foreground color when the color matches the phone background.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace Sticky
{
    public class ColorInfo : INotifyPropertyChanged
    {
        public ColorInfo()
        {
        }
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }
        private Color _Color;
        public Color Color
        {
            get { return _Color; }
            set { _Color = value; NotifyPropertyChanged("Color"); NotifyPropertyChanged("ColorBrush");NotifyPropertyChanged("OriginalColorBrush");NotifyPropertyChanged("Brightness"); }
        }
        private Color _OriginalColor;
        public Color OriginalColor
        {
            get { return _OriginalColor; }
            // Assigning through the Color property rather than the field resets the current color
            // to the original and raises all of Color's notifications as well.
            set { _OriginalColor = value; Color = value; NotifyPropertyChanged("OriginalColor"); }
        }

        public byte Alpha
        {
            get { return _Color.A; }
            // Color is a struct, so writing A on the field changes the stored color in place; only
            // Color and ColorBrush are announced here.
            set { _Color.A = value; NotifyPropertyChanged("Color"); NotifyPropertyChanged("ColorBrush"); }
        }

        public Color PhoneForegroundColor { get; set; }
        public Color PhoneBackgroundColor { get; set; }

        public SolidColorBrush ColorBrush
        {
            get { return new SolidColorBrush(_Color); }
        }

        public SolidColorBrush OriginalColorBrush
        {
            get 
            {
                // The comparison includes alpha. The brush is built from the current Color, not
                // OriginalColor, with alpha forced to 255, so a Color of (128,255,0,0) yields an
                // opaque (255,255,0,0) brush.
                if (Color == PhoneBackgroundColor)
                    return new SolidColorBrush(PhoneForegroundColor);
                return new SolidColorBrush(Color.FromArgb(255,_Color.R,_Color.G,_Color.B));
            }
        }
        public double Brightness
        {
            get
            {
                HSBColor hsb = HSBColor.FromColor(Color);
                return hsb.B;
            }
            set 
            {
                HSBColor hsb = HSBColor.FromColor(Color);
                hsb.B = value;
                // Assigning through Color rather than _Color raises the full set of notifications
                // for the new color.
                Color = hsb.ToColor();
            }
        }

        public double OriginalBrightness
        {
            get
            {
                HSBColor hsb = HSBColor.FromColor(OriginalColor);
                return hsb.B;
            }
        }
          #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
