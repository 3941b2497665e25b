/*
 * Moves a toolbar tab's keyboard highlight one visible item forward, wrapping from the last item
 * to the first, when bound as a command whose parameter is the tab. As a markup extension it
 * returns one shared static instance. Each run copies the visible items into a list, switches the
 * tab to keyboard selection, picks the new highlight and turns off the toolbar's shortcut key
 * display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Markup;

using UiViewModels.Actions;
using UiViewModels.ActionContainer;
using CSharpUtilities;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    class CycleItemSelectionForward : MarkupExtension, ICommand
    {
        private static CycleItemSelectionForward sInstance = new CycleItemSelectionForward();

        #region Constructor

        public CycleItemSelectionForward()
        {
        }

        #endregion


        #region ICommand

        public bool CanExecute(object parameter)
        {
            return true;
        }
        public event EventHandler CanExecuteChanged;

        private void RaiseCanExecuteChanged()
        {
            DelegateCaller.Call(CanExecuteChanged, this, EventArgs.Empty);
        }

        #endregion ICommand

        public void Execute(object parameter)
        {
            var tab = parameter as ToolbarTab;
            if (tab == null)
                return;

            var visibleItems = new List<ToolbarItem>(tab.GetVisibleItems());
            if (visibleItems.Count == 0)
                return;

            tab.CurrentSelectionType = ToolbarTab.SelectionInputType.Keyboard;
            if (tab.CurrentHighlightedSelection != null) {
                // FindIndex returns -1 when the highlighted item is not among the visible ones, so
                // the sum is 0 and the first item is chosen. With 3 items, index 2 gives (2+1)%3 =
                // 0 and index 0 gives 1.
                int index = (visibleItems.FindIndex (item => { return item == tab.CurrentHighlightedSelection; }) + 1) % visibleItems.Count;
                tab.CurrentHighlightedSelection = visibleItems [index];
            } else {
                tab.CurrentHighlightedSelection = visibleItems [0];
            }

            // hide the shortcut keys so that it's easier to see what is selected.
            if (tab.Toolbar != null) {
                tab.Toolbar.ShowShortcutKeys = false;                
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
           return sInstance;
        }
    }
}
