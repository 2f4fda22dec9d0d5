// Stand-in for the Windows Phone platform: Panorama, Pivot and the Phone Toolkit's controls (Microsoft.Phone.Controls).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    public class Panorama : Selector
    {
        internal override bool SelectsFirst => true;
        public object Title { get; set; }

        /// <summary>
        /// Here this just sets SelectedItem; on the phone Panorama's SelectedItem cannot be set,
        /// and DefaultItem picks the item the panorama opens on.
        /// </summary>
        public object DefaultItem
        {
            get => SelectedItem;
            set => SelectedItem = value;
        }
    }

    public class PanoramaItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class Pivot : Selector
    {
        internal override bool SelectsFirst => true;
        public object Title { get; set; }
        /// <summary>
        /// Only stored in this stub; on the phone a locked Pivot hides the other headers and blocks
        /// swiping between items.
        /// </summary>
        public bool IsLocked { get; set; }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class ListPicker : Selector
    {
        internal override bool SelectsFirst => true;
        public object Header { get; set; }
    }

    public class ListPickerItem : ContentControl { }

    public class DateTimeValueChangedEventArgs : EventArgs
    {
        public DateTimeValueChangedEventArgs(DateTime? oldDateTime, DateTime? newDateTime) { OldDateTime = oldDateTime; NewDateTime = newDateTime; }
        public DateTime? OldDateTime { get; }
        public DateTime? NewDateTime { get; }
    }

    public class DateTimePickerBase : Control
    {
        DateTime? value = DateTime.Now;
        public event EventHandler<DateTimeValueChangedEventArgs> ValueChanged;
        public object Header { get; set; }

        public DateTime? Value
        {
            get => value;
            set
            {
                var old = this.value;
                this.value = value;
                if (old == value) return;
                Changed("Value");
                ValueChanged?.Invoke(this, new DateTimeValueChangedEventArgs(old, value));
            }
        }
    }

    public class DatePicker : DateTimePickerBase { }

    public class TimePicker : DateTimePickerBase { }



    public class ContextMenu : ItemsControl { }

    public class MenuItem : ContentControl
    {
        public object Header { get; set; }
        public event RoutedEventHandler Click;

        internal override void OnTap()
        {
            base.OnTap();
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    public static class ContextMenuService
    {
        /// <summary>The menu opens on a hold of its owner, and its items take the owner's DataContext.</summary>
        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element.Attached["ContextMenu"] = value;
            (element as FrameworkElement)?.Adopt(value);
        }

        public static ContextMenu GetContextMenu(DependencyObject element)
            => element.Attached.TryGetValue("ContextMenu", out var menu) ? (ContextMenu)menu : null;
    }
}
