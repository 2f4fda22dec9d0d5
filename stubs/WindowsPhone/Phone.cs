// Stand-in for the Windows Phone platform: the phone's services (app bar, tiles, reminders, tasks, licence,
// settings, timers, touch events) and the hooks by which the phone stand-in (stubs/Phone) or a test drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace Microsoft.Phone
{
    /// <summary>What the phone's user and screen do: where the phone's messages go and where answers come from.</summary>
    public static class Emulator
    {
        /// <summary>Where the phone says what happened (tiles, reminders, messages).</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>The user's answer to a message box ("ok" or "cancel"); null when there is none.</summary>
        public static Func<string> ReadAnswer = () => null;

        internal static void Say(string text) => Output?.Invoke(text);

        /// <summary>The photo chooser that waits for the user's picture, if any.</summary>
        public static PhotoChooserTask OpenPhotoChooser { get; internal set; }

        /// <summary>The user picks a picture (a file path), or cancels with null.</summary>
        public static void ChoosePhoto(string path)
        {
            var task = OpenPhotoChooser;
            OpenPhotoChooser = null;
            task?.Complete(path);
        }

        /// <summary>Time passes: due timers tick in order.</summary>
        public static void Wait(TimeSpan span) => DispatcherTimer.Advance(span);

        /// <summary>A new phone: no extra tiles, reminders, timers or open chooser; settings read again from the store.</summary>
        public static void Reset()
        {
            ShellTile.Reset();
            ScheduledActionService.Actions.Clear();
            DispatcherTimer.Running.Clear();
            OpenPhotoChooser = null;
            IsolatedStorageSettings.Reload();
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }

    public class ManipulationStartedEventArgs : RoutedEventArgs { }

    public class ManipulationDelta
    {
        public Point Translation { get; internal set; }
        public Point Scale { get; internal set; }
    }

    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        internal ManipulationDeltaEventArgs(ManipulationDelta delta) { DeltaManipulation = delta; }
        public ManipulationDelta DeltaManipulation { get; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>Ticks while the phone waits (Emulator.Wait), on a clock of its own.</summary>
    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        static DateTime clock = DateTime.MinValue;
        DateTime due;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled => Running.Contains(this);
        public event EventHandler Tick;

        public void Start()
        {
            due = clock + Interval;
            if (!Running.Contains(this)) Running.Add(this);
        }

        public void Stop() => Running.Remove(this);

        internal static void Advance(TimeSpan span)
        {
            var end = clock + span;
            while (true)
            {
                var next = Running.OrderBy(t => t.due).FirstOrDefault(t => t.due <= end);
                if (next == null) break;
                clock = next.due;
                next.due = clock + (next.Interval > TimeSpan.Zero ? next.Interval : TimeSpan.FromMilliseconds(1));
                next.Tick?.Invoke(next, EventArgs.Empty);
            }
            clock = end;
        }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>The app's settings: a dictionary kept in the isolated store with DataContractSerializer.</summary>
    public sealed class IsolatedStorageSettings : IEnumerable<KeyValuePair<string, object>>
    {
        const string FileName = "__ApplicationSettings";
        static IsolatedStorageSettings current;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings => current ??= Load();

        internal static void Reload() => current = null;

        public object this[string key]
        {
            get => values[key];
            set => values[key] = value;
        }

        /// <summary>
        /// Only Values, Add, Contains, Remove and the indexer are offered here. The platform's
        /// IsolatedStorageSettings also has Keys, Count, Clear and TryGetValue.
        /// </summary>
        public ICollection Values => values.Values;
        public void Add(string key, object value) => values.Add(key, value);
        public bool Contains(string key) => values.ContainsKey(key);
        public bool Remove(string key) => values.Remove(key);

        /// <summary>Writes the values' type names on the first line, then the dictionary as XML.</summary>
        public void Save()
        {
            var types = values.Values.Where(v => v != null).Select(v => v.GetType()).Distinct().ToList();
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            using var stream = new IsolatedStorageFileStream(FileName, FileMode.Create, store);
            var header = System.Text.Encoding.UTF8.GetBytes(string.Join("\t", types.Select(t => t.AssemblyQualifiedName)) + "\n");
            stream.Write(header, 0, header.Length);
            new DataContractSerializer(typeof(Dictionary<string, object>), types).WriteObject(stream, values);
        }

        static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(FileName)) return settings;
            using var stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read);
            var header = new List<byte>();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte()) header.Add((byte)b);
            var types = System.Text.Encoding.UTF8.GetString(header.ToArray()).Split('\t', StringSplitOptions.RemoveEmptyEntries)
                .Select(name => Type.GetType(name)).Where(t => t != null).ToList();
            var read = (Dictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>), types).ReadObject(stream);
            foreach (var pair in read) settings.values[pair.Key] = pair.Value;
            return settings;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => values.GetEnumerator();
    }
}

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBarMenuItem
    {
        string Text { get; set; }
        bool IsEnabled { get; set; }
        event EventHandler Click;
    }

    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        bool IsMenuEnabled { get; set; }
        IList Buttons { get; }
        IList MenuItems { get; }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar : IApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public bool IsMenuEnabled { get; set; } = true;
        /// <summary>
        /// A plain list that takes any number of items of any type. The platform's ApplicationBar
        /// throws InvalidOperationException when more than four buttons are added.
        /// </summary>
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem : IApplicationBarMenuItem
    {
        public ApplicationBarMenuItem() { }
        public ApplicationBarMenuItem(string text) { Text = text; }
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;

        /// <summary>The user taps it: nothing happens while it is disabled.</summary>
        internal void OnClick()
        {
            if (IsEnabled) Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public static class SystemTray
    {
        /// <summary>
        /// Does nothing in this stub. On the phone it shows or hides the system tray at the top of
        /// the screen while the page is shown.
        /// </summary>
        public static void SetIsVisible(DependencyObject element, bool isVisible) { }
    }

    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public Uri BackgroundImage { get; set; }
        public Uri BackBackgroundImage { get; set; }
    }

    /// <summary>The tiles on the phone's Start screen; the first is the app's own.</summary>
    public sealed class ShellTile
    {
        static readonly List<ShellTile> tiles = new List<ShellTile>();

        static ShellTile() => Reset();

        ShellTile(Uri navigationUri) { NavigationUri = navigationUri; }

        public Uri NavigationUri { get; }
        public StandardTileData Data { get; private set; }
        public static IEnumerable<ShellTile> ActiveTiles => tiles.ToList();

        internal static void Reset()
        {
            tiles.Clear();
            tiles.Add(new ShellTile(new Uri("/", UriKind.Relative)));
        }

        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            // Adds a tile even when one with the same NavigationUri is already pinned, and the app
            // stays where it is. The platform's Create throws InvalidOperationException for such a
            // duplicate, and on success it leaves the app for the Start screen.
            var tile = new ShellTile(navigationUri) { Data = (StandardTileData)initialData };
            tiles.Add(tile);
            Emulator.Say("[start screen] tile pinned: " + tile.Describe());
        }

        public void Update(ShellTileData data)
        {
            Data = (StandardTileData)data;
            Emulator.Say("[start screen] tile updated: " + Describe());
        }

        public void Delete()
        {
            tiles.Remove(this);
            Emulator.Say("[start screen] tile removed: " + NavigationUri.OriginalString);
        }

        string Describe() => NavigationUri.OriginalString + " front " + Data?.BackgroundImage?.OriginalString
            + (string.IsNullOrEmpty(Data?.BackBackgroundImage?.OriginalString) ? "" : " back " + Data.BackBackgroundImage.OriginalString);
    }
}

