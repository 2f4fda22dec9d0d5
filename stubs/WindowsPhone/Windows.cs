// Stand-in for the Windows Phone platform: System.Windows core (elements, properties, resources, application).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum TextWrapping { Wrap = 1, NoWrap }
    public enum GridUnitType { Auto, Pixel, Star }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct GridLength
    {
        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct FontWeight
    {
        internal int Weight;
        public override string ToString() => Weight >= 700 ? "Bold" : "Normal";
        public static bool operator ==(FontWeight a, FontWeight b) => a.Weight == b.Weight;
        public static bool operator !=(FontWeight a, FontWeight b) => a.Weight != b.Weight;
        public override bool Equals(object o) => o is FontWeight w && w.Weight == Weight;
        public override int GetHashCode() => Weight;
    }

    public static class FontWeights
    {
        public static FontWeight Normal => new FontWeight { Weight = 400 };
        public static FontWeight Bold => new FontWeight { Weight = 700 };
    }

    public sealed class TextDecorationCollection
    {
        internal TextDecorationCollection(string name) { Name = name; }
        internal string Name { get; }
        public override string ToString() => Name;
    }

    public static class TextDecorations
    {
        public static readonly TextDecorationCollection Underline = new TextDecorationCollection("Underline");
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) { DefaultValue = defaultValue; }
        public object DefaultValue { get; }
    }

    /// <summary>A property known by name; its value lives in the CLR property of that name.</summary>
    public class DependencyProperty
    {
        static readonly Dictionary<string, DependencyProperty> byName = new Dictionary<string, DependencyProperty>();

        internal DependencyProperty(string name, object defaultValue) { Name = name; DefaultValue = defaultValue; }
        internal string Name { get; }
        internal object DefaultValue { get; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            var dp = new DependencyProperty(name, typeMetadata?.DefaultValue);
            // Registrations are keyed by name alone, so a later Register of the same name replaces
            // the earlier one even when the owner type differs; the platform keeps them apart by
            // owner type.
            byName[name] = dp;
            return dp;
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
            => Register(name, propertyType, ownerType, defaultMetadata);

        internal static DependencyProperty Named(string name)
            => byName.TryGetValue(name, out var dp) ? dp : new DependencyProperty(name, null);
    }

    public class DependencyObject
    {
        internal readonly Dictionary<string, object> Attached = new Dictionary<string, object>();
        internal readonly Dictionary<string, BindingExpression> Bindings = new Dictionary<string, BindingExpression>();

        internal static PropertyInfo FindProperty(Type type, string name)
        {
            PropertyInfo found = null;
            int depth = -1;
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.Name != name || p.GetIndexParameters().Length > 0) continue;
                int d = 0;
                for (var t = p.DeclaringType; t != null; t = t.BaseType) d++;
                if (d > depth) { found = p; depth = d; }
            }
            return found;
        }

        public object GetValue(DependencyProperty dp)
        {
            var p = FindProperty(GetType(), dp.Name);
            if (p != null) return p.GetValue(this);
            return Attached.TryGetValue(dp.Name, out var v) ? v : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            if (Bindings.TryGetValue(dp.Name, out var b) && b.Binding.Mode != BindingMode.TwoWay) ClearBinding(dp.Name);
            var p = FindProperty(GetType(), dp.Name);
            if (p != null) p.SetValue(this, value);
            else Attached[dp.Name] = value;
        }

        public void ClearValue(DependencyProperty dp)
        {
            ClearBinding(dp.Name);
            var p = FindProperty(GetType(), dp.Name);
            if (p == null) { Attached.Remove(dp.Name); return; }
            var value = dp.DefaultValue;
            if (value == null && p.PropertyType.IsValueType) value = Activator.CreateInstance(p.PropertyType);
            p.SetValue(this, value);
        }

        internal void ClearBinding(string name)
        {
            if (Bindings.TryGetValue(name, out var old)) { old.Detach(); Bindings.Remove(name); }
        }

        /// <summary>Called by a property's setter so that a TwoWay binding writes the new value back.</summary>
        internal void Changed(string name)
        {
            if (Bindings.TryGetValue(name, out var b)) b.UpdateSource();
        }
    }

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public T OldValue { get; }
        public T NewValue { get; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public bool IsHitTestVisible { get; set; } = true;
        public Transform RenderTransform { get; set; }

        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> DoubleTap;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// Both bodies are empty here, so no measure or arrange pass ever runs; on the platform
        /// these lay out the element and its children.
        /// </summary>
        public void UpdateLayout() { }
        public void Arrange(Rect finalRect) { }

        internal virtual void OnTap()
        {
            Tap?.Invoke(this, new GestureEventArgs { OriginalSource = this });
        }

        internal void OnDoubleTap() => DoubleTap?.Invoke(this, new GestureEventArgs { OriginalSource = this });

        /// <summary>
        /// Only Started and a single Delta carrying the given values are raised, and nothing
        /// follows them, whereas the platform ends a manipulation with a ManipulationCompleted
        /// event.
        /// </summary>
        internal void OnManipulation(Point translation, Point scale)
        {
            ManipulationStarted?.Invoke(this, new ManipulationStartedEventArgs { OriginalSource = this });
            ManipulationDelta?.Invoke(this, new ManipulationDeltaEventArgs(new ManipulationDelta { Translation = translation, Scale = scale }) { OriginalSource = this });
        }

        internal void OnGotFocus() => GotFocus?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        internal void OnLostFocus() => LostFocus?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
    }

    public class FrameworkElement : UIElement
    {
        FrameworkElement parent;
        object dataContext;
        bool hasDataContext;
        ResourceDictionary resources;
        Style style;
        internal Dictionary<string, object> NameScope;
        internal bool IsLoaded;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public XmlLanguage Language { get; set; }
        /// <summary>
        /// With no layout pass, the actual size is the set Width or Height, or 0 while it is unset
        /// (NaN); the platform reports the size its layout computed.
        /// </summary>
        public virtual double ActualWidth => double.IsNaN(Width) ? 0 : Width;
        public virtual double ActualHeight => double.IsNaN(Height) ? 0 : Height;
        public event RoutedEventHandler Loaded;

        public DependencyObject Parent => parent;

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        public object DataContext
        {
            get => hasDataContext ? dataContext : parent?.DataContext;
            set { dataContext = value; hasDataContext = true; RefreshBindings(); }
        }

        public Style Style
        {
            get => style;
            // The setters are written straight into the CLR properties when the style is assigned,
            // so they overwrite values set earlier; on the platform a local value takes precedence
            // over a style setter.
            set { style = value; value?.ApplyTo(this); }
        }

        public object FindName(string name)
        {
            for (var e = this; e != null; e = e.parent)
            {
                if (e.NameScope != null) return e.NameScope.TryGetValue(name, out var found) ? found : null;
            }
            return null;
        }

        public void SetBinding(DependencyProperty dp, Binding binding) => SetBinding(dp.Name, binding);

        internal void SetBinding(string property, Binding binding)
        {
            ClearBinding(property);
            var expression = new BindingExpression(this, FindProperty(GetType(), property), binding);
            Bindings[property] = expression;
            expression.Refresh();
        }

        internal CultureInfo Culture
        {
            get
            {
                for (var e = this; e != null; e = e.parent)
                    if (e.Language != null) return new CultureInfo(e.Language.IetfLanguageTag);
                return new CultureInfo("en-US");
            }
        }

        /// <summary>The elements below this one: content, children, items and the attached context menu.</summary>
        internal virtual IEnumerable<FrameworkElement> LogicalChildren => Enumerable.Empty<FrameworkElement>();

        internal IEnumerable<FrameworkElement> ChildrenAndMenu
        {
            get
            {
                foreach (var c in LogicalChildren) yield return c;
                if (Attached.TryGetValue("ContextMenu", out var menu) && menu is FrameworkElement m) yield return m;
            }
        }

        internal void Adopt(FrameworkElement child)
        {
            if (child == null) return;
            child.parent = this;
            child.RefreshBindings();
            if (IsLoaded) child.RaiseLoaded();
        }

        internal void RefreshBindings()
        {
            foreach (var b in Bindings.Values.ToList()) b.Refresh();
            foreach (var c in ChildrenAndMenu) c.RefreshBindings();
        }

        internal void RaiseLoaded()
        {
            if (!IsLoaded)
            {
                IsLoaded = true;
                Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            }
            foreach (var c in ChildrenAndMenu.ToList()) c.RaiseLoaded();
        }

        internal void Unload()
        {
            IsLoaded = false;
            foreach (var c in ChildrenAndMenu) c.Unload();
        }
    }

    public class ResourceDictionary : IEnumerable
    {
        readonly Dictionary<object, object> items = new Dictionary<object, object>();

        public object this[object key]
        {
            get
            {
                // A missing key falls back to the application's resources and then the theme's,
                // giving null when none has it; the platform's indexer looks only in the
                // dictionary itself and its merged dictionaries.
                return items.TryGetValue(key, out var v) ? v : Shared(key);
            }
            set => items[key] = value;
        }

        /// <summary>A resource of the application, else of the theme.</summary>
        internal static object Shared(object key)
        {
            var app = Application.Current?.Resources;
            if (app != null && app.items.TryGetValue(key, out var v)) return v;
            return Theme.Resources.items.TryGetValue(key, out v) ? v : null;
        }

        public void Add(object key, object value) => items.Add(key, value);
        public bool Contains(object key) => items.ContainsKey(key);
        internal bool TryGetLocal(object key, out object value) => items.TryGetValue(key, out value);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public sealed class Setter
    {
        public DependencyProperty Property { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty("Setters")]
    public class Style
    {
        public Style() { }
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; set; }
        public Style BasedOn { get; set; }
        public List<Setter> Setters { get; } = new List<Setter>();

        internal void ApplyTo(FrameworkElement element)
        {
            BasedOn?.ApplyTo(element);
            foreach (var s in Setters)
            {
                var p = DependencyObject.FindProperty(element.GetType(), s.Property.Name);
                if (p != null) p.SetValue(element, s.Value is string text ? XamlLoader.Convert(text, p.PropertyType) : s.Value);
            }
        }
    }

    public class DataTemplate
    {
        readonly Func<DependencyObject> factory;
        internal DataTemplate(Func<DependencyObject> factory) { this.factory = factory; }
        public DependencyObject LoadContent() => factory();
    }

    public class Application
    {
        public Application() { Current = this; }
        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public UIElement RootVisual { get; set; }

        public static void LoadComponent(object component, Uri resourceLocator) => XamlLoader.LoadComponent(component, resourceLocator);
    }

    public enum MessageBoxButton { OK = 0, OKCancel = 1 }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2 }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "", MessageBoxButton.OK);

        /// <summary>Prints the message and waits for the user's "ok" or "cancel".</summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Microsoft.Phone.Emulator.Say("[message] " + (string.IsNullOrEmpty(caption) ? "" : caption + ": ") + messageBoxText
                + (button == MessageBoxButton.OKCancel ? "  (ok / cancel)" : "  (ok)"));
            // There is no dialog: the text goes to the emulator's output and the answer is read as
            // a line. With OK only, the answer is ignored and OK is returned. With OKCancel,
            // anything but "ok" (trimmed, any case) counts as Cancel, and so does a missing
            // reader.
            var answer = Microsoft.Phone.Emulator.ReadAnswer?.Invoke()?.Trim().ToLowerInvariant();
            if (button == MessageBoxButton.OK) return MessageBoxResult.OK;
            return answer == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Markup
{
    public class XmlLanguage
    {
        XmlLanguage(string tag) { IetfLanguageTag = tag; }
        public string IetfLanguageTag { get; }
        public static XmlLanguage GetLanguage(string ietfLanguageTag) => new XmlLanguage(ietfLanguageTag);
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace System.Windows.Resources
{
    /// <summary>Placeholder: the sources import this namespace and use nothing from it.</summary>
    public class StreamResourceInfo { }
}

namespace System.Windows.Ink
{
    /// <summary>Placeholder: the sources import this namespace and use nothing from it.</summary>
    public class Stroke { }
}

namespace System.Windows.Documents
{
    /// <summary>Placeholder: the sources import this namespace and use nothing from it.</summary>
    public class LineBreak { }
}
