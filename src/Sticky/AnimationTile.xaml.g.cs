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
    
    
    public partial class AnimationTile : System.Windows.Controls.UserControl {
        
        internal System.Windows.Media.Animation.Storyboard sbFrontTileUp;
        
        internal System.Windows.Media.Animation.Storyboard sbFrontTileDown;
        
        internal System.Windows.Controls.Image imgBack;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sticky;component/AnimationTile.xaml", System.UriKind.Relative));
            this.sbFrontTileUp = ((System.Windows.Media.Animation.Storyboard)(this.FindName("sbFrontTileUp")));
            this.sbFrontTileDown = ((System.Windows.Media.Animation.Storyboard)(this.FindName("sbFrontTileDown")));
            this.imgBack = ((System.Windows.Controls.Image)(this.FindName("imgBack")));
        }
    }
}

#pragma warning restore 1591
