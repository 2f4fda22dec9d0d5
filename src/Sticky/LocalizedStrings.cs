using Sticky.Resources;

namespace Sticky
{
    /// <summary>
    /// Gives the views access to the string resources.
    /// </summary>
    public class LocalizedStrings
    {
        private static AppResources _localizedResources = new AppResources();

        public AppResources LocalizedResources
        {
            get { return _localizedResources; }
        }
    }
}
