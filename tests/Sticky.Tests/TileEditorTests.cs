/*
 * Drives the tile editors opened from Edit with phone command lines and checks what they show and
 * what the sticky keeps: the colour list and brightness slider, the photo chooser with its
 * fitting, pinching, dragging and saved sizes, the calendar options, and the month grids of
 * CalendarControl and CalendarControlJP. The helpers read named elements, fill colours, calendar
 * day cells and the size of stored pictures.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone;
using StbImageSharp;
using StbImageWriteSharp;
using Xunit;

namespace Sticky.Tests
{
    /// <summary>The tile editors reached from Edit: colours, photo, calendar, and the month grids they show.</summary>
    public class TileEditorTests
    {
        static T Get<T>(Phone.Phone phone, string name, int n = 0) where T : FrameworkElement => (T)phone.Find(name, n);

        static Color Fill(Phone.Phone phone, string name) => ((SolidColorBrush)Get<System.Windows.Shapes.Rectangle>(phone, name).Fill).Color;

        /// <summary>
        /// Day cells are numbered from the top left across each week, so with Sunday first cell 0,
        /// 7, 14 are Sundays.
        /// </summary>
        static TextBlock Day(FrameworkElement calendar, int i) => (TextBlock)calendar.FindName("tbDay" + i);

        static ImageInfo Picture(string file)
        {
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            using var stream = store.OpenFile(file, FileMode.Open, FileAccess.Read);
            return ImageInfo.FromStream(stream).Value;
        }

        /// <summary>A real picture file of that size (JPEG, or PNG by its name) for the photo chooser.</summary>
        static string MakePicture(string name, int width, int height)
        {
            var path = Path.Combine(Path.GetTempPath(), "sticky-" + name);
            using var file = File.Create(path);
            var pixels = new byte[width * height * 3];
            if (name.EndsWith(".png")) new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, file);
            else new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, file, 90);
            return path;
        }

        [Fact]
        public void ColourIsPickedForOneSideAndKept()
        {
            var phone = Device.Fresh().Do("tap spAdd", "tap btnForeColorFront");
            var colours = (ObservableCollection<ColorInfo>)Get<ListBox>(phone, "lbColor").ItemsSource;
            Assert.Equal((13, Colors.White), (colours.Count, colours[0].Color));
            // After picking index 3 and going back, the foreground is still white, while the
            // background picked next and confirmed with appbar 0 is kept on the preview, the tile
            // and the saved sticky.
            phone.Do("set lbColor 3", "back");
            Assert.IsType<Edit>(phone.Page);
            Assert.Equal(Colors.White, ((Edit)phone.Page).stickyInfo.FrontTile.Foreground);

            phone.Do("tap btnBackColorFront", "set lbColor 3");
            Assert.Equal(Color.FromArgb(255, 216, 0, 115), Fill(phone, "rectTile"));
            phone.Do("appbar 0");
            Assert.Equal(Color.FromArgb(255, 216, 0, 115), ((SolidColorBrush)Get<Grid>(phone, "gdTileFront").Background).Color);
            Assert.Equal(Colors.White, ((Edit)phone.Page).stickyInfo.FrontTile.Foreground);

            phone.Do("appbar 0");
            Assert.Equal(Color.FromArgb(255, 216, 0, 115), Assert.Single(App.ViewModel.StickyInfos).FrontTile.Background);
        }

        [Fact]
        public void BrightnessChangesTheColourAndUndoGivesItsOwnBack()
        {
            // Colour 11 is 229, 20, 0, so brightness starts at 229/255; at 0.5 red becomes 127.5,
            // about 128, and green 20 becomes about 11.
            var phone = Device.Fresh().Do("tap spAdd", "tap btnBackColorFront", "set lbColor 11");
            var notices = new System.Collections.Generic.List<string>();
            ((ColorInfo)Get<ListBox>(phone, "lbColor").SelectedItem).PropertyChanged += (s, e) => notices.Add(e.PropertyName);
            phone.Do("set sdOpacity 0.5");
            Assert.Equal(Color.FromArgb(255, 128, 11, 0), Fill(phone, "rectTile"));
            Assert.Contains("Brightness", notices);
            Assert.Contains("OriginalColorBrush", notices);

            // appbar 1 undoes the change, giving back the colour's own brightness and fill;
            // setting 0 is raised to the slider's floor of 0.1.
            phone.Do("appbar 1");
            Assert.Equal(229 / 255.0, Get<Slider>(phone, "sdOpacity").Value, 6);
            Assert.Equal(Color.FromArgb(255, 229, 20, 0), Fill(phone, "rectTile"));
            phone.Do("set sdOpacity 0");
            Assert.Equal(0.1, Get<Slider>(phone, "sdOpacity").Value);
        }

        [Fact]
        public void PhotoIsChosenFittedMovedAndSaved()
        {
            var path = MakePicture("wide.jpg", 400, 300);
            var phone = Device.Fresh().Do("tap spAdd", "tap btnPhotoFront", "cancel");
            Assert.Null(Emulator.OpenPhotoChooser);
            phone.Do("back");
            Assert.Null(((Edit)phone.Page).stickyInfo.FrontTile.PhotoImage);
            phone.Do("tap btnPhotoFront");
            Assert.NotNull(Emulator.OpenPhotoChooser);
            phone.Do("photo " + path);
            Assert.Null(Emulator.OpenPhotoChooser);
            // The 400 by 300 picture is scaled so its 300 pixel height becomes 346, a scale of
            // about 1.153, and moved so its middle, 200 pixels in, sits at 173.
            var transform = (CompositeTransform)Get<Image>(phone, "imgPhoto").RenderTransform;
            Assert.Equal(346 / 300.0, transform.ScaleX, 6);
            Assert.Equal(173 - 200 * 346 / 300.0, transform.TranslateX, 6);

            // A pinch of 2 doubles the scale; the long drag left stops where TranslateX is -10
            // less the scaled width, about -932.7.
            phone.Do("pinch imgPhoto 2", "drag imgPhoto -5000 0");
            Assert.Equal(2 * 346 / 300.0, transform.ScaleX, 6);
            Assert.Equal(-10 - 400 * 2 * 346 / 300.0, transform.TranslateX, 6);
            // A pinch of 100 is capped where the width reaches 4080 pixels, a scale of 10.2, and a
            // double tap fits the picture again.
            phone.Do("pinch imgPhoto 100");
            Assert.Equal(4080 / 400.0, transform.ScaleX, 6);
            phone.Do("doubletap imgPhoto");
            Assert.Equal(346 / 300.0, transform.ScaleX, 6);

            // Saving stores a 173 by 173 photo and a 1000 by 800 background, disables the
            // background colour button and paints the tile with the photo, which the main page
            // then shows as its background.
            phone.Do("appbar 0");
            var photo = "/Shared/ShellContent/" + ((Edit)phone.Page).stickyInfo.FrontTile.PhotoFilename;
            Assert.Equal((173, 173), (Picture(photo).Width, Picture(photo).Height));
            Assert.Equal((1000, 800), (Picture("/Background.jpg").Width, Picture("/Background.jpg").Height));
            Assert.False(Get<Button>(phone, "btnBackColorFront").IsEnabled);
            Assert.IsType<ImageBrush>(Get<Grid>(phone, "gdTileFront").Background);

            phone.Do("appbar 0");
            Assert.IsType<MainPage>(phone.Page);
            var background = (ImageBrush)Get<Microsoft.Phone.Controls.Panorama>(phone, "panoramaMain").Background;
            Assert.Equal(1000, ((System.Windows.Media.Imaging.BitmapSource)background.ImageSource).PixelWidth);
        }

        [Fact]
        public void PhotoIsDeleted()
        {
            var path = MakePicture("tall.png", 20, 50);
            var phone = Device.Fresh().Do("tap spAdd", "set chkBackEnabled on", "tap btnPhotoBack", "photo " + path, "appbar 0");
            Assert.False(Get<Button>(phone, "btnBackColorBack").IsEnabled);
            // Opening the photo editor again shows the saved 173 pixel picture without the
            // chooser; appbar 2 picks a new one, here the 20 pixel original, and appbar 1 deletes
            // it.
            phone.Do("tap btnPhotoBack");
            Assert.Null(Emulator.OpenPhotoChooser);
            Assert.Equal(173, ((System.Windows.Media.Imaging.BitmapSource)Get<Image>(phone, "imgPhoto").Source).PixelWidth);
            phone.Do("appbar 2", "photo " + path);
            Assert.Equal(20, ((System.Windows.Media.Imaging.BitmapSource)Get<Image>(phone, "imgPhoto").Source).PixelWidth);

            phone.Do("appbar 1");
            Assert.IsType<Edit>(phone.Page);
            Assert.Null(((Edit)phone.Page).stickyInfo.BackTile.PhotoImage);
            Assert.True(Get<Button>(phone, "btnBackColorBack").IsEnabled);
        }

        [Fact]
        public void CalendarIsSetShownAndDeleted()
        {
            // February 2024 starts on a Thursday, so with Monday first cell 3 is day 1, padded to
            // two characters; option 1 also makes the days bold and turns week numbers on.
            var phone = Device.Fresh().Do("tap spAdd", "tap btnCalendarFront", "set dpTarget 2024-02-10",
                "set lpFirstDayOfWeek 1", "set lpFontWeight 1", "set lpWeekNumber 1");
            var preview = Get<CalendarControl>(phone, "gdCalendar");
            Assert.Equal(" 1", Day(preview, 3).Text);
            Assert.Equal(FontWeights.Bold, Day(preview, 3).FontWeight);

            phone.Do("appbar 0");
            var tile = Get<CalendarControl>(phone, "gdCalendarFront");
            Assert.Equal(" 1", Day(tile, 3).Text);
            // The first header reads Mon because the columns start on Monday, and the first row,
            // the week of 1 February 2024, is numbered 05.
            Assert.Equal("Mon", ((TextBlock)tile.FindName("tbSun")).Text);
            Assert.Equal("05", ((TextBlock)tile.FindName("tbWeek0")).Text);

            phone.Do("tap btnCalendarFront");
            Assert.Equal(new DateTime(2024, 2, 10), Get<Microsoft.Phone.Controls.DatePicker>(phone, "dpTarget").Value.Value.Date);
            phone.Do("appbar 1");
            Assert.Throws<ArgumentException>(() => phone.Find("gdCalendarFront", 0));

            // Adding the calendar again after deleting it and saving twice stores it with the
            // earlier Monday, bold and week number choices.
            phone.Do("tap btnCalendarFront", "appbar 0", "appbar 0");
            var saved = Assert.Single(App.ViewModel.StickyInfos).FrontTile;
            Assert.Equal((Visibility.Visible, true, true, true), (saved.CalendarVisibility, saved.CalendarIsMondayFirst, saved.CalendarIsBoldFont, saved.CalendarIsWeekNum));
        }

        [Fact]
        public void JapanesePhoneShowsTheJapaneseCalendar()
        {
            // A Japanese phone has no week number option and shows CalendarControlJP instead, with
            // 2018 as 平成30年; cell 14 is Sunday 11 February, whose text is decorated as a holiday.
            var phone = Device.Fresh(culture: "ja-JP").Do("tap spAdd", "tap btnCalendarFront", "set dpTarget 2018-02-10");
            Assert.Throws<ArgumentException>(() => phone.Find("lpWeekNumber", 0));
            phone.Do("appbar 0");
            Assert.Throws<ArgumentException>(() => phone.Find("gdCalendarFront", 0));
            var tile = Get<CalendarControlJP>(phone, "gdCalendarJPFront");
            Assert.Equal("平成30年", ((TextBlock)tile.FindName("tbEra")).Text);
            Assert.NotNull(Day(tile, 14).TextDecorations);
        }

        [Fact]
        public void CalendarControlLaysOutTheMonth()
        {
            Device.Fresh();
            // September 2024 starts on a Sunday, so cell 0 is day 1, cell 29 is the 30th and cell
            // 30 is 1 October, dimmed to 0.3 as outside the month.
            var calendar = new CalendarControl { Today = new DateTime(2024, 9, 10) };
            calendar.LoadData();
            Assert.Equal((" 1", 1.0), (Day(calendar, 0).Text, Day(calendar, 0).Opacity));
            Assert.Equal(("30", 1.0), (Day(calendar, 29).Text, Day(calendar, 29).Opacity));
            Assert.Equal((" 1", 0.3), (Day(calendar, 30).Text, Day(calendar, 30).Opacity));

            // With Monday first the grid starts at 26 August, dimmed, and 1 September moves to
            // cell 6.
            calendar.MondayFirst = true;
            calendar.LoadData();
            Assert.Equal(("26", 0.3), (Day(calendar, 0).Text, Day(calendar, 0).Opacity));
            Assert.Equal(" 1", Day(calendar, 6).Text);
        }

        [Fact]
        public void CalendarControlJPUnderlinesHolidays()
        {
            Device.Fresh(culture: "ja-JP");
            // May 2019 starts on a Wednesday: cell 0 is 28 April, dimmed, cells 3 to 8 (1 to 6
            // May) are decorated as holidays and 7 May is not; an era's first year is written 元年,
            // later ones by number, and TodayEra gives it without LoadData.
            var calendar = new CalendarControlJP { Today = new DateTime(2019, 5, 10) };
            calendar.LoadData();
            Assert.Equal("令和元年", ((TextBlock)calendar.FindName("tbEra")).Text);
            Assert.Equal("令和6年", new CalendarControlJP { Today = new DateTime(2024, 2, 10) }.TodayEra);
            Assert.Equal(("28", 0.3), (Day(calendar, 0).Text, Day(calendar, 0).Opacity));
            Assert.Equal(" 1", Day(calendar, 3).Text);
            Assert.All(new[] { 3, 4, 5, 6, 7, 8 }, i => Assert.NotNull(Day(calendar, i).TextDecorations));
            Assert.Null(Day(calendar, 9).TextDecorations);

            calendar.MondayFirst = true;
            calendar.LoadData();
            Assert.Equal(" 1", Day(calendar, 2).Text);
            Assert.Equal("29", Day(calendar, 0).Text);
        }
    }
}
