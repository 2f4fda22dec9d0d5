// Stand-in for the phone: starts Sticky on the Windows Phone stand-in, prints its screen as text
// and passes the user's commands (touches, keys, waiting) to it, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    public sealed class Phone
    {
        public const string Commands = "show | tap NAME [N] | type NAME TEXT | set NAME VALUE | appbar N | menu N | doubletap NAME | pinch NAME SCALE | drag NAME DX DY | photo PATH | ok | cancel | wait SECONDS | back";

        PhoneApplicationFrame frame;

        public bool Closed { get; private set; }

        public PhoneApplicationPage Page => frame.Content as PhoneApplicationPage;

        static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            var phone = new Phone();
            Emulator.ReadAnswer = () =>
            {
                var answer = Console.ReadLine();
                Console.WriteLine("> " + answer);
                return answer;
            };
            phone.Start(args.Length > 0 ? args[0] : "/MainPage.xaml");
            Console.WriteLine(phone.Screen());
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                try
                {
                    phone.Do(line);
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
                {
                    Console.WriteLine("phone: " + e.Message);
                }
                if (!phone.Closed) Console.WriteLine(phone.Screen());
            }
            if (!phone.Closed) phone.Close();
            return 0;
        }

        /// <summary>Turns the phone on in the process's culture (en-US where that is the invariant one) and starts the app at the given page.</summary>
        public void Start(string uri)
        {
            var culture = CultureInfo.CurrentCulture.Name == "" ? new CultureInfo("en-US") : CultureInfo.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.CreateDirectory("Shared/ShellContent");
            }
            Closed = false;
            new Sticky.App();
            frame = (PhoneApplicationFrame)Application.Current.RootVisual;
            frame.Closed += (s, e) => Closed = true;
            frame.Navigate(new Uri(uri, UriKind.Relative));
        }

        /// <summary>The user leaves the app: it closes and its settings are saved.</summary>
        public void Close() => frame.Close();

        /// <summary>Carries out one command line.</summary>
        public Phone Do(string line)
        {
            Act(line);
            return this;
        }

        void Act(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException("usage: " + Commands);
            switch (words[0])
            {
                case "show":
                    return;
                case "tap":
                    var target = Find(Arg(1), words.Length > 2 ? int.Parse(words[2]) : 0);
                    frame.Run(target.OnTap);
                    return;
                case "doubletap":
                    frame.Run(Find(Arg(1), 0).OnDoubleTap);
                    return;
                case "pinch":
                    var scale = double.Parse(Arg(2), CultureInfo.InvariantCulture);
                    frame.Run(() => Find(Arg(1), 0).OnManipulation(new Point(0, 0), new Point(scale, scale)));
                    return;
                case "drag":
                    var by = Arg(2).Split(' ');
                    var delta = new Point(double.Parse(by[0], CultureInfo.InvariantCulture), double.Parse(by[1], CultureInfo.InvariantCulture));
                    frame.Run(() => Find(Arg(1), 0).OnManipulation(delta, new Point(0, 0)));
                    return;
                case "type":
                    var box = (TextBox)Find(Arg(1), 0);
                    frame.Run(() =>
                    {
                        box.OnGotFocus();
                        box.Text = words.Length > 2 ? words[2] : "";
                        box.OnLostFocus();
                    });
                    return;
                case "set":
                    var element = Find(Arg(1), 0);
                    frame.Run(() => Set(element, Arg(2)));
                    return;
                case "appbar":
                case "menu":
                    var bar = Page?.ApplicationBar;
                    if (bar == null || !bar.IsVisible) throw new InvalidOperationException("no app bar is shown");
                    var items = words[0] == "appbar" ? bar.Buttons : bar.MenuItems;
                    var index = int.Parse(Arg(1));
                    if (index >= items.Count) throw new ArgumentException("no app bar item " + index);
                    frame.Run(((ApplicationBarMenuItem)items[index]).OnClick);
                    return;
                case "photo":
                    if (Emulator.OpenPhotoChooser == null) throw new InvalidOperationException("the photo chooser is not open");
                    var picture = Path.GetFullPath(Arg(1) + (words.Length > 2 ? " " + words[2] : ""));
                    if (!File.Exists(picture)) throw new ArgumentException("no picture " + picture);
                    frame.Run(() => Emulator.ChoosePhoto(picture));
                    return;
                case "ok":
                case "cancel":
                    if (Emulator.OpenPhotoChooser != null && words[0] == "cancel") frame.Run(() => Emulator.ChoosePhoto(null));
                    return;
                case "wait":
                    frame.Run(() => Emulator.Wait(TimeSpan.FromSeconds(double.Parse(Arg(1), CultureInfo.InvariantCulture))));
                    return;
                case "back":
                    if (Emulator.OpenPhotoChooser != null) frame.Run(() => Emulator.ChoosePhoto(null));
                    else frame.BackKey();
                    return;
                default:
                    throw new ArgumentException("unknown command; commands: " + Commands);
            }
        }

        static void Set(FrameworkElement element, string value)
        {
            switch (element)
            {
                case RangeBase range:
                    range.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case ToggleButton toggle:
                    toggle.IsChecked = value == "on" || value == "true";
                    break;
                case DatePicker date:
                    var day = DateTime.Parse(value, CultureInfo.InvariantCulture);
                    date.Value = day.Date + (date.Value ?? DateTime.Now).TimeOfDay;
                    break;
                case TimePicker time:
                    time.Value = (time.Value ?? DateTime.Now).Date + TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case Selector selector:
                    selector.SelectedIndex = int.Parse(value);
                    break;
                default:
                    throw new ArgumentException(element.Name + " takes no value");
            }
        }

        /// <summary>The Nth shown element of that name on the current page, list items and context menus included.</summary>
        public FrameworkElement Find(string name, int n)
        {
            var found = Shown(Page).Where(e => e.Name == name).ElementAtOrDefault(n);
            return found ?? throw new ArgumentException("no element " + name + (n > 0 ? " " + n : "") + " is shown");
        }

        static IEnumerable<FrameworkElement> Shown(FrameworkElement element)
        {
            if (element == null || element.Visibility == Visibility.Collapsed) yield break;
            yield return element;
            foreach (var child in element.ChildrenAndMenu)
                foreach (var e in Shown(child)) yield return e;
        }

        /// <summary>A text dump of the current page: its shown named elements and texts, list items and app bar.</summary>
        public string Screen()
        {
            var text = new StringBuilder();
            if (Page == null) return "(no page)";
            text.AppendLine("== " + Page.GetType().Name + " ==");
            Dump(Page, 0, text);
            var bar = Page.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                if (bar.Buttons.Count > 0)
                    text.AppendLine("app bar: " + string.Join("  ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select((b, i) => Item(i, b))));
                if (bar.MenuItems.Count > 0)
                    text.AppendLine("menu: " + string.Join("  ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select((b, i) => Item(i, b))));
            }
            return text.ToString().TrimEnd();
        }

        static string Item(int index, ApplicationBarMenuItem item) => "[" + index + "] " + item.Text + (item.IsEnabled ? "" : " (disabled)");

        static void Dump(FrameworkElement element, int depth, StringBuilder text)
        {
            if (element.Visibility == Visibility.Collapsed) return;
            var value = Value(element);
            var shown = value != null || (element.Name != null && !(element is TextBlock));
            if (shown)
            {
                text.Append(new string(' ', depth * 2)).Append(element.Name ?? "-").Append(' ').Append(element.GetType().Name);
                if (value != null) text.Append(' ').Append(value);
                if (element is Control control && !control.IsEnabled) text.Append(" (disabled)");
                text.AppendLine();
            }
            foreach (var child in element.ChildrenAndMenu) Dump(child, shown ? depth + 1 : depth, text);
        }

        static bool Painted(Brush brush) => brush != null && !(brush is SolidColorBrush { Color.A: 0 });

        static string Value(FrameworkElement element)
        {
            switch (element)
            {
                case TextBlock t:
                    return string.IsNullOrEmpty(t.Text) ? null : "\"" + t.Text + "\"" + (t.TextDecorations != null ? " underlined" : "") + (t.Opacity < 1 ? " dimmed" : "")
                        + (t.FontWeight.Weight >= 700 ? " bold" : "") + (t.Foreground is SolidColorBrush f && !Equals(f.Color, Application.Current.Resources["PhoneForegroundColor"]) ? " " + f : "");
                case TextBox t:
                    return "'" + t.Text + "'";
                case ToggleButton t:
                    return t.IsChecked == true ? "[x]" : "[ ]";
                case RangeBase r:
                    return r.Value.ToString("0.##", CultureInfo.InvariantCulture);
                case DatePicker d:
                    return d.Value?.ToString("yyyy-MM-dd");
                case TimePicker d:
                    return d.Value?.ToString("HH:mm");
                case Selector s:
                    return "selected " + s.SelectedIndex + (s.Background != null ? " background " + s.Background : "");
                case Image i:
                    return i.Source == null ? null : "image " + i.Source + (i.Opacity < 1 ? " opacity " + i.Opacity : "")
                        + (i.RenderTransform is CompositeTransform ct ? string.Format(CultureInfo.InvariantCulture, " scale {0:0.###} at {1:0.#},{2:0.#}", ct.ScaleX, ct.TranslateX, ct.TranslateY) : "");
                case MenuItem m:
                    return "\"" + m.Header + "\"";
                case PanoramaItem p:
                    return "\"" + p.Header + "\"";
                case PivotItem p:
                    return "\"" + p.Header + "\"";
                case ContentControl c when c.Content is string content:
                    return "\"" + content + "\"";
                case Control c when Painted(c.Background):
                    return "background " + c.Background;
                case Border b when Painted(b.Background):
                    return "background " + b.Background;
                case Panel p when Painted(p.Background):
                    return "background " + p.Background;
                case System.Windows.Shapes.Shape s when s.Fill != null:
                    return "fill " + s.Fill;
                default:
                    return null;
            }
        }
    }
}
