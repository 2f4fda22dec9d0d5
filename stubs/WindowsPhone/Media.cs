// Stand-in for the Windows Phone platform: System.Windows.Media, its animations and images.
// No renderer is rebuilt: images keep their size, and written JPEGs are blank.
using System.Collections.Generic;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;
using StbImageSharp;
using StbImageWriteSharp;

namespace System.Windows.Media
{
    /// <summary>
    /// Imitates the media, animation and imaging types as plain data holders. Colours, brushes and
    /// transforms only store values, and the bitmap classes only record pixel sizes.
    /// </summary>
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public static bool operator ==(Color x, Color y) => x.A == y.A && x.R == y.R && x.G == y.G && x.B == y.B;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;
        public override string ToString() => string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
    }

    public static class Colors
    {
        public static Color Transparent => Color.FromArgb(0, 255, 255, 255);
        public static Color White => Color.FromArgb(255, 255, 255, 255);
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1;
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() => Color.ToString();
    }

    public class ImageSource : DependencyObject { }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Fill;
        public override string ToString() => "image " + ImageSource;
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; }
    }

    public class Transform : DependencyObject { }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class CompositeTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public struct Duration
    {
        public Duration(TimeSpan timeSpan) { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; }
    }

    public class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public event EventHandler Completed;
        internal void OnCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
    }

    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        public List<Timeline> Children { get; } = new List<Timeline>();

        /// <summary>The element whose names TargetName refers to: the component that declared the storyboard.</summary>
        internal FrameworkElement NameScopeOwner { get; set; }

        public static void SetTargetName(Timeline element, string name) => element.Attached["TargetName"] = name;
        public static void SetTargetProperty(Timeline element, PropertyPath path) => element.Attached["TargetProperty"] = path;

        /// <summary>Sets each animation's target property to its To value at once, then raises Completed.</summary>
        public void Begin()
        {
            // Everything happens synchronously inside Begin. In Silverlight, Begin returns at once
            // and the animation runs over its Duration, with Completed raised later. Here, code
            // that follows Begin already sees the end values, and all Completed handlers have
            // already run.
            foreach (var child in Children)
            {
                if (child is DoubleAnimation animation && animation.To.HasValue
                    && child.Attached.TryGetValue("TargetName", out var name)
                    && child.Attached.TryGetValue("TargetProperty", out var path)
                    && NameScopeOwner?.FindName((string)name) is DependencyObject target)
                {
                    DependencyObject.FindProperty(target.GetType(), ((PropertyPath)path).Path)?.SetValue(target, animation.To.Value);
                }
                child.OnCompleted();
            }
            OnCompleted();
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }

        /// <summary>Decodes the picture for its size.</summary>
        public void SetSource(Stream streamSource)
        {
            var info = ImageInfo.FromStream(streamSource) ?? throw new IOException("not a picture");
            PixelWidth = info.Width;
            PixelHeight = info.Height;
        }
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
        public override string ToString() => UriSource?.OriginalString ?? PixelWidth + "x" + PixelHeight;
    }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight) { PixelWidth = pixelWidth; PixelHeight = pixelHeight; }

        /// <summary>The element's size times the transform's scale.</summary>
        public WriteableBitmap(UIElement element, Transform transform)
        {
            var e = (FrameworkElement)element;
            // Only a ScaleTransform is applied. Any other transform, such as a CompositeTransform,
            // leaves the size at the element's own, whereas Silverlight applies the whole
            // transform.
            var scale = transform as ScaleTransform;
            PixelWidth = (int)(e.ActualWidth * (scale?.ScaleX ?? 1));
            PixelHeight = (int)(e.ActualHeight * (scale?.ScaleY ?? 1));
        }

        public void Render(UIElement element, Transform transform) { }
        public void Invalidate() { }
    }

    public static class Extensions
    {
        /// <summary>Writes a JPEG of the size asked; its pixels are blank, as nothing is rendered.</summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            var pixels = new byte[targetWidth * targetHeight * 3];
            new ImageWriter().WriteJpg(pixels, targetWidth, targetHeight, StbImageWriteSharp.ColorComponents.RedGreenBlue, targetStream, quality);
        }
    }
}
