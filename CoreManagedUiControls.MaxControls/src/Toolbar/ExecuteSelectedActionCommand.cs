/*
 * Runs the action of a toolbar tab's highlighted item when bound as a command whose parameter is
 * the tab. ProvideValue returns one shared static instance for every markup use.
 */
using System;
using System.Windows.Input;
using System.Windows.Markup;

using UiViewModels.Actions;
using UiViewModels.ActionContainer;
using CSharpUtilities;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    class ExecuteSelectedActionCommand : MarkupExtension, ICommand
    {

        #region ICommand Members

        private static ExecuteSelectedActionCommand sInstance = new ExecuteSelectedActionCommand();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return sInstance;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;
        private void RaiseCanExecuteChanged()
        {
            DelegateCaller.Call(CanExecuteChanged, this, EventArgs.Empty);
        }

        public void Execute(object parameter)
        {
            var tab = parameter as ToolbarTab;
            if (tab == null)
                return;

            // All four checks must pass: a highlight, an action, the item still inside the filter,
            // and the action enabled. Otherwise nothing happens and browsing stays on.
            if (tab.CurrentHighlightedSelection != null 
                && tab.CurrentHighlightedSelection.Action != null 
                && tab.CurrentHighlightedSelection.IsInFilterCondition
                && tab.CurrentHighlightedSelection.Action.IsEnabled) {
                // The local keeps the action found before browsing is cleared, so the call runs
                // that action whatever the highlight becomes afterwards. Browsing ends first, then
                // the action executes with a null parameter.
                var action = tab.CurrentHighlightedSelection.Action;
                tab.IsBrowsing = false;
                action.Execute (null);
            }
        }

        #endregion
    }
}
