/*
 * Animates the width of the attached element to a percentage of MaxWidthValue whenever the
 * bindable Percent changes. Only Percent has a change callback, so MaxWidthValue must already hold
 * the full width when Percent changes; changing MaxWidthValue alone leaves the element's width as
 * it is. The callback also switches visibility, showing the element for a positive percent and
 * hiding it otherwise.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Client.Common.Behaviors
{
    public class WidthPercentBehavior : System.Windows.Interactivity.Behavior<FrameworkElement>
    {

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        public double MaxWidthValue
        {
            get { return (double)GetValue(MaxWidthValueProperty); }
            set { SetValue(MaxWidthValueProperty, value); }
        }
        // Using a DependencyProperty as the backing store for MaxWidthValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MaxWidthValueProperty =
            DependencyProperty.Register("MaxWidthValue", typeof(double), typeof(WidthPercentBehavior), new PropertyMetadata(0.0));
        
        public double Percent
        {
            get { return (double)GetValue(PercentProperty); }
            set { SetValue(PercentProperty, value); }
        }
        // Using a DependencyProperty as the backing store for Percent.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PercentProperty =
            DependencyProperty.Register("Percent", typeof(double), typeof(WidthPercentBehavior), new PropertyMetadata(0.0, (d, e) =>
            {
                var s = d as WidthPercentBehavior;
                // A change that arrives before the behavior is attached has no element to act on
                // and is dropped; OnAttached does not apply the current Percent afterwards.
                if (s.AssociatedObject == null)
                {
                    return;
                }
                if (e.OldValue != e.NewValue)
                {
                    if (e.NewValue is double percent)
                    {
                        // Zero or a negative percent uses Hidden rather than Collapsed, so the
                        // element keeps its layout slot while its width still animates below.
                        if (percent > 0)
                        {
                            s.AssociatedObject.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            s.AssociatedObject.Visibility = Visibility.Hidden;
                        }
                        // Target width is MaxWidthValue / 100 * percent, for example 300 and 40
                        // give 120; with no From the 200 ms animation starts at the current width,
                        // and by holding its end value it overrides any local Width.
                        var da = new DoubleAnimation { To = s.MaxWidthValue / 100 * percent, Duration = TimeSpan.FromMilliseconds(200) };
                        s.AssociatedObject.BeginAnimation(FrameworkElement.WidthProperty, da);
                    }
                    else if (e.NewValue is string v)
                    {
                        var percentValue = double.Parse(v);
                        if (percentValue > 0)
                        {
                            s.AssociatedObject.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            s.AssociatedObject.Visibility = Visibility.Hidden;
                        }
                        var da = new DoubleAnimation { To = s.MaxWidthValue / 100 * percentValue, Duration = TimeSpan.FromMilliseconds(200) };
                        s.AssociatedObject.BeginAnimation(FrameworkElement.WidthProperty, da);
                    }
                }
            }));
    }
}
