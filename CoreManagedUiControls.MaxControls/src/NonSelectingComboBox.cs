/*
 * Overrides the combo box's selection-changed hook with an empty method, so none of the base
 * handling runs, including the raising of SelectionChanged.
 */
using System.Windows.Controls;

namespace CoreManagedUiControls.MaxControls
{
    internal class NonSelectingComboBox : System.Windows.Controls.ComboBox
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            //do nothing
        }
    }
}
