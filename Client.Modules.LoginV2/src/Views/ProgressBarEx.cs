/*
 * A ProgressBar that animates its indicator's width to each new value over half a second instead
 * of jumping.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Client.Modules.LoginV2.Views
{
   public class ProgressBarEx: ProgressBar
    {
        private FrameworkElement Indicator;
        private FrameworkElement Track;

        /// <summary>
        /// Template parts are looked up after every template application. Before that, Track is
        /// null and value changes don't animate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Indicator = Template.FindName("PART_Indicator", this) as FrameworkElement;
            Track = Template.FindName("PART_Track", this) as FrameworkElement;
        }


        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            if (Track != null)
            {
                AnimateIndicator();
            }
        }

        private void AnimateIndicator()
        {
            // Treats Value as a percentage regardless of Maximum: Value 40 on a 300-wide track
            // animates Indicator to a width of 120.
            double r = this.Value / 100;
            double v = Track.ActualWidth * r;
            var sb = new Storyboard();
            DoubleAnimationUsingKeyFrames aniX = new DoubleAnimationUsingKeyFrames();
            aniX.KeyFrames.Add(
                new EasingDoubleKeyFrame()
                {
                    Value = v,
                    KeyTime = TimeSpan.FromSeconds(0.5)
                });
            sb.Children.Add(aniX);
            Storyboard.SetTargetProperty(aniX, new PropertyPath("(FrameworkElement.Width)"));
            Storyboard.SetTarget(aniX, Indicator);
            sb.Begin();
        }
    }
}
