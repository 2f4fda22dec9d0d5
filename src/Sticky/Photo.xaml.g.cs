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
    
    
    public partial class Photo : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Canvas cvPhoto;
        
        internal System.Windows.Controls.Image imgPhoto;
        
        internal System.Windows.Media.CompositeTransform transform;
        
        internal System.Windows.Shapes.Rectangle rectBase;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sticky;component/Photo.xaml", System.UriKind.Relative));
            this.cvPhoto = ((System.Windows.Controls.Canvas)(this.FindName("cvPhoto")));
            this.imgPhoto = ((System.Windows.Controls.Image)(this.FindName("imgPhoto")));
            this.transform = ((System.Windows.Media.CompositeTransform)(this.FindName("transform")));
            this.rectBase = ((System.Windows.Shapes.Rectangle)(this.FindName("rectBase")));
        }
    }
}

#pragma warning restore 1591
