/*
 * Cycles a toolbar panel through three display states and then refreshes two optional
 * width-watcher elements so the layout follows the change. Execute changes the panel's StripIcon
 * and StripText flags, and AfterExecuted then re-reads the Content binding of each watcher that
 * was set. The owning floating window assigns both watchers after it loads this command from its
 * XAML resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UiViewModels.ActionContainer;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    internal class CycleMenuModeCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public FrameworkElement PanelWidthWatcher { get; set; }

        public FrameworkElement ItemWidthWatcher { get; set; }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        private void RaiseCanExecuteChanged()
        {
            CanExecuteChanged(this, EventArgs.Empty);
        }

        public void Execute(object parameter)
        {
            ToolbarPanel panel = parameter as ToolbarPanel;
            // The cycle runs from nothing stripped, to StripText, to StripIcon only (when the
            // panel reports IsIconsOnly), and back to nothing stripped. A state that matches none
            // of the branches is left as it is, but the refresh still runs.
            if (!panel.StripIcon && !panel.StripText)
            {
                panel.StripText = true;
            }
            else if (panel.IsIconsOnly)
            {
                panel.StripText = false;
                panel.StripIcon = true;
            }
            else if (panel.StripIcon && !panel.StripText)
            {
                panel.StripIcon = false;
            }

            AfterExecuted();
        }

        private void AfterExecuted()
        {
            if (PanelWidthWatcher != null)
            {
                MaxToolbarCommonFunctions.RefreshBoundProperty(PanelWidthWatcher, ContentControl.ContentProperty);
            }

            if (ItemWidthWatcher != null)
            {
                MaxToolbarCommonFunctions.RefreshBoundProperty(ItemWidthWatcher, ContentControl.ContentProperty);
            }
        }
    }
}
