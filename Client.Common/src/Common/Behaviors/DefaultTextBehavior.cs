/*
 * Restores a TextBox's default text. Once attached, each loss of focus checks the box and, if it
 * is empty or only whitespace, writes DefaultText into it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client.Common.Behaviors
{
    /// <summary>
    /// Puts DefaultText back into the attached box when it is left empty.
    /// </summary>
    public class DefaultTextBehavior : System.Windows.Interactivity.Behavior<TextBox>
    {
        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register("DefaultText", typeof(string), typeof(DefaultTextBehavior), new PropertyMetadata(null));

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.LostFocus += AssociatedObject_LostFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unsubscribing here stops the box from being changed after the behavior is removed.
            AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
        }

        private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {
            // Two spaces count as empty and are replaced; a null DefaultText is written as it is.
            if (string.IsNullOrWhiteSpace(AssociatedObject.Text))
            {
                AssociatedObject.Text = DefaultText;
            }
        }
    }
}
