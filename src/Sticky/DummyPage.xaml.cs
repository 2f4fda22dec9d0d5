using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace Sticky
{
    /// <summary>
    /// MainPage sends a new start here; this page only goes back,
    /// so that MainPage continues as a Back navigation.
    /// </summary>
    public partial class DummyPage : PhoneApplicationPage
    {
        public DummyPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
    }
}
