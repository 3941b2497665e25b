/*
 * Base for ICommand implementations: subclasses supply Execute, CanExecute returns true unless
 * overridden, and RaiseCanExecuteChanged notifies any subscribed listeners.
 */
using System;
using System.Windows.Input;

namespace CSharpUtilities
{
    public abstract class SimpleCommand : ICommand
    {
        public abstract void Execute(object parameter);

        public virtual bool CanExecute(object parameter) { return true; }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged(EventArgs args) { CanExecuteChanged?.Invoke(this, args); }
    }
}
