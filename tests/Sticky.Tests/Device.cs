using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Reflection;
using Microsoft.Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sticky.Tests
{
    /// <summary>Starts Sticky on the phone stand-in, as the phone does, and records what the phone says.</summary>
    static class Device
    {
        public static readonly List<string> Said = new List<string>();
        public static readonly Queue<string> Answers = new Queue<string>();
        /// <summary>
        /// Holds the isolated store and settings of the test phone; Fresh deletes it, Restart keeps
        /// it.
        /// </summary>
        static readonly string Data = Path.Combine(AppContext.BaseDirectory, "phone-data");

        /// <summary>The tests' phone keeps its isolated storage apart from the user's.</summary>
        static Device() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", Data);

        /// <summary>A new phone with an empty store and the app unpaid; then the app starts.</summary>
        public static Phone.Phone Fresh(string uri = "/MainPage.xaml", string culture = "en-US")
        {
            // Deletes the whole store first, so no sticky, picture or setting from an earlier test
            // can reach this one.
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
            Emulator.Reset();
            Microsoft.Phone.Marketplace.LicenseInformation.Trial = true;
            return Restart(uri, culture);
        }

        /// <summary>The app starts again on the same phone: its store and tiles stay.</summary>
        public static Phone.Phone Restart(string uri = "/MainPage.xaml", string culture = "en-US")
        {
            // Reads the settings again from the store, so a restart sees only what the previous
            // run saved.
            IsolatedStorageSettings.Reload();
            // Clears App's cached view model, so this start builds its list again from the store
            // instead of keeping the last run's.
            typeof(App).GetField("viewModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Said.Clear();
            Answers.Clear();
            Emulator.Output = Said.Add;
            // When no answer is queued, the phone's question gets null.
            Emulator.ReadAnswer = () => Answers.Count > 0 ? Answers.Dequeue() : null;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
            var phone = new Phone.Phone();
            phone.Start(uri);
            return phone;
        }

        /// <summary>Carries out the phone's command lines one after another.</summary>
        public static Phone.Phone Do(this Phone.Phone phone, params string[] lines)
        {
            foreach (var line in lines) phone.Do(line);
            return phone;
        }
    }
}
