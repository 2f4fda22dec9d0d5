/*
 * Checks that a Color converts to HSBColor and back without loss, even for grey and fully
 * transparent colours, and that changing B alone rescales the channels and keeps alpha.
 */
using System.Windows.Media;
using Xunit;

namespace Sticky.Tests
{
    public class HSBColorTests
    {
        [Fact]
        public void RoundTripKeepsColor()
        {
            Color[] colors =
            {
                Color.FromArgb(255, 229, 20, 0),
                Color.FromArgb(128, 27, 161, 226),
                Color.FromArgb(255, 162, 0, 255),
                Color.FromArgb(255, 128, 128, 128),
                Color.FromArgb(0, 0, 0, 0),
            };
            foreach (Color color in colors)
            {
                Assert.Equal(color, HSBColor.FromColor(color).ToColor());
            }
        }

        [Fact]
        public void ChangingBrightnessKeepsHueAndAlpha()
        {
            HSBColor hsb = HSBColor.FromColor(Color.FromArgb(128, 200, 100, 50));
            Assert.Equal(200 / 255.0, hsb.B, 6);

            // B starts at the largest channel, 200/255; at 0.5 the channels scale by 127.5/200 and
            // round to 128, 64, 32.
            hsb.B = 0.5;

            Assert.Equal(Color.FromArgb(128, 128, 64, 32), hsb.ToColor());
        }
    }
}
