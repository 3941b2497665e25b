/*
 * An ICommand that sets the ShowIcon and ShowText flags of a view-model toolbar passed as the
 * command parameter, according to TabModeToSet. CanExecute always returns true, and a parameter
 * that is not such a toolbar is ignored.
 */
using System;
using System.Windows.Input;
using UiViewModels.ActionContainer;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    internal class SetTabModeCommand : ICommand
    {
        /// <summary>
        /// Each mode maps to one pair of flags, and no mode turns both off.
        /// </summary>
        public enum TabMode 
        { 
            ShowIconAndText, 
            ShowIcon, 
            ShowText 
        }

        public TabMode TabModeToSet
        {
            get;
            set;
        }
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        private void RaiseCanExecuteChanged()
        {
            CanExecuteChanged(this, EventArgs.Empty);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Full qualification is needed because inside this namespace the bare name Toolbar
            // resolves to the enclosing namespace, not the view-model type.
            var toolbar = parameter as UiViewModels.ActionContainer.Toolbar;
            if (toolbar == null)
            {
                return;
            }

            // For example, ShowIcon sets ShowIcon true and ShowText false. An undefined enum
            // value, such as one cast from an integer, reaches default and changes nothing.
            switch (TabModeToSet)
            {
                case TabMode.ShowIconAndText:
                    toolbar.ShowIcon = true;
                    toolbar.ShowText = true;
                    break;

                case TabMode.ShowIcon:
                    toolbar.ShowIcon = true;
                    toolbar.ShowText = false;
                    break;

                case TabMode.ShowText:
                    toolbar.ShowIcon = false;
                    toolbar.ShowText = true;
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
