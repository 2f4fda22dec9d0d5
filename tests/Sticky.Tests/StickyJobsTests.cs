/*
 * Tests the sticky's jobs end to end through command lines: saving from Edit pins a tile and
 * writes its images, and editing, copying, unpinning, pinning, deleting, the back side and the
 * alarm each leave the expected tiles, settings, files and reminders. The helpers read results
 * where the app leaves them: tile images under /Shared/ShellContent, live tiles by their
 * NavigationUri, and each StickyInfo in the application settings under its key.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Xunit;

namespace Sticky.Tests
{
    public class StickyJobsTests
    {
        /// <summary>
        /// A date a year ahead keeps the alarm in the future whatever day the tests run.
        /// </summary>
        static readonly string Future = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd");

        /// <summary>Adds a sticky from MainPage (the extra lines before pinning) and gives its key.</summary>
        static string Pin(Phone.Phone phone, params string[] more)
        {
            // The extra lines run on the new sticky's Edit page before appbar 0 saves and pins it,
            // and the new sticky is the last in the list.
            phone.Do("tap spAdd", "type txtTextFront Hi").Do(more).Do("appbar 0");
            return App.ViewModel.StickyInfos.Last().Key;
        }

        static bool Stored(string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                return store.FileExists("/Shared/ShellContent/" + file);
        }

        /// <summary>
        /// A sticky's tile is found by the /MainPage.xaml?key= address it opens; null means it is
        /// not pinned.
        /// </summary>
        static ShellTile Tile(string key) =>
            ShellTile.ActiveTiles.SingleOrDefault(t => t.NavigationUri.OriginalString == "/MainPage.xaml?key=" + key);

        static StickyInfo Saved(string key) => (StickyInfo)IsolatedStorageSettings.ApplicationSettings[key];

        [Fact]
        public void CreatePinsTheSticky()
        {
            var phone = Device.Fresh();
            var key = Pin(phone, "set sdSizeFront 40");

            Assert.IsType<MainPage>(phone.Page);
            Assert.True(Stored(key + "_front.jpg"));
            Assert.NotNull(Tile(key));
            Assert.NotNull(phone.Find("miUnpin", 0));
            // Restart reloads the settings, so the text and size below are read from the store,
            // not from memory.
            Device.Restart();
            Assert.Equal("Hi", Saved(key).FrontTile.Text);
            Assert.Equal(40, Saved(key).FrontTile.FontSize);
        }

        [Fact]
        public void EditUpdatesTheStickyUnderItsKey()
        {
            var phone = Device.Fresh();
            var key = Pin(phone);
            // Editing and saving again must keep one sticky under the same key and update its tile
            // in place rather than pin a new one.
            phone.Do("tap miEdit", "type txtTextFront Bye", "tap btnAlignmentFront", "tap bdFrontRightBottom", "appbar 0");

            var info = Assert.Single(App.ViewModel.StickyInfos);
            Assert.Equal(key, info.Key);
            Assert.Contains("[start screen] tile updated: /MainPage.xaml?key=" + key + " front isostore:/Shared/ShellContent/" + key + "_front.jpg", Device.Said);
            Assert.Equal("Bye", Saved(key).FrontTile.Text);
            Assert.Equal(HorizontalAlignment.Right, Saved(key).FrontTile.HorizontalAlignment);
            Assert.Equal(VerticalAlignment.Bottom, Saved(key).FrontTile.VerticalAlignment);
            Assert.True(Stored(key + "_front.jpg"));
        }

        [Fact]
        public void PinCopyMakesASecondStickyWhenPaid()
        {
            var phone = Device.Fresh();
            Microsoft.Phone.Marketplace.LicenseInformation.Trial = false;
            var key = Pin(phone);
            // Tapping the tile opens Edit for it, and appbar 1 pins a copy under a new key,
            // keeping both tiles.
            phone.Do("tap tile", "appbar 1");

            Assert.Equal(2, App.ViewModel.StickyInfos.Count);
            var copy = App.ViewModel.StickyInfos.Last().Key;
            Assert.NotEqual(key, copy);
            Assert.NotNull(Tile(key));
            Assert.NotNull(Tile(copy));
            Assert.True(Stored(copy + "_front.jpg"));
        }

        [Fact]
        public void TrialDisablesPinCopyAndShowsTrialTexts()
        {
            var phone = Device.Fresh();
            Pin(phone);
            // In the trial the copy button is disabled, so appbar 1 does nothing and Edit stays
            // open with one sticky.
            phone.Do("tap tile", "set chkBackEnabled on", "appbar 1");

            Assert.False(((ApplicationBarIconButton)phone.Page.ApplicationBar.Buttons[1]).IsEnabled);
            Assert.IsType<Edit>(phone.Page);
            Assert.Single(App.ViewModel.StickyInfos);
            foreach (var name in new[] { "tbTrialFront1", "tbTrialFront2", "tbTrialBack1", "tbTrialBack2" }) Assert.NotNull(phone.Find(name, 0));
        }

        [Fact]
        public void UnpinAndPinMoveTheStickyBetweenTheLists()
        {
            var phone = Device.Fresh();
            var key = Pin(phone);

            // appbar 2 unpins from Edit; miPin and miUnpin on the main page then move it back and
            // forth, and each move is saved as the sticky's Status.
            phone.Do("tap tile", "appbar 2");
            Assert.Null(Tile(key));
            phone.Do("tap miPin");
            Assert.NotNull(Tile(key));
            Assert.Equal(StickyInfo.Statuses.Pin, Saved(key).Status);
            phone.Do("tap miUnpin");
            Assert.Null(Tile(key));
            Assert.NotNull(phone.Find("miPin", 0));
            Assert.Equal(StickyInfo.Statuses.Unpin, Saved(key).Status);
        }

        [Fact]
        public void UpdatingAnUnpinnedStickyPinsItAgain()
        {
            var phone = Device.Fresh();
            var key = Pin(phone);
            phone.Do("tap miUnpin", "tap tile", "appbar 0");

            Assert.Equal(key, Assert.Single(App.ViewModel.StickyInfos).Key);
            Assert.Equal(StickyInfo.Statuses.Pin, Saved(key).Status);
            Assert.Contains(Device.Said, s => s.StartsWith("[start screen] tile pinned: /MainPage.xaml?key=" + key));
        }

        [Fact]
        public void DeleteAfterOkRemovesEverything()
        {
            var phone = Device.Fresh();
            var key = Pin(phone, "set chkAlarmEnabled on", "set dpAlarm " + Future);
            // Answering cancel must leave the tile; ok must remove the sticky from the list, the
            // settings, the images, the reminder and the start screen.
            Device.Answers.Enqueue("cancel");
            phone.Do("tap miDelete");
            Assert.NotNull(Tile(key));

            Device.Answers.Enqueue("ok");
            phone.Do("tap miDelete");
            Assert.Empty(App.ViewModel.StickyInfos);
            Assert.False(IsolatedStorageSettings.ApplicationSettings.Contains(key));
            Assert.False(Stored(key + "_front.jpg"));
            Assert.Null(ScheduledActionService.Find(key));
            Assert.Null(Tile(key));

            key = Pin(phone);
            Device.Answers.Enqueue("ok");
            phone.Do("tap tile", "appbar 3");
            Assert.IsType<MainPage>(phone.Page);
            Assert.Empty(App.ViewModel.StickyInfos);
            Assert.False(IsolatedStorageSettings.ApplicationSettings.Contains(key));
            Assert.False(Stored(key + "_front.jpg"));
            Assert.Null(Tile(key));
        }

        [Fact]
        public void BackSideIsPinnedAndShownInTurn()
        {
            var phone = Device.Fresh();
            var key = Pin(phone, "set chkBackEnabled on", "type txtTextBack Back");

            Assert.True(Stored(key + "_back.jpg"));
            Assert.Equal("isostore:/Shared/ShellContent/" + key + "_back.jpg", Tile(key).Data.BackBackgroundImage.OriginalString);
            var back = phone.Find("imgBack", 0);
            // The back image shows and hides in turn; each loop waits one second at a time, up to
            // six, for the opacity to flip.
            for (int i = 0; i < 6 && back.Opacity == 0; i++) phone.Do("wait 1");
            Assert.Equal(1, back.Opacity);
            for (int i = 0; i < 6 && back.Opacity == 1; i++) phone.Do("wait 1");
            Assert.Equal(0, back.Opacity);
        }

        [Fact]
        public void AlarmAddsAReminder()
        {
            var phone = Device.Fresh();
            // Alarm on a date a year ahead at 09:30, with recurrence index 2, which the assertion
            // reads as Monthly.
            var key = Pin(phone, "set chkAlarmEnabled on", "set dpAlarm " + Future, "set tpAlarm 09:30", "set lpAlarmRecurrence 2");

            var reminder = (Reminder)ScheduledActionService.Find(key);
            Assert.Equal(DateTime.Today.AddYears(1).AddHours(9.5), reminder.BeginTime);
            Assert.Equal("Hi", reminder.Content);
            Assert.Equal(RecurrenceInterval.Monthly, reminder.RecurrenceType);
        }

        [Fact]
        public void AlignmentIsTakenFromTheBordersName()
        {
            // Tapping a border named for its place, here bdBackCenterCenter, sets both alignments
            // of the back tile, after which gdAlignmentBack is no longer found.
            var phone = Device.Fresh().Do("tap spAdd", "set chkBackEnabled on", "tap btnAlignmentBack", "tap bdBackCenterCenter");

            var back = ((Edit)phone.Page).stickyInfo.BackTile;
            Assert.Equal(HorizontalAlignment.Center, back.HorizontalAlignment);
            Assert.Equal(VerticalAlignment.Center, back.VerticalAlignment);
            Assert.Throws<ArgumentException>(() => phone.Find("gdAlignmentBack", 0));
        }
    }
}
