// Stand-in for the Windows Phone platform: the phone's theme resources (dark theme, blue accent).
using System.Windows.Controls;
using System.Windows.Media;

namespace System.Windows
{
    /// <summary>
    /// Each style sets only FontSize and Foreground, while the phone's own text styles also set
    /// FontFamily and Margin.
    /// </summary>
    internal static class Theme
    {
        internal static readonly ResourceDictionary Resources = Create();

        static ResourceDictionary Create()
        {
            var r = new ResourceDictionary();
            void Color(string name, Color color)
            {
                r.Add(name + "Color", color);
                r.Add(name + "Brush", new SolidColorBrush(color));
            }
            Color("PhoneAccent", Media.Color.FromArgb(255, 0x1B, 0xA1, 0xE2));
            Color("PhoneForeground", Colors.White);
            Color("PhoneBackground", Colors.Black);
            Color("PhoneChrome", Media.Color.FromArgb(255, 0x1F, 0x1F, 0x1F));
            Color("PhoneSubtle", Media.Color.FromArgb(255, 0x99, 0x99, 0x99));
            Color("PhoneDisabled", Media.Color.FromArgb(0x66, 255, 255, 255));
            r.Add("PhoneDarkThemeVisibility", Visibility.Visible);
            r.Add("PhoneLightThemeVisibility", Visibility.Collapsed);
            r.Add("PhoneFontFamilyNormal", new FontFamily("Segoe WP"));
            r.Add("PhoneFontFamilySemiLight", new FontFamily("Segoe WP SemiLight"));
            string[] sizes = { "Small", "Normal", "Medium", "MediumLarge", "Large", "ExtraLarge" };
            double[] points = { 18.667, 20, 22.667, 25.333, 32, 42.667 };
            for (int i = 0; i < sizes.Length; i++) r.Add("PhoneFontSize" + sizes[i], points[i]);
            void TextStyle(string name, double size, string brush)
            {
                var style = new Style(typeof(TextBlock));
                style.Setters.Add(new Setter { Property = DependencyProperty.Named("FontSize"), Value = size });
                style.Setters.Add(new Setter { Property = DependencyProperty.Named("Foreground"), Value = r[brush] });
                r.Add(name, style);
            }
            TextStyle("PhoneTextNormalStyle", 20, "PhoneForegroundBrush");
            TextStyle("PhoneTextSubtleStyle", 20, "PhoneSubtleBrush");
            TextStyle("PhoneTextSmallStyle", 18.667, "PhoneSubtleBrush");
            TextStyle("PhoneTextLargeStyle", 32, "PhoneForegroundBrush");
            TextStyle("PhoneTextExtraLargeStyle", 42.667, "PhoneForegroundBrush");
            TextStyle("PhoneTextTitle1Style", 72, "PhoneForegroundBrush");
            TextStyle("PhoneTextTitle2Style", 32, "PhoneForegroundBrush");
            TextStyle("PhoneTextTitle3Style", 25.333, "PhoneForegroundBrush");
            return r;
        }
    }
}
