using System;
using System.Windows.Threading;

namespace Client.Common.Base
{
    public static class PrismAsyncHelper
    {
        /// <summary>
        /// Runs the action on the calling (UI) thread once the delay in seconds has passed.
        /// </summary>
        public static void DelayAction(Action action, double seconds)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
