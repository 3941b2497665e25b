/*
 * Moves a toolbar tab's keyboard highlight one visible item back, wrapping from the first item to
 * the last, when bound as a command whose parameter is the tab. As a markup extension it returns
 * one shared static instance. Each run copies the visible items into an indexable list, switches
 * the tab to keyboard selection, picks the new highlight and turns off the toolbar's shortcut key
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
    class CycleItemSelectionBackward : MarkupExtension, ICommand
    {
        private static CycleItemSelectionBackward sInstance = new CycleItemSelectionBackward();

        #region Constructor

        public CycleItemSelectionBackward()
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

            // Copying into a List gives FindIndex and indexing. With no visible items the tab is
            // left untouched, including its selection type.
            var visibleItems = new List<ToolbarItem>(tab.GetVisibleItems());
            if (visibleItems.Count == 0)
                return;

            tab.CurrentSelectionType = ToolbarTab.SelectionInputType.Keyboard;
            // The code steps back only from a highlight that still passes the filter. Otherwise it
            // jumps to the end. Example with 4 items: a highlight at 0 goes to 3 and one at 2 goes
            // to 1. No highlight, or a filtered-out one, goes to 3.
            if (tab.CurrentHighlightedSelection != null
                && tab.CurrentHighlightedSelection.IsInFilterCondition) {
                int index = visibleItems.FindIndex (item => { return item == tab.CurrentHighlightedSelection; });
                if (index == 0)
                    tab.CurrentHighlightedSelection = visibleItems [visibleItems.Count - 1];
                else
                    tab.CurrentHighlightedSelection = visibleItems [index -1];
            } else {
                tab.CurrentHighlightedSelection = visibleItems [visibleItems.Count - 1];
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
