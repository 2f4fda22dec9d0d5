#pragma warning disable 1591

namespace Sticky {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using Microsoft.Phone.Controls;
    
    
    public partial class Calendar : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal System.Windows.Shapes.Rectangle rectTile;
        
        internal Sticky.CalendarControl gdCalendar;
        
        internal Sticky.CalendarControlJP gdCalendarJP;
        
        internal System.Windows.Controls.TextBlock tbTile;
        
        internal Microsoft.Phone.Controls.DatePicker dpTarget;
        
        internal Microsoft.Phone.Controls.ListPicker lpFirstDayOfWeek;
        
        internal Microsoft.Phone.Controls.ListPicker lpFontWeight;
        
        internal Microsoft.Phone.Controls.ListPicker lpWeekNumber;
        
        internal Microsoft.Phone.Shell.ApplicationBarIconButton btnDone;
        
        internal Microsoft.Phone.Shell.ApplicationBarIconButton btnDelete;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Windows.Markup.XamlIntelliSenseFileGenerator", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sticky;component/Calendar.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.rectTile = ((System.Windows.Shapes.Rectangle)(this.FindName("rectTile")));
            this.gdCalendar = ((Sticky.CalendarControl)(this.FindName("gdCalendar")));
            this.gdCalendarJP = ((Sticky.CalendarControlJP)(this.FindName("gdCalendarJP")));
            this.tbTile = ((System.Windows.Controls.TextBlock)(this.FindName("tbTile")));
            this.dpTarget = ((Microsoft.Phone.Controls.DatePicker)(this.FindName("dpTarget")));
            this.lpFirstDayOfWeek = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpFirstDayOfWeek")));
            this.lpFontWeight = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpFontWeight")));
            this.lpWeekNumber = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpWeekNumber")));
            this.btnDone = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("btnDone")));
            this.btnDelete = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("btnDelete")));
        }
    }
}

#pragma warning restore 1591
