/*
 * Flips a tile between its front and back faces at random intervals once the control has loaded.
 * Two DispatcherTimers take turns. The in-timer begins sbFrontTileUp, and that storyboard's
 * Completed handler starts the out-timer with a fresh delay. The out-timer begins sbFrontTileDown,
 * whose completion restarts the in-timer. No timer is created when the bound StickyInfo has
 * IsEnabledBackTile set to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Sticky
{
    public partial class AnimationTile : UserControl
    {
        /// <summary>
        /// Seeded from the current millisecond; every delay drawn from it is 2 to 5 whole seconds,
        /// because Next(4) returns 0..3 and 2 is added.
        /// </summary>
        Random random;
        DispatcherTimer timAnimationIn;
        DispatcherTimer timAnimationOut;

        public AnimationTile()
        {
            InitializeComponent();

            random = new Random(DateTime.Now.Millisecond);
            this.Loaded += new RoutedEventHandler(AnimationTile_Loaded);
            sbFrontTileUp.Completed += new EventHandler(sbFrontTileUp_Completed);
            sbFrontTileDown.Completed += new EventHandler(sbFrontTileDown_Completed);
        }

        void AnimationTile_Loaded(object sender, RoutedEventArgs e)
        {
            StickyInfo stickyInfo = this.DataContext as StickyInfo;
            // Loaded can fire more than once, so timers from an earlier load are stopped first and
            // two sets never tick together. The two timers are always created as a pair, so
            // checking one of them is enough.
            if (timAnimationIn != null)
            {
                timAnimationIn.Stop();
                timAnimationOut.Stop();
            }
            if (stickyInfo.IsEnabledBackTile == false)
            {
                return;
            }

            timAnimationIn = new DispatcherTimer();
            timAnimationIn.Interval = new TimeSpan(0, 0, random.Next(4) + 2);
            // The timer is not stopped on tick and keeps firing. The Opacity test is what stops
            // sbFrontTileUp from starting again unless imgBack is exactly 0.
            timAnimationIn.Tick += (s, args) =>
            {
                if (imgBack.Opacity == 0)
                {
                    sbFrontTileUp.Begin();
                }
            };
            timAnimationOut = new DispatcherTimer();
            timAnimationOut.Interval = new TimeSpan(0, 0, random.Next(4) + 2);
            timAnimationOut.Tick += (s, args) =>
            {
                if (imgBack.Opacity == 1)
                {
                    sbFrontTileDown.Begin();
                }
            };
            // Only the in-timer starts here; the out-timer first starts from
            // sbFrontTileUp_Completed.
            timAnimationIn.Start();
        }

        private void sbFrontTileUp_Completed(object sender, EventArgs e)
        {
            timAnimationOut.Interval = new TimeSpan(0, 0, random.Next(4) + 2);
            timAnimationOut.Start();
        }

        private void sbFrontTileDown_Completed(object sender, EventArgs e)
        {
            timAnimationIn.Interval = new TimeSpan(0, 0, random.Next(4) + 2);
            timAnimationIn.Start();
        }
    }
}
