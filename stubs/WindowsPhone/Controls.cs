// Stand-in for the Windows Phone platform: System.Windows.Controls and System.Windows.Shapes.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    /// <summary>
    /// Imitates the Windows Phone controls without layout or rendering. Elements only track their
    /// logical children, items controls build one element per item, and the toggle, range and
    /// selection controls raise their events directly when their values change.
    /// </summary>
    public enum Orientation { Vertical, Horizontal }

    /// <summary>A list of child elements that makes its owner their parent.</summary>
    public class ElementCollection<T> : Collection<T>
    {
        readonly FrameworkElement owner;
        internal ElementCollection(FrameworkElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Adopt(item as FrameworkElement);
        }
    }

    public class UIElementCollection : ElementCollection<UIElement>
    {
        internal UIElementCollection(FrameworkElement owner) : base(owner) { }
    }

    public class Control : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(Control), new PropertyMetadata(null));

        Brush background;
        public Brush Background { get => background; set { background = value; Changed("Background"); } }
        public Brush Foreground { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public double FontSize { get; set; } = 20;
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Always returns true and only raises OnGotFocus. In Silverlight, Focus returns false when
        /// the control cannot take focus, for example when it is disabled.
        /// </summary>
        public bool Focus() { OnGotFocus(); return true; }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        object content;
        public object Content
        {
            get => content;
            set { content = value; Adopt(value as FrameworkElement); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { if (content is FrameworkElement e) yield return e; }
        }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        UIElement content;
        public UIElement Content
        {
            get => content;
            set { content = value; Adopt(value as FrameworkElement); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { if (content is FrameworkElement e) yield return e; }
        }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }
        internal void NavigatedTo(NavigationEventArgs e) => OnNavigatedTo(e);
        internal void NavigatedFrom(NavigationEventArgs e) => OnNavigatedFrom(e);
        internal void NavigatingFrom(NavigatingCancelEventArgs e) => OnNavigatingFrom(e);
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public Brush Background { get; set; }
        public UIElementCollection Children { get; }
        internal override IEnumerable<FrameworkElement> LogicalChildren => Children.OfType<FrameworkElement>();
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel { }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        UIElement child;
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }

        public UIElement Child
        {
            get => child;
            set { child = value; Adopt(value as FrameworkElement); }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { if (child is FrameworkElement e) yield return e; }
        }
    }


    [ContentProperty("Text")]
    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public double FontSize { get; set; } = 20;
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public Brush Foreground { get; set; }
        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;
        public TextAlignment TextAlignment { get; set; } = TextAlignment.Left;
        public TextDecorationCollection TextDecorations { get; set; }
    }

    public class TextBox : Control
    {
        string text = "";
        public string Text { get => text; set { text = value ?? ""; Changed("Text"); } }
        public TextWrapping TextWrapping { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool AcceptsReturn { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Uniform;
        /// <summary>
        /// Takes the set Width, or else the bitmap's pixel width, with no layout pass. In
        /// Silverlight, ActualWidth comes from layout.
        /// </summary>
        public override double ActualWidth => !double.IsNaN(Width) ? Width : (Source as BitmapSource)?.PixelWidth ?? 0;
        public override double ActualHeight => !double.IsNaN(Height) ? Height : (Source as BitmapSource)?.PixelHeight ?? 0;
    }

    public class Button : ButtonBase { }

    public class Slider : RangeBase { }

    public class ScrollViewer : ContentControl { }

    public class CheckBox : ToggleButton { }



    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        IEnumerable itemsSource;
        readonly List<FrameworkElement> generated = new List<FrameworkElement>();

        public ItemsControl() { Items = new ItemCollection(this); }

        public ItemCollection Items { get; }
        public DataTemplate ItemTemplate { get; set; }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            // The source is read once here, and no CollectionChanged handler is attached. Unlike
            // Silverlight, items added later to a bound ObservableCollection therefore get no
            // element until ItemsSource is set again.
            set { itemsSource = value; Generate(); }
        }

        internal IList<object> CurrentItems => itemsSource != null ? itemsSource.Cast<object>().ToList() : Items.ToList();

        /// <summary>One element per item: the item itself when it is an element, else the template filled with it.</summary>
        internal void Generate()
        {
            foreach (var old in generated) old.Unload();
            generated.Clear();
            foreach (var item in CurrentItems)
            {
                FrameworkElement element = item as FrameworkElement;
                if (element == null)
                {
                    element = ItemTemplate?.LoadContent() as FrameworkElement ?? new TextBlock { Text = item?.ToString() ?? "" };
                    element.DataContext = item;
                }
                generated.Add(element);
                Adopt(element);
            }
            OnItemsChanged();
        }

        internal virtual void OnItemsChanged() { }

        internal override IEnumerable<FrameworkElement> LogicalChildren => generated;
    }

    public class ItemCollection : Collection<object>
    {
        readonly ItemsControl owner;
        internal ItemCollection(ItemsControl owner) { this.owner = owner; }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            if (owner.ItemsSource == null) owner.Generate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (owner.ItemsSource == null) owner.Generate();
        }
    }

    public class ListBox : Selector
    {
        /// <summary>
        /// Returns a new list holding at most the single selected item. In Silverlight,
        /// SelectedItems is a live collection that holds every selected item in multiple selection
        /// mode.
        /// </summary>
        public IList SelectedItems => SelectedItem == null ? new List<object>() : new List<object> { SelectedItem };
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems) { RemovedItems = removedItems; AddedItems = addedItems; }
        public IList RemovedItems { get; }
        public IList AddedItems { get; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace System.Windows.Controls.Primitives
{
    using System.Windows.Controls;

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal override void OnTap()
        {
            if (!IsEnabled) return;
            base.OnTap();
            OnClick();
        }

        internal virtual void OnClick() => Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
    }

    public class ToggleButton : ButtonBase
    {
        bool? isChecked = false;
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;

        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Changed("IsChecked");
                // A null IsChecked raises Unchecked here. Silverlight raises Indeterminate for
                // null instead.
                if (value == true) Checked?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
                else Unchecked?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            }
        }

        internal override void OnClick()
        {
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

    public class RangeBase : Control
    {
        double minimum, maximum = 10, value;
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        public double Minimum { get => minimum; set { minimum = value; Value = this.value; } }
        public double Maximum { get => maximum; set { maximum = value; Value = this.value; } }

        public double Value
        {
            get => value;
            set
            {
                var old = this.value;
                this.value = Math.Max(minimum, Math.Min(maximum, value));
                if (old == this.value) return;
                Changed("Value");
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(old, this.value) { OriginalSource = this });
            }
        }
    }

    /// <summary>An items control with one selected item; selection changes raise SelectionChanged, also when made by code.</summary>
    public class Selector : ItemsControl
    {
        int selectedIndex = -1;
        object selectedItem;
        public event SelectionChangedEventHandler SelectionChanged;

        internal virtual bool SelectsFirst => false;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                var items = CurrentItems;
                Select(value >= 0 && value < items.Count ? value : -1, items);
            }
        }

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                var items = CurrentItems;
                Select(items.IndexOf(value), items);
            }
        }

        void Select(int index, IList<object> items)
        {
            var old = selectedItem;
            var item = index >= 0 ? items[index] : null;
            if (index == selectedIndex && Equals(old, item)) return;
            selectedIndex = index;
            selectedItem = item;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(
                old == null ? new List<object>() : new List<object> { old },
                item == null ? new List<object>() : new List<object> { item }) { OriginalSource = this });
        }

        internal override void OnItemsChanged()
        {
            var items = CurrentItems;
            var index = selectedItem != null ? items.IndexOf(selectedItem) : -1;
            if (index < 0 && SelectsFirst && items.Count > 0) index = 0;
            Select(index, items);
        }
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class Rectangle : Shape { }
}
