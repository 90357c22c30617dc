/*
 * Starts and stops a storyboard on the element this behavior is attached to, driven by the
 * bindable IsStart flag. The IsStart change callback reads the Storyboard property, begins it on
 * the associated element when the flag turns true and stops it there when it turns false.
 * Storyboard must already be set when IsStart changes, because assigning it later starts nothing
 * by itself.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Client.Common.Behaviors
{
    public class ControlForeverSBBehavior : System.Windows.Interactivity.Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
        }

        public bool IsStart
        {
            get { return (bool)GetValue(IsStartProperty); }
            set { SetValue(IsStartProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsStart.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsStartProperty =
            DependencyProperty.Register("IsStart", typeof(bool), typeof(ControlForeverSBBehavior), new PropertyMetadata(false, (s, e) =>
            {
                // The callback runs only when the value really changes, so setting true twice does
                // not restart the run, and with the default false nothing plays until the first
                // true.
                var sb = s as ControlForeverSBBehavior;
                if (sb != null)
                {
                    if (e.NewValue is bool start)
                    {
                        // With no Storyboard set the change is ignored entirely.
                        if (sb.Storyboard != null)
                        {
                            if (start)
                            {
                                // Begun as controllable so that the Stop call on the same element
                                // can halt this run; a storyboard begun without control cannot be
                                // stopped that way.
                                sb.Storyboard?.Begin(sb.AssociatedObject, true);
                            }
                            else
                            {
                                sb.Storyboard?.Stop(sb.AssociatedObject);
                            }
                        }
                    }
                }
            }));


        public bool IsForever
        {
            get { return (bool)GetValue(IsForeverProperty); }
            set { SetValue(IsForeverProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsForever.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsForeverProperty =
            DependencyProperty.Register("IsForever", typeof(bool), typeof(ControlForeverSBBehavior), new PropertyMetadata(false));


        public Storyboard Storyboard
        {
            get { return (Storyboard)GetValue(StoryboardProperty); }
            set { SetValue(StoryboardProperty, value); }
        }
        // Using a DependencyProperty as the backing store for Storyboard.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StoryboardProperty =
            DependencyProperty.Register("Storyboard", typeof(Storyboard), typeof(ControlForeverSBBehavior), new PropertyMetadata(null));

    }
}
