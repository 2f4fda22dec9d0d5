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
    
    
    public partial class ColorSelect : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Shapes.Rectangle rectTile;
        
        internal Sticky.CalendarControl gdCalendar;
        
        internal Sticky.CalendarControlJP gdCalendarJP;
        
        internal System.Windows.Controls.TextBlock tbTile;
        
        internal System.Windows.Controls.Slider sdOpacity;
        
        internal System.Windows.Controls.ListBox lbColor;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sticky;component/ColorSelect.xaml", System.UriKind.Relative));
            this.rectTile = ((System.Windows.Shapes.Rectangle)(this.FindName("rectTile")));
            this.gdCalendar = ((Sticky.CalendarControl)(this.FindName("gdCalendar")));
            this.gdCalendarJP = ((Sticky.CalendarControlJP)(this.FindName("gdCalendarJP")));
            this.tbTile = ((System.Windows.Controls.TextBlock)(this.FindName("tbTile")));
            this.sdOpacity = ((System.Windows.Controls.Slider)(this.FindName("sdOpacity")));
            this.lbColor = ((System.Windows.Controls.ListBox)(this.FindName("lbColor")));
        }
    }
}

#pragma warning restore 1591
