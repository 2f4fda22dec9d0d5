// Stand-in for the Windows Phone platform: System.Windows.Data bindings.
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Data
{
    public enum BindingMode { OneWay = 1, OneTime = 2, TwoWay = 3 }

    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path ?? ""; }
        public string Path { get; }
    }

    /// <summary>
    /// Carries only a path, a mode, a StringFormat and a Source. The platform's Binding also has
    /// Converter, ElementName, RelativeSource, FallbackValue and TargetNullValue, which this stub
    /// lacks.
    /// </summary>
    public class Binding
    {
        public Binding() : this("") { }
        public Binding(string path) { Path = new PropertyPath(path); }
        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; } = BindingMode.OneWay;
        public string StringFormat { get; set; }
        public object Source { get; set; }
    }

    /// <summary>One binding on one element's property: follows the path, listens for changes, writes back when TwoWay.</summary>
    internal sealed class BindingExpression
    {
        readonly FrameworkElement target;
        readonly PropertyInfo property;
        readonly List<(INotifyPropertyChanged source, PropertyChangedEventHandler handler)> listeners = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        bool updating;
        object leaf;
        PropertyInfo leafProperty;

        internal BindingExpression(FrameworkElement target, PropertyInfo property, Binding binding)
        {
            this.target = target;
            this.property = property ?? throw new ArgumentException("no such property to bind on " + target.GetType().Name);
            Binding = binding;
        }

        internal Binding Binding { get; }

        internal void Detach()
        {
            foreach (var (source, handler) in listeners) source.PropertyChanged -= handler;
            listeners.Clear();
        }

        internal void Refresh()
        {
            Detach();
            leaf = null;
            leafProperty = null;
            object value = Binding.Source ?? target.DataContext;
            var parts = Binding.Path.Path.Split('.', StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                if (value == null) return;
                if (value is INotifyPropertyChanged npc)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == part) Refresh();
                    };
                    npc.PropertyChanged += handler;
                    listeners.Add((npc, handler));
                }
                var p = value.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                if (p == null) return;
                leaf = value;
                leafProperty = p;
                value = p.GetValue(p.GetMethod.IsStatic ? null : value);
            }
            if (parts.Length > 0 && leafProperty == null) return;
            if (value == null && Binding.Source == null && target.DataContext == null) return;
            SetTarget(value);
        }

        void SetTarget(object value)
        {
            if (Binding.StringFormat != null && value != null)
            {
                var format = Binding.StringFormat.Contains("{") ? Binding.StringFormat : "{0:" + Binding.StringFormat + "}";
                value = string.Format(target.Culture, format, value);
            }
            updating = true;
            try { property.SetValue(target, Convert(value, property.PropertyType)); }
            finally { updating = false; }
        }

        internal void UpdateSource()
        {
            if (updating || Binding.Mode != BindingMode.TwoWay || leafProperty == null || !leafProperty.CanWrite) return;
            updating = true;
            try { leafProperty.SetValue(leafProperty.GetMethod.IsStatic ? null : leaf, Convert(property.GetValue(target), leafProperty.PropertyType)); }
            finally { updating = false; }
        }

        static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            try
            {
                if (value is string text) return XamlLoader.Convert(text, type);
                return System.Convert.ChangeType(value, underlying);
            }
            catch (Exception)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
