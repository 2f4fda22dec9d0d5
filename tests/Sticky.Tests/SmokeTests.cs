using Xunit;
namespace Sticky.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void CreatesASticky()
        {
            var phone = Device.Fresh().Do("tap spAdd", "type txtTextFront Hello", "appbar 0");
            Assert.IsType<MainPage>(phone.Page);
            Assert.Single(App.ViewModel.StickyInfos);
        }
    }
}
