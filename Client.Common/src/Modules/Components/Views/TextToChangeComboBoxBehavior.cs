/*
 * Behavior that ties a TextBox to a ComboBox of saved LocalEventModel entries: picking an entry
 * copies its Info into the box, focuses the box and puts the caret at the end.
 */
using Client.EntityModels.Login;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Client.Modules.Components.Views
{
    public class TextToChangeComboBoxBehavior : Behavior<TextBox>
    {


        public ComboBox ComboBox
        {
            get { return (ComboBox)GetValue(ComboBoxProperty); }
            set { SetValue(ComboBoxProperty, value); }
        }

        public static readonly DependencyProperty ComboBoxProperty =
            DependencyProperty.Register("ComboBox", typeof(ComboBox), typeof(TextToChangeComboBoxBehavior), new PropertyMetadata(null));



        /// <summary>
        /// Handlers are hooked only if ComboBox is already set when the behavior attaches; setting
        /// it later hooks nothing.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            if (ComboBox != null)
            {
                ComboBox.SelectionChanged += ComboBox_SelectionChanged;
                ComboBox.DropDownOpened += ComboBox_DropDownOpened;
            }

        }

        private void ComboBox_DropDownOpened(object sender, EventArgs e)

        {
            // If the text was edited away from the selected entry, the selection is cleared so
            // that picking that same entry again raises SelectionChanged; the null selection this
            // causes is ignored below.
            if (ComboBox.SelectedItem != null && AssociatedObject.Text != (ComboBox.SelectedItem as LocalEventModel).Info)
            {
                ComboBox.SelectedItem = null;
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox.SelectedItem == null)
            {
                return;
            }
            AssociatedObject.Focus();
            AssociatedObject.Text = (ComboBox.SelectedItem as LocalEventModel).Info;
            AssociatedObject.SelectionStart = AssociatedObject.Text.Length;
        }

        protected override void OnDetaching()
        {
            // Unhooks from whichever ComboBox is set at detach time.
            base.OnDetaching();
            if (ComboBox != null)
            {
                ComboBox.SelectionChanged -= ComboBox_SelectionChanged;
                ComboBox.DropDownOpened -= ComboBox_DropDownOpened;
            }

        }



    }
}
