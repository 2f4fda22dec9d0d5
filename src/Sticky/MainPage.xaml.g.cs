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
    
    
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal Microsoft.Phone.Controls.Panorama panoramaMain;
        
        internal Microsoft.Phone.Controls.PanoramaItem piPin;
        
        internal Microsoft.Phone.Controls.PanoramaItem piUnpin;
        
        internal System.Windows.Controls.ItemsControl icPin;
        
        internal System.Windows.Controls.ItemsControl icUnpin;
        
        internal System.Windows.Controls.Button btnBuy;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sticky;component/MainPage.xaml", System.UriKind.Relative));
            this.panoramaMain = ((Microsoft.Phone.Controls.Panorama)(this.FindName("panoramaMain")));
            this.piPin = ((Microsoft.Phone.Controls.PanoramaItem)(this.FindName("piPin")));
            this.piUnpin = ((Microsoft.Phone.Controls.PanoramaItem)(this.FindName("piUnpin")));
            this.icPin = ((System.Windows.Controls.ItemsControl)(this.FindName("icPin")));
            this.icUnpin = ((System.Windows.Controls.ItemsControl)(this.FindName("icUnpin")));
            this.btnBuy = ((System.Windows.Controls.Button)(this.FindName("btnBuy")));
        }
    }
}

#pragma warning restore 1591
