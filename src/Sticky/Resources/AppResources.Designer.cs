namespace Sticky.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sticky.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AddNewStickyText {
            get {
                return ResourceManager.GetString("AddNewStickyText", resourceCulture);
            }
        }
        
        public static string AlarmIntervalDaily {
            get {
                return ResourceManager.GetString("AlarmIntervalDaily", resourceCulture);
            }
        }

        public static string AlarmIntervalMonthly {
            get {
                return ResourceManager.GetString("AlarmIntervalMonthly", resourceCulture);
            }
        }
        
        public static string AlarmIntervalNone {
            get {
                return ResourceManager.GetString("AlarmIntervalNone", resourceCulture);
            }
        }

        public static string AlarmRepeatText {
            get {
                return ResourceManager.GetString("AlarmRepeatText", resourceCulture);
            }
        }

        public static string AlignmentText {
            get {
                return ResourceManager.GetString("AlignmentText", resourceCulture);
            }
        }

        public static string AppbarCalendarDelete {
            get {
                return ResourceManager.GetString("AppbarCalendarDelete", resourceCulture);
            }
        }

        public static string AppbarCalendarDone {
            get {
                return ResourceManager.GetString("AppbarCalendarDone", resourceCulture);
            }
        }

        public static string AppbarCancel {
            get {
                return ResourceManager.GetString("AppbarCancel", resourceCulture);
            }
        }

        public static string AppbarChangeLanguageText {
            get {
                return ResourceManager.GetString("AppbarChangeLanguageText", resourceCulture);
            }
        }

        public static string AppbarClearBackgroundText {
            get {
                return ResourceManager.GetString("AppbarClearBackgroundText", resourceCulture);
            }
        }
        
        public static string AppbarColorDone {
            get {
                return ResourceManager.GetString("AppbarColorDone", resourceCulture);
            }
        }
        
        public static string AppbarColorUndo {
            get {
                return ResourceManager.GetString("AppbarColorUndo", resourceCulture);
            }
        }
        
        public static string AppbarDelete {
            get {
                return ResourceManager.GetString("AppbarDelete", resourceCulture);
            }
        }
        
        public static string AppbarDone {
            get {
                return ResourceManager.GetString("AppbarDone", resourceCulture);
            }
        }

        public static string AppbarPictureDelete {
            get {
                return ResourceManager.GetString("AppbarPictureDelete", resourceCulture);
            }
        }

        public static string AppbarPictureDone {
            get {
                return ResourceManager.GetString("AppbarPictureDone", resourceCulture);
            }
        }

        public static string AppbarPictureSelect {
            get {
                return ResourceManager.GetString("AppbarPictureSelect", resourceCulture);
            }
        }
        
        public static string AppbarPin {
            get {
                return ResourceManager.GetString("AppbarPin", resourceCulture);
            }
        }

        public static string AppbarPincopy {
            get {
                return ResourceManager.GetString("AppbarPincopy", resourceCulture);
            }
        }

        public static string AppbarUnpin {
            get {
                return ResourceManager.GetString("AppbarUnpin", resourceCulture);
            }
        }

        public static string AppbarUpdate {
            get {
                return ResourceManager.GetString("AppbarUpdate", resourceCulture);
            }
        }

        public static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }

        public static string ApplicationTitleOriginal {
            get {
                return ResourceManager.GetString("ApplicationTitleOriginal", resourceCulture);
            }
        }
        
        public static string BackgroundText {
            get {
                return ResourceManager.GetString("BackgroundText", resourceCulture);
            }
        }

        public static string BrightnessText {
            get {
                return ResourceManager.GetString("BrightnessText", resourceCulture);
            }
        }
        
        public static string BuyText {
            get {
                return ResourceManager.GetString("BuyText", resourceCulture);
            }
        }

        public static string CalendarText {
            get {
                return ResourceManager.GetString("CalendarText", resourceCulture);
            }
        }

        public static string ColorBlack {
            get {
                return ResourceManager.GetString("ColorBlack", resourceCulture);
            }
        }

        public static string ColorBlue {
            get {
                return ResourceManager.GetString("ColorBlue", resourceCulture);
            }
        }

        public static string ColorBrown {
            get {
                return ResourceManager.GetString("ColorBrown", resourceCulture);
            }
        }

        public static string ColorCurrent {
            get {
                return ResourceManager.GetString("ColorCurrent", resourceCulture);
            }
        }
        
        public static string ColorGreen {
            get {
                return ResourceManager.GetString("ColorGreen", resourceCulture);
            }
        }
        
        public static string ColorLime {
            get {
                return ResourceManager.GetString("ColorLime", resourceCulture);
            }
        }
        
        public static string ColorMagenta {
            get {
                return ResourceManager.GetString("ColorMagenta", resourceCulture);
            }
        }

        public static string ColorMango {
            get {
                return ResourceManager.GetString("ColorMango", resourceCulture);
            }
        }

        public static string ColorPink {
            get {
                return ResourceManager.GetString("ColorPink", resourceCulture);
            }
        }

        public static string ColorPurple {
            get {
                return ResourceManager.GetString("ColorPurple", resourceCulture);
            }
        }

        public static string ColorRed {
            get {
                return ResourceManager.GetString("ColorRed", resourceCulture);
            }
        }

        public static string ColorTeal {
            get {
                return ResourceManager.GetString("ColorTeal", resourceCulture);
            }
        }

        public static string ColorWhite {
            get {
                return ResourceManager.GetString("ColorWhite", resourceCulture);
            }
        }

        public static string DatePickerCustomTitle {
            get {
                return ResourceManager.GetString("DatePickerCustomTitle", resourceCulture);
            }
        }
        
        public static string DatePickerCustomYMTitle {
            get {
                return ResourceManager.GetString("DatePickerCustomYMTitle", resourceCulture);
            }
        }

        public static string DateText {
            get {
                return ResourceManager.GetString("DateText", resourceCulture);
            }
        }

        public static string DontShowText {
            get {
                return ResourceManager.GetString("DontShowText", resourceCulture);
            }
        }
        
        public static string FirstDayOfWeekText {
            get {
                return ResourceManager.GetString("FirstDayOfWeekText", resourceCulture);
            }
        }

        public static string FontWeightBoldText {
            get {
                return ResourceManager.GetString("FontWeightBoldText", resourceCulture);
            }
        }
        
        public static string FontWeightNormalText {
            get {
                return ResourceManager.GetString("FontWeightNormalText", resourceCulture);
            }
        }

        public static string FontWeightText {
            get {
                return ResourceManager.GetString("FontWeightText", resourceCulture);
            }
        }

        public static string ForegroundText {
            get {
                return ResourceManager.GetString("ForegroundText", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }

        public static string MenuItemDelete {
            get {
                return ResourceManager.GetString("MenuItemDelete", resourceCulture);
            }
        }

        public static string MenuItemEdit {
            get {
                return ResourceManager.GetString("MenuItemEdit", resourceCulture);
            }
        }
        
        public static string MenuItemPin {
            get {
                return ResourceManager.GetString("MenuItemPin", resourceCulture);
            }
        }
        
        public static string MenuItemUnpin {
            get {
                return ResourceManager.GetString("MenuItemUnpin", resourceCulture);
            }
        }

        public static string MondayText {
            get {
                return ResourceManager.GetString("MondayText", resourceCulture);
            }
        }
        
        public static string MsgCantAddByTrial {
            get {
                return ResourceManager.GetString("MsgCantAddByTrial", resourceCulture);
            }
        }

        public static string MsgChangeLanguageEnglish {
            get {
                return ResourceManager.GetString("MsgChangeLanguageEnglish", resourceCulture);
            }
        }

        public static string MsgChangeLanguageJapanese {
            get {
                return ResourceManager.GetString("MsgChangeLanguageJapanese", resourceCulture);
            }
        }

        public static string MsgDeleteConfirmation {
            get {
                return ResourceManager.GetString("MsgDeleteConfirmation", resourceCulture);
            }
        }

        public static string MsgLanguageChanged {
            get {
                return ResourceManager.GetString("MsgLanguageChanged", resourceCulture);
            }
        }

        public static string MsgTitleCantAddByTrial {
            get {
                return ResourceManager.GetString("MsgTitleCantAddByTrial", resourceCulture);
            }
        }

        public static string MsgTitleConfirmation {
            get {
                return ResourceManager.GetString("MsgTitleConfirmation", resourceCulture);
            }
        }
        
        public static string MsgTitleFinished {
            get {
                return ResourceManager.GetString("MsgTitleFinished", resourceCulture);
            }
        }

        public static string OpacityText {
            get {
                return ResourceManager.GetString("OpacityText", resourceCulture);
            }
        }

        public static string PanoramaHeaderAbout {
            get {
                return ResourceManager.GetString("PanoramaHeaderAbout", resourceCulture);
            }
        }

        public static string PanoramaHeaderNew {
            get {
                return ResourceManager.GetString("PanoramaHeaderNew", resourceCulture);
            }
        }

        public static string PanoramaHeaderPin {
            get {
                return ResourceManager.GetString("PanoramaHeaderPin", resourceCulture);
            }
        }
        
        public static string PanoramaHeaderUnpin {
            get {
                return ResourceManager.GetString("PanoramaHeaderUnpin", resourceCulture);
            }
        }

        public static string PictureText {
            get {
                return ResourceManager.GetString("PictureText", resourceCulture);
            }
        }
        
        public static string PivotHeaderBack {
            get {
                return ResourceManager.GetString("PivotHeaderBack", resourceCulture);
            }
        }

        public static string PivotHeaderFront {
            get {
                return ResourceManager.GetString("PivotHeaderFront", resourceCulture);
            }
        }

        public static string PivotHeaderMisc {
            get {
                return ResourceManager.GetString("PivotHeaderMisc", resourceCulture);
            }
        }

        public static string SizeText {
            get {
                return ResourceManager.GetString("SizeText", resourceCulture);
            }
        }

        public static string SundayText {
            get {
                return ResourceManager.GetString("SundayText", resourceCulture);
            }
        }

        public static string TextText {
            get {
                return ResourceManager.GetString("TextText", resourceCulture);
            }
        }

        public static string TimePickerCustomTitle {
            get {
                return ResourceManager.GetString("TimePickerCustomTitle", resourceCulture);
            }
        }

        public static string TimeText {
            get {
                return ResourceManager.GetString("TimeText", resourceCulture);
            }
        }
        
        public static string TrialText {
            get {
                return ResourceManager.GetString("TrialText", resourceCulture);
            }
        }

        public static string UsingAlarmCaption {
            get {
                return ResourceManager.GetString("UsingAlarmCaption", resourceCulture);
            }
        }
        
        public static string UsingBackCaption {
            get {
                return ResourceManager.GetString("UsingBackCaption", resourceCulture);
            }
        }

        public static string WeekNumberOffText {
            get {
                return ResourceManager.GetString("WeekNumberOffText", resourceCulture);
            }
        }

        public static string WeekNumberOnText {
            get {
                return ResourceManager.GetString("WeekNumberOnText", resourceCulture);
            }
        }

        public static string WeekNumberText {
            get {
                return ResourceManager.GetString("WeekNumberText", resourceCulture);
            }
        }

        public static string YearMonthText {
            get {
                return ResourceManager.GetString("YearMonthText", resourceCulture);
            }
        }
    }
}
