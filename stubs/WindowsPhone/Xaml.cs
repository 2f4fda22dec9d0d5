// Stand-in for the Windows Phone platform: the XAML loader behind Application.LoadComponent.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    internal sealed class XamlLoader
    {
        static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] PresentationNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Shapes",
            "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Media.Imaging", "System.Windows.Data",
        };

        readonly object root;
        readonly Dictionary<string, object> names;
        readonly List<ResourceDictionary> scopes;

        XamlLoader(object root, Dictionary<string, object> names, IEnumerable<ResourceDictionary> scopes)
        {
            this.root = root;
            this.names = names;
            this.scopes = scopes.ToList();
        }

        static XDocument Read(Assembly assembly, string resource)
        {
            using var stream = assembly.GetManifestResourceStream(resource) ?? throw new FileNotFoundException("no XAML resource " + resource);
            return XDocument.Load(stream);
        }

        /// <summary>The type named by x:Class of a XAML file of the assembly.</summary>
        internal static Type ClassOf(Assembly assembly, string resource)
        {
            var name = (string)Read(assembly, resource).Root.Attribute(X + "Class");
            return assembly.GetType(name, true);
        }

        /// <summary>"/Assembly;component/File.xaml": builds the component's content from the file.</summary>
        internal static void LoadComponent(object component, Uri uri)
        {
            var text = uri.OriginalString.TrimStart('/');
            var cut = text.IndexOf(";component/", StringComparison.Ordinal);
            var assemblyName = text.Substring(0, cut);
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == assemblyName);
            var doc = Read(assembly, text.Substring(cut + ";component/".Length));
            var element = component as FrameworkElement;
            var names = new Dictionary<string, object>();
            if (element != null) element.NameScope = names;
            var scopes = new List<ResourceDictionary>();
            if (element != null) scopes.Add(element.Resources);
            if (component is Application app) scopes.Add(app.Resources);
            new XamlLoader(component, names, scopes).Apply(component, doc.Root);
        }

        void Apply(object obj, XElement el)
        {
            foreach (var attribute in el.Attributes())
            {
                if (attribute.IsNamespaceDeclaration) continue;
                var ns = attribute.Name.Namespace;
                var local = attribute.Name.LocalName;
                if (ns == X)
                {
                    if (local == "Name") Register(obj, attribute.Value);
                    continue;
                }
                if (local.Contains('.'))
                {
                    var dot = local.IndexOf('.');
                    SetAttached(obj, ResolveType(ns == XNamespace.None ? el.GetDefaultNamespace() : ns, local.Substring(0, dot)), local.Substring(dot + 1), attribute.Value);
                    continue;
                }
                if (ns != XNamespace.None) continue;
                if (local == "Name") { Register(obj, attribute.Value); continue; }
                var evt = obj.GetType().GetEvent(local);
                if (evt != null)
                {
                    var method = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new MissingMethodException(root.GetType().Name, attribute.Value);
                    evt.AddEventHandler(obj, Delegate.CreateDelegate(evt.EventHandlerType, root, method));
                    continue;
                }
                SetProperty(obj, local, attribute.Value);
            }

            foreach (var node in el.Nodes())
            {
                if (node is XText textNode && !string.IsNullOrWhiteSpace(textNode.Value))
                {
                    AddContent(obj, textNode.Value.Trim());
                    continue;
                }
                if (!(node is XElement child)) continue;
                var name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    var dot = name.IndexOf('.');
                    var owner = ResolveType(child.Name.Namespace, name.Substring(0, dot));
                    var property = name.Substring(dot + 1);
                    var values = child.Elements().Select(Create).ToList();
                    if (!owner.IsInstanceOfType(obj)) { SetAttachedValue(obj, owner, property, values.Single()); continue; }
                    var p = DependencyObject.FindProperty(obj.GetType(), property) ?? throw new MissingMemberException(obj.GetType().Name, property);
                    var current = p.GetValue(obj);
                    if (current is ResourceDictionary dictionary)
                    {
                        foreach (var (value, source) in values.Zip(child.Elements())) AddResource(dictionary, value, source);
                    }
                    else if (current is IList list && !(values.Count == 1 && p.CanWrite && p.PropertyType.IsInstanceOfType(values[0])))
                    {
                        foreach (var value in values) list.Add(value);
                    }
                    else p.SetValue(obj, values.Single());
                    continue;
                }
                var created = Create(child);
                if (obj is ResourceDictionary resources) AddResource(resources, created, child);
                else AddContent(obj, created);
            }
        }

        void AddResource(ResourceDictionary dictionary, object value, XElement source)
        {
            dictionary.Add((string)source.Attribute(X + "Key") ?? (string)source.Attribute(X + "Name"), value);
        }

        void Register(object obj, string name)
        {
            names[name] = obj;
            if (obj is FrameworkElement e) e.Name = name;
        }

        object Create(XElement el)
        {
            var type = ResolveType(el.Name.Namespace, el.Name.LocalName);
            if (type == typeof(DataTemplate))
            {
                var content = el.Elements().Single();
                var captured = scopes.ToList();
                return new DataTemplate(() =>
                {
                    var instanceNames = new Dictionary<string, object>();
                    var made = new XamlLoader(root, instanceNames, captured).Create(content);
                    if (made is FrameworkElement fe) fe.NameScope = instanceNames;
                    return (DependencyObject)made;
                });
            }
            if (!el.HasElements && (type.IsValueType || type == typeof(string))) return Convert(el.Value.Trim(), type);
            var obj = Activator.CreateInstance(type);
            if (obj is Storyboard storyboard) storyboard.NameScopeOwner = root as FrameworkElement;
            var pushed = obj is FrameworkElement element;
            if (pushed) scopes.Insert(0, ((FrameworkElement)obj).Resources);
            try { Apply(obj, el); }
            finally { if (pushed) scopes.RemoveAt(0); }
            return obj;
        }

        static void AddContent(object parent, object child)
        {
            var attribute = parent.GetType().GetCustomAttribute<ContentPropertyAttribute>(true)
                ?? throw new InvalidOperationException(parent.GetType().Name + " takes no content");
            var p = DependencyObject.FindProperty(parent.GetType(), attribute.Name);
            if (p.GetValue(parent) is IList list && !(p.CanWrite && p.PropertyType.IsInstanceOfType(child))) list.Add(child);
            else p.SetValue(parent, child is string text ? Convert(text, p.PropertyType) : child);
        }

        void SetAttached(object obj, Type owner, string property, string text)
        {
            var setter = owner.GetMethod("Set" + property, BindingFlags.Public | BindingFlags.Static);
            if (setter == null) return; // layout-only attached properties (Grid.Row and the like)
            var value = text.StartsWith("{") ? ProvideValue(null, null, text) : Convert(text, setter.GetParameters()[1].ParameterType);
            setter.Invoke(null, new[] { obj, value });
        }

        static void SetAttachedValue(object obj, Type owner, string property, object value)
        {
            var setter = owner.GetMethod("Set" + property, BindingFlags.Public | BindingFlags.Static)
                ?? throw new MissingMemberException(owner.Name, property);
            setter.Invoke(null, new[] { obj, value });
        }

        void SetProperty(object obj, string name, string text)
        {
            var p = DependencyObject.FindProperty(obj.GetType(), name) ?? throw new MissingMemberException(obj.GetType().Name, name);
            if (text.StartsWith("{") && !text.StartsWith("{}"))
            {
                var value = ProvideValue(obj, p, text);
                if (value is Binding) return;
                p.SetValue(obj, value);
                return;
            }
            p.SetValue(obj, Convert(text, p.PropertyType));
        }

        /// <summary>{StaticResource Key}, {Binding ...} (set on the element) and {x:Null}.</summary>
        object ProvideValue(object target, PropertyInfo property, string text)
        {
            var inner = text.Trim().Substring(1, text.Trim().Length - 2).Trim();
            var space = inner.IndexOf(' ');
            var kind = space < 0 ? inner : inner.Substring(0, space);
            var rest = space < 0 ? "" : inner.Substring(space + 1).Trim();
            switch (kind)
            {
                case "StaticResource":
                    return Lookup(rest);
                case "x:Null":
                    return null;
                case "Binding":
                    var binding = new Binding();
                    foreach (var part in SplitArguments(rest))
                    {
                        var eq = part.IndexOf('=');
                        if (eq < 0) { binding.Path = new PropertyPath(part); continue; }
                        var key = part.Substring(0, eq).Trim();
                        var value = part.Substring(eq + 1).Trim();
                        if (value.StartsWith("'")) value = value.Trim('\'');
                        // Only Path, Mode, StringFormat and Source are read, and Source takes
                        // plain text or a nested StaticResource or x:Null; keys the platform also
                        // accepts, such as Converter, ElementName or RelativeSource, end in
                        // NotSupportedException.
                        switch (key)
                        {
                            case "Path": binding.Path = new PropertyPath(value); break;
                            case "Mode": binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), value); break;
                            case "StringFormat": binding.StringFormat = value; break;
                            case "Source": binding.Source = value.StartsWith("{") ? ProvideValue(null, null, value) : value; break;
                            default: throw new NotSupportedException("Binding " + key);
                        }
                    }
                    var element = target as FrameworkElement ?? throw new NotSupportedException("a binding on " + target?.GetType().Name);
                    element.SetBinding(property.Name, binding);
                    return binding;
                // Markup extensions other than the three above, such as TemplateBinding or
                // RelativeSource, are rejected here, though the platform's XAML accepts them.
                default:
                    throw new NotSupportedException("markup extension " + kind);
            }
        }

        static IEnumerable<string> SplitArguments(string text)
        {
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0 && !quoted))
                {
                    var part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0) yield return part;
                    start = i + 1;
                }
                else if (text[i] == '\'') quoted = !quoted;
                else if (text[i] == '{' && !quoted) depth++;
                else if (text[i] == '}' && !quoted) depth--;
            }
        }

        object Lookup(string key)
        {
            foreach (var scope in scopes)
                if (scope.TryGetLocal(key, out var value)) return value;
            // A key found nowhere ends in KeyNotFoundException, where the platform's parser
            // reports a XamlParseException.
            return ResourceDictionary.Shared(key) ?? throw new KeyNotFoundException("no resource " + key);
        }

        static Type ResolveType(XNamespace ns, string name)
        {
            IEnumerable<string> fullNames;
            // Default and presentation names are tried against a fixed list of CLR namespaces, and
            // otherwise only clr-namespace mappings are read; XML namespaces that the platform
            // maps through assembly attributes throw NotSupportedException here.
            if (ns == Presentation || ns == XNamespace.None) fullNames = PresentationNamespaces.Select(n => n + "." + name);
            else if (ns.NamespaceName.StartsWith("clr-namespace:"))
                fullNames = new[] { ns.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] + "." + name };
            else throw new NotSupportedException("XML namespace " + ns);
            foreach (var fullName in fullNames)
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var type = assembly.GetType(fullName);
                    if (type != null) return type;
                }
            throw new TypeLoadException("no type " + name + " in " + ns);
        }

        /// <summary>Converts attribute text to the property's type.</summary>
        internal static object Convert(string text, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null) return text.Length == 0 ? null : Convert(text, underlying);
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(double)) return text == "Auto" ? double.NaN : double.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(Color)) return ParseColor(text);
            if (type == typeof(Brush) || type == typeof(SolidColorBrush)) return new SolidColorBrush(ParseColor(text));
            if (type == typeof(Uri)) return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            if (type == typeof(FontFamily)) return new FontFamily(text);
            // Only the weights defined by FontWeights here, Normal and Bold, convert; the platform
            // also knows names such as Light and SemiBold.
            if (type == typeof(FontWeight)) return typeof(FontWeights).GetProperty(text).GetValue(null);
            if (type == typeof(TextDecorationCollection)) return text == "Underline" ? TextDecorations.Underline : null;
            // Any prefix is dropped and the name is looked up only among the presentation
            // namespaces, so a type mapped by a clr-namespace prefix is not found here, unlike the
            // platform's parser, which resolves the prefix.
            if (type == typeof(Type)) return ResolveType(Presentation, text.Substring(text.IndexOf(':') + 1));
            if (type == typeof(DependencyProperty)) return DependencyProperty.Named(text);
            if (type == typeof(PropertyPath)) return new PropertyPath(text);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(Duration)) return new Duration(TimeSpan.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
            var numbers = text.Split(',', ' ').Where(s => s.Length > 0).ToArray();
            double N(int i) => numbers[i] == "Auto" ? double.NaN : double.Parse(numbers[i].TrimEnd('*'), CultureInfo.InvariantCulture);
            if (type == typeof(Thickness))
                return numbers.Length == 1 ? new Thickness(N(0)) : numbers.Length == 2 ? new Thickness(N(0), N(1), N(0), N(1)) : new Thickness(N(0), N(1), N(2), N(3));
            if (type == typeof(Point)) return new Point(N(0), N(1));
            if (type == typeof(GridLength))
            {
                if (text == "Auto") return GridLength.Auto;
                if (text.EndsWith("*")) return new GridLength(text == "*" ? 1 : N(0), GridUnitType.Star);
                return new GridLength(N(0));
            }
            throw new NotSupportedException("XAML text for " + type.Name);
        }

        static Color ParseColor(string text)
        {
            if (!text.StartsWith("#")) return (Color)typeof(Colors).GetProperty(text).GetValue(null);
            var hex = text.Substring(1);
            if (hex.Length == 6) hex = "FF" + hex;
            var v = uint.Parse(hex, NumberStyles.HexNumber);
            return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        }
    }
}
