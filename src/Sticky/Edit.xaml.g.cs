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
    
    
    public partial class Edit : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal Microsoft.Phone.Controls.Pivot lpEdit;
        
        internal System.Windows.Controls.Grid gdTileFront;
        
        internal Sticky.CalendarControl gdCalendarFront;
        
        internal Sticky.CalendarControlJP gdCalendarJPFront;
        
        internal System.Windows.Controls.TextBlock tbTrialFront1;
        
        internal System.Windows.Controls.TextBlock tbTrialFront2;
        
        internal System.Windows.Controls.Grid gdAlignmentFront;
        
        internal System.Windows.Controls.Border bdFrontLeftTop;
        
        internal System.Windows.Controls.Border bdFrontLeftCenter;
        
        internal System.Windows.Controls.Border bdFrontLeftBottom;
        
        internal System.Windows.Controls.Border bdFrontCenterTop;
        
        internal System.Windows.Controls.Border bdFrontCenterCenter;
        
        internal System.Windows.Controls.Border bdFrontCenterBottom;
        
        internal System.Windows.Controls.Border bdFrontRightTop;
        
        internal System.Windows.Controls.Border bdFrontRightCenter;
        
        internal System.Windows.Controls.Border bdFrontRightBottom;
        
        internal System.Windows.Controls.Button btnForeColorFront;
        
        internal System.Windows.Controls.TextBlock tbForeColorFront;
        
        internal System.Windows.Controls.Button btnBackColorFront;
        
        internal System.Windows.Controls.TextBlock tbBackColorFront;
        
        internal System.Windows.Controls.Button btnPhotoFront;
        
        internal System.Windows.Controls.Button btnCalendarFront;
        
        internal System.Windows.Controls.Slider sdSizeFront;
        
        internal System.Windows.Controls.TextBox txtTextFront;
        
        internal System.Windows.Controls.CheckBox chkBackEnabled;
        
        internal System.Windows.Controls.Border bdBackTile;
        
        internal System.Windows.Controls.Grid gdTileBack;
        
        internal Sticky.CalendarControl gdCalendarBack;
        
        internal Sticky.CalendarControlJP gdCalendarJPBack;
        
        internal System.Windows.Controls.TextBlock tbTrialBack1;
        
        internal System.Windows.Controls.TextBlock tbTrialBack2;
        
        internal System.Windows.Controls.Grid gdAlignmentBack;
        
        internal System.Windows.Controls.Border bdBackLeftTop;
        
        internal System.Windows.Controls.Border bdBackLeftCenter;
        
        internal System.Windows.Controls.Border bdBackLeftBottom;
        
        internal System.Windows.Controls.Border bdBackCenterTop;
        
        internal System.Windows.Controls.Border bdBackCenterCenter;
        
        internal System.Windows.Controls.Border bdBackCenterBottom;
        
        internal System.Windows.Controls.Border bdBackRightTop;
        
        internal System.Windows.Controls.Border bdBackRightCenter;
        
        internal System.Windows.Controls.Border bdBackRightBottom;
        
        internal System.Windows.Controls.Button btnForeColorBack;
        
        internal System.Windows.Controls.TextBlock tbForeColorBack;
        
        internal System.Windows.Controls.Button btnBackColorBack;
        
        internal System.Windows.Controls.TextBlock tbBackColorBack;
        
        internal System.Windows.Controls.TextBlock tbPhotoBack;
        
        internal System.Windows.Controls.TextBlock tbCalendarBack;
        
        internal System.Windows.Controls.TextBlock tbAlignmentBack;
        
        internal System.Windows.Controls.TextBlock tbSizeBack;
        
        internal System.Windows.Controls.TextBlock tbTextBack;
        
        internal System.Windows.Controls.Slider sdSizeBack;
        
        internal System.Windows.Controls.TextBox txtTextBack;
        
        internal System.Windows.Controls.Border bdBackTileHide;
        
        internal System.Windows.Controls.CheckBox chkAlarmEnabled;
        
        internal System.Windows.Controls.StackPanel spAlarmInfo;
        
        internal Microsoft.Phone.Controls.DatePicker dpAlarm;
        
        internal Microsoft.Phone.Controls.ListPicker lpAlarmRecurrence;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Sticky;component/Edit.xaml", System.UriKind.Relative));
            this.lpEdit = ((Microsoft.Phone.Controls.Pivot)(this.FindName("lpEdit")));
            this.gdTileFront = ((System.Windows.Controls.Grid)(this.FindName("gdTileFront")));
            this.gdCalendarFront = ((Sticky.CalendarControl)(this.FindName("gdCalendarFront")));
            this.gdCalendarJPFront = ((Sticky.CalendarControlJP)(this.FindName("gdCalendarJPFront")));
            this.tbTrialFront1 = ((System.Windows.Controls.TextBlock)(this.FindName("tbTrialFront1")));
            this.tbTrialFront2 = ((System.Windows.Controls.TextBlock)(this.FindName("tbTrialFront2")));
            this.gdAlignmentFront = ((System.Windows.Controls.Grid)(this.FindName("gdAlignmentFront")));
            this.bdFrontLeftTop = ((System.Windows.Controls.Border)(this.FindName("bdFrontLeftTop")));
            this.bdFrontLeftCenter = ((System.Windows.Controls.Border)(this.FindName("bdFrontLeftCenter")));
            this.bdFrontLeftBottom = ((System.Windows.Controls.Border)(this.FindName("bdFrontLeftBottom")));
            this.bdFrontCenterTop = ((System.Windows.Controls.Border)(this.FindName("bdFrontCenterTop")));
            this.bdFrontCenterCenter = ((System.Windows.Controls.Border)(this.FindName("bdFrontCenterCenter")));
            this.bdFrontCenterBottom = ((System.Windows.Controls.Border)(this.FindName("bdFrontCenterBottom")));
            this.bdFrontRightTop = ((System.Windows.Controls.Border)(this.FindName("bdFrontRightTop")));
            this.bdFrontRightCenter = ((System.Windows.Controls.Border)(this.FindName("bdFrontRightCenter")));
            this.bdFrontRightBottom = ((System.Windows.Controls.Border)(this.FindName("bdFrontRightBottom")));
            this.btnForeColorFront = ((System.Windows.Controls.Button)(this.FindName("btnForeColorFront")));
            this.tbForeColorFront = ((System.Windows.Controls.TextBlock)(this.FindName("tbForeColorFront")));
            this.btnBackColorFront = ((System.Windows.Controls.Button)(this.FindName("btnBackColorFront")));
            this.tbBackColorFront = ((System.Windows.Controls.TextBlock)(this.FindName("tbBackColorFront")));
            this.btnPhotoFront = ((System.Windows.Controls.Button)(this.FindName("btnPhotoFront")));
            this.btnCalendarFront = ((System.Windows.Controls.Button)(this.FindName("btnCalendarFront")));
            this.sdSizeFront = ((System.Windows.Controls.Slider)(this.FindName("sdSizeFront")));
            this.txtTextFront = ((System.Windows.Controls.TextBox)(this.FindName("txtTextFront")));
            this.chkBackEnabled = ((System.Windows.Controls.CheckBox)(this.FindName("chkBackEnabled")));
            this.bdBackTile = ((System.Windows.Controls.Border)(this.FindName("bdBackTile")));
            this.gdTileBack = ((System.Windows.Controls.Grid)(this.FindName("gdTileBack")));
            this.gdCalendarBack = ((Sticky.CalendarControl)(this.FindName("gdCalendarBack")));
            this.gdCalendarJPBack = ((Sticky.CalendarControlJP)(this.FindName("gdCalendarJPBack")));
            this.tbTrialBack1 = ((System.Windows.Controls.TextBlock)(this.FindName("tbTrialBack1")));
            this.tbTrialBack2 = ((System.Windows.Controls.TextBlock)(this.FindName("tbTrialBack2")));
            this.gdAlignmentBack = ((System.Windows.Controls.Grid)(this.FindName("gdAlignmentBack")));
            this.bdBackLeftTop = ((System.Windows.Controls.Border)(this.FindName("bdBackLeftTop")));
            this.bdBackLeftCenter = ((System.Windows.Controls.Border)(this.FindName("bdBackLeftCenter")));
            this.bdBackLeftBottom = ((System.Windows.Controls.Border)(this.FindName("bdBackLeftBottom")));
            this.bdBackCenterTop = ((System.Windows.Controls.Border)(this.FindName("bdBackCenterTop")));
            this.bdBackCenterCenter = ((System.Windows.Controls.Border)(this.FindName("bdBackCenterCenter")));
            this.bdBackCenterBottom = ((System.Windows.Controls.Border)(this.FindName("bdBackCenterBottom")));
            this.bdBackRightTop = ((System.Windows.Controls.Border)(this.FindName("bdBackRightTop")));
            this.bdBackRightCenter = ((System.Windows.Controls.Border)(this.FindName("bdBackRightCenter")));
            this.bdBackRightBottom = ((System.Windows.Controls.Border)(this.FindName("bdBackRightBottom")));
            this.btnForeColorBack = ((System.Windows.Controls.Button)(this.FindName("btnForeColorBack")));
            this.tbForeColorBack = ((System.Windows.Controls.TextBlock)(this.FindName("tbForeColorBack")));
            this.btnBackColorBack = ((System.Windows.Controls.Button)(this.FindName("btnBackColorBack")));
            this.tbBackColorBack = ((System.Windows.Controls.TextBlock)(this.FindName("tbBackColorBack")));
            this.tbPhotoBack = ((System.Windows.Controls.TextBlock)(this.FindName("tbPhotoBack")));
            this.tbCalendarBack = ((System.Windows.Controls.TextBlock)(this.FindName("tbCalendarBack")));
            this.tbAlignmentBack = ((System.Windows.Controls.TextBlock)(this.FindName("tbAlignmentBack")));
            this.tbSizeBack = ((System.Windows.Controls.TextBlock)(this.FindName("tbSizeBack")));
            this.tbTextBack = ((System.Windows.Controls.TextBlock)(this.FindName("tbTextBack")));
            this.sdSizeBack = ((System.Windows.Controls.Slider)(this.FindName("sdSizeBack")));
            this.txtTextBack = ((System.Windows.Controls.TextBox)(this.FindName("txtTextBack")));
            this.bdBackTileHide = ((System.Windows.Controls.Border)(this.FindName("bdBackTileHide")));
            this.chkAlarmEnabled = ((System.Windows.Controls.CheckBox)(this.FindName("chkAlarmEnabled")));
            this.spAlarmInfo = ((System.Windows.Controls.StackPanel)(this.FindName("spAlarmInfo")));
            this.dpAlarm = ((Microsoft.Phone.Controls.DatePicker)(this.FindName("dpAlarm")));
            this.lpAlarmRecurrence = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("lpAlarmRecurrence")));
        }
    }
}

#pragma warning restore 1591
