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
    
    
    public partial class CalendarControlJP : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock tbYear;
        
        internal System.Windows.Controls.TextBlock tbEra;
        
        internal System.Windows.Controls.TextBlock tbMonth;
        
        internal System.Windows.Controls.TextBlock tbSun;
        
        internal System.Windows.Controls.TextBlock tbMon;
        
        internal System.Windows.Controls.TextBlock tbTue;
        
        internal System.Windows.Controls.TextBlock tbWed;
        
        internal System.Windows.Controls.TextBlock tbThu;
        
        internal System.Windows.Controls.TextBlock tbFri;
        
        internal System.Windows.Controls.TextBlock tbSat;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sticky;component/CalendarControlJP.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.tbYear = ((System.Windows.Controls.TextBlock)(this.FindName("tbYear")));
            this.tbEra = ((System.Windows.Controls.TextBlock)(this.FindName("tbEra")));
            this.tbMonth = ((System.Windows.Controls.TextBlock)(this.FindName("tbMonth")));
            this.tbSun = ((System.Windows.Controls.TextBlock)(this.FindName("tbSun")));
            this.tbMon = ((System.Windows.Controls.TextBlock)(this.FindName("tbMon")));
            this.tbTue = ((System.Windows.Controls.TextBlock)(this.FindName("tbTue")));
            this.tbWed = ((System.Windows.Controls.TextBlock)(this.FindName("tbWed")));
            this.tbThu = ((System.Windows.Controls.TextBlock)(this.FindName("tbThu")));
            this.tbFri = ((System.Windows.Controls.TextBlock)(this.FindName("tbFri")));
            this.tbSat = ((System.Windows.Controls.TextBlock)(this.FindName("tbSat")));
        }
    }
}

#pragma warning restore 1591
