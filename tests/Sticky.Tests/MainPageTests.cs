/*
 * Tests the main page by writing stickies straight into the app's settings, restarting the phone
 * and reading the lists, tiles and buttons it shows, and by driving its menu and buttons with
 * phone command lines. Device.Fresh followed by Close empties the store before saving, so the next
 * Restart loads only what the test wrote. Device.Said collects what the phone printed and
 * Device.Answers queues the replies to its message boxes.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Scheduler;
using Sticky.Resources;
using StbImageWriteSharp;
using Xunit;

namespace Sticky.Tests
{
    public class MainPageTests
    {
        /// <summary>
        /// Every field gets a value that differs from a default, so a field that is not saved or
        /// not loaded shows up in the reload test; the key also prefixes the file names.
        /// </summary>
        static StickyInfo Saved(string key, StickyInfo.Statuses status)
        {
            var info = new StickyInfo
            {
                Key = key,
                Status = status,
                Created = new DateTime(2024, 5, 6),
                FrontTile = new TileInfo
                {
                    Text = "front " + key, FontSize = 30, JpegFilename = key + "_front.jpg", PhotoFilename = key + "_front_photo.jpg",
                    Foreground = Color.FromArgb(255, 1, 2, 3), Background = Color.FromArgb(255, 4, 5, 6),
                    HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom,
                    CalendarVisibility = Visibility.Visible, CalendarDate = new DateTime(2024, 2, 1), CalendarIsMondayFirst = true, CalendarIsWeekNum = true,
                },
                BackTile = new TileInfo { Text = "back " + key, JpegFilename = key + "_back.jpg", PhotoFilename = key + "_back_photo.jpg" },
                IsEnabledBackTile = true,
                IsEnabledAlarm = true,
                AlarmDate = new DateTime(2030, 1, 2),
                AlarmTime = new DateTime(2030, 1, 2, 7, 30, 0),
                AlarmInterval = RecurrenceInterval.Monthly,
            };
            info.Save();
            return info;
        }

        static ItemsControl List(Phone.Phone phone, string name) => (ItemsControl)phone.Find(name, 0);

        [Fact]
        public void StartListsTheSavedStickiesWithTileAndDate()
        {
            Device.Fresh().Close();
            Saved("a", StickyInfo.Statuses.Pin);
            Saved("b", StickyInfo.Statuses.Unpin);
            var phone = Device.Restart();

            Assert.Equal("a", List(phone, "icPin").ItemsSource.Cast<StickyInfo>().Single().Key);
            Assert.Equal("b", List(phone, "icUnpin").ItemsSource.Cast<StickyInfo>().Single().Key);
            Assert.IsType<AnimationTile>(phone.Find("tile", 1));
            Assert.Equal(new DateTime(2024, 5, 6).ToString("d"), ((TextBlock)phone.Find("tbCreated", 0)).Text);
            // The buy button shows because Fresh leaves the app in trial.
            Assert.Equal(Visibility.Visible, phone.Find("btnBuy", 0).Visibility);
        }

        [Fact]
        public void ASavedStickyComesBackWholeInItsList()
        {
            Device.Fresh().Close();
            Saved("u", StickyInfo.Statuses.Unpin);
            Device.Restart();

            // Restart clears App's cached view model, so this list is read back from the store.
            var info = App.ViewModel.StickyInfos.Single();
            Assert.Equal(StickyInfo.Statuses.Unpin, info.Status);
            Assert.Equal(Color.FromArgb(255, 4, 5, 6), info.FrontTile.Background);
            Assert.Equal(Color.FromArgb(255, 1, 2, 3), info.FrontTile.Foreground);
            Assert.Equal(HorizontalAlignment.Right, info.FrontTile.HorizontalAlignment);
            Assert.Equal(VerticalAlignment.Bottom, info.FrontTile.VerticalAlignment);
            Assert.Equal(Visibility.Visible, info.FrontTile.CalendarVisibility);
            Assert.Equal(new DateTime(2024, 2, 1), info.FrontTile.CalendarDate);
            Assert.True(info.FrontTile.CalendarIsMondayFirst == true && info.FrontTile.CalendarIsWeekNum == true);
            Assert.True(info.IsEnabledBackTile && info.IsEnabledAlarm);
            Assert.Equal(new DateTime(2030, 1, 2, 7, 30, 0), info.AlarmTime);
            Assert.Equal(RecurrenceInterval.Monthly, info.AlarmInterval);
            Assert.Equal("back u", info.BackTile.Text);
        }

        [Fact]
        public void BuyOpensTheStorePageAndTheAppStaysATrial()
        {
            // Tapping buy prints a store page line and leaves the app a trial.
            Device.Fresh().Do("tap btnBuy");

            Assert.Contains(Device.Said, s => s.StartsWith("[store]"));
            Assert.True(((App)Application.Current).IsTrial);
        }

        [Fact]
        public void ClearBackgroundDeletesThePictureAndPutsBackTheDefault()
        {
            Device.Fresh().Close();
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var file = store.CreateFile("/Background.jpg"))
            {
                // An 8 by 4 picture from 8*4*3 zero bytes, one byte per RGB channel, is enough for
                // the page to load an 8 pixel wide background.
                new ImageWriter().WriteJpg(new byte[8 * 4 * 3], 8, 4, ColorComponents.RedGreenBlue, file, 90);
            }
            var phone = Device.Restart();
            var before = (ImageBrush)((Control)phone.Find("panoramaMain", 0)).Background;
            Assert.Equal(8, ((BitmapImage)before.ImageSource).PixelWidth);

            // menu 0 clears the background: the panorama switches to the default dark image and
            // the stored file goes away.
            phone.Do("menu 0");
            var after = (ImageBrush)((Control)phone.Find("panoramaMain", 0)).Background;
            Assert.Equal("/PanoramaBackground.dark.png", ((BitmapImage)after.ImageSource).UriSource.OriginalString);
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                Assert.False(store.FileExists("/Background.jpg"));
            }
            phone.Close();
            // After a restart with no stored picture the panorama has no background brush at all,
            // unlike the default image put in by clearing.
            Assert.Null(((Control)Device.Restart().Find("panoramaMain", 0)).Background);
        }

        [Fact]
        public void ChangeLanguageAsksStoresTheChoiceAndTheNextStartUsesIt()
        {
            // The phone starts in Japanese; cancel must store nothing, while ok stores English and
            // says so.
            var phone = Device.Fresh(culture: "ja-JP");
            Device.Answers.Enqueue("cancel");
            phone.Do("menu 1");
            Assert.False(IsolatedStorageSettings.ApplicationSettings.Contains("Language"));

            Device.Answers.Enqueue("ok");
            phone.Do("menu 1");
            Assert.Contains(Device.Said, s => s.Contains(AppResources.MsgChangeLanguageEnglish));
            phone.Close();
            // The phone still reports ja-JP, so an en-US UI culture shows that the stored choice
            // wins at start.
            phone = Device.Restart(culture: "ja-JP");
            Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            // Cancelling now keeps the earlier choice stored; ok then switches back and names
            // Japanese.
            Device.Answers.Enqueue("cancel");
            phone.Do("menu 1");
            Assert.Equal("en-US", IsolatedStorageSettings.ApplicationSettings["Language"]);

            Device.Answers.Enqueue("ok");
            phone.Do("menu 1");
            Assert.Contains(Device.Said, s => s.Contains(AppResources.MsgChangeLanguageJapanese));
            phone.Close();
            Device.Restart(culture: "ja-JP");
            Assert.Equal("ja-JP", Thread.CurrentThread.CurrentUICulture.Name);
        }

        [Fact]
        public void APinnedTileOpensItsStickyInEdit()
        {
            Device.Fresh().Close();
            Saved("k", StickyInfo.Statuses.Pin);
            // This query is the NavigationUri a pinned tile carries, so starting with it goes
            // straight to that sticky's Edit page.
            var phone = Device.Restart("/MainPage.xaml?key=k");

            Assert.IsType<Edit>(phone.Page);
            Assert.Equal("front k", ((TextBox)phone.Find("txtTextFront", 0)).Text);
        }

        [Fact]
        public void TheTrialMakesOnlyOneSticky()
        {
            // The trial allows a single sticky: with one saved, add shows a message and stays on
            // the main page, and clearing the trial flag lets the same tap open Edit without a
            // restart.
            Device.Fresh().Close();
            Saved("one", StickyInfo.Statuses.Pin);
            var phone = Device.Restart().Do("tap spAdd");

            Assert.Contains(Device.Said, s => s.Contains(AppResources.MsgCantAddByTrial));
            Assert.IsType<MainPage>(phone.Page);

            Microsoft.Phone.Marketplace.LicenseInformation.Trial = false;
            Assert.IsType<Edit>(phone.Do("tap spAdd").Page);
        }
    }
}
