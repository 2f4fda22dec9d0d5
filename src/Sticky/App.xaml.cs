using System.Globalization;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows;
using Microsoft.Phone.Controls;

namespace Sticky
{
    public partial class App : Application
    {
        private static MainViewModel viewModel = null;

        /// <summary>
        /// The one view model that the pages share, created on first use.
        /// </summary>
        public static MainViewModel ViewModel
        {
            get
            {
                if (viewModel == null)
                {
                    viewModel = new MainViewModel();
                }
                return viewModel;
            }
        }

        /// <summary>
        /// The root frame of the phone application.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// True while the app runs as a trial.
        /// </summary>
        public bool IsTrial
        {
            get { return new Microsoft.Phone.Marketplace.LicenseInformation().IsTrial(); }
        }

        public App()
        {
            InitializeComponent();

            // The language chosen in MainPage's menu
            var settings = IsolatedStorageSettings.ApplicationSettings;
            if (settings.Contains("Language"))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo((string)settings["Language"]);
            }

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