namespace Microsoft.Phone.Scheduler
{
    public enum RecurrenceInterval { None, Daily, Weekly, Monthly, EndOfMonth, Yearly }

    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name) { Name = name; }
        public string Name { get; }
        public DateTime BeginTime { get; set; }
    }

    public abstract class ScheduledNotification : ScheduledAction
    {
        protected ScheduledNotification(string name) : base(name) { }
        public string Title { get; set; }
        public string Content { get; set; }
        public RecurrenceInterval RecurrenceType { get; set; }
    }

    public sealed class Reminder : ScheduledNotification
    {
        public Reminder(string name) : base(name) { }
        public Uri NavigationUri { get; set; }
    }

    public static class ScheduledActionService
    {
        internal static readonly List<ScheduledAction> Actions = new List<ScheduledAction>();

        public static void Add(ScheduledAction action)
        {
            if (Find(action.Name) != null) throw new InvalidOperationException("an action named " + action.Name + " exists");
            Actions.Add(action);
            var reminder = action as Reminder;
            Emulator.Say("[reminders] added " + action.Name + " at " + action.BeginTime.ToString("yyyy-MM-dd HH:mm:ss")
                + " " + reminder?.RecurrenceType + ": " + reminder?.Content);
        }

        public static ScheduledAction Find(string name) => Actions.FirstOrDefault(a => a.Name == name);

        public static void Remove(string name)
        {
            Actions.RemoveAll(a => a.Name == name);
            Emulator.Say("[reminders] removed " + name);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { None, OK, Cancel }

    public class TaskEventArgs : EventArgs
    {
        public TaskResult TaskResult { get; internal set; }
    }

    public class PhotoResult : TaskEventArgs
    {
        public Stream ChosenPhoto { get; internal set; }
    }

    /// <summary>
    /// Opens the phone's picture chooser; the user's choice (or cancel) comes through Emulator.ChoosePhoto.
    /// The chooser leaves the app's page; after Completed, the page is navigated to again (Back) and loaded.
    /// </summary>
    public class PhotoChooserTask
    {
        public bool ShowCamera { get; set; }
        public event EventHandler<PhotoResult> Completed;

        public void Show()
        {
            Emulator.OpenPhotoChooser = this;
            (Application.Current.RootVisual as Microsoft.Phone.Controls.PhoneApplicationFrame)?.Leave();
            Emulator.Say("[photo chooser] open: choose a picture (photo PATH) or cancel");
        }

        internal void Complete(string path)
        {
            var result = path == null
                ? new PhotoResult { TaskResult = TaskResult.Cancel }
                : new PhotoResult { TaskResult = TaskResult.OK, ChosenPhoto = new MemoryStream(File.ReadAllBytes(path)) };
            Completed?.Invoke(this, result);
            (Application.Current.RootVisual as Microsoft.Phone.Controls.PhoneApplicationFrame)?.Return();
        }
    }

    public class MarketplaceDetailTask
    {
        /// <summary>
        /// Only prints a line and the app stays open. The platform's task leaves the app to show
        /// its page in the store, and has ContentIdentifier and ContentType properties.
        /// </summary>
        public void Show() => Emulator.Say("[store] the app's page in the store opens");
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store's licence: this app is not bought, so it runs as a trial. Only a test may say otherwise.</summary>
    public sealed class LicenseInformation
    {
        internal static bool Trial = true;

        /// <summary>
        /// Gives the static Trial flag, which is true unless a test changes it. The platform's
        /// IsTrial reads the store's licence and gives false for an app installed for development.
        /// </summary>
        public bool IsTrial() => Trial;
    }
}
