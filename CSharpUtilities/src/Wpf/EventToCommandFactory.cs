using System;
using System.Windows;
using System.Windows.Input;

namespace CSharpUtilities.Wpf
{
    /// <summary>
    /// Makes attached ICommand properties that run their command when a routed event is raised on
    /// the element they are set on.
    /// </summary>
    public static class EventToCommandFactory
    {
        /// <summary>
        /// Registers the attached property propertyName on ownerType. Setting it on a UIElement
        /// hooks routedEvent there; clearing it unhooks. Each time the event reaches the element,
        /// the command runs with the element's DataContext as parameter, if CanExecute allows.
        /// Handled events are skipped.
        /// </summary>
        public static DependencyProperty CreateCommandExecutionEventBehaviour(RoutedEvent routedEvent, string propertyName, Type ownerType)
        {
            DependencyProperty property = null;
            RoutedEventHandler handler = (sender, e) =>
            {
                DependencyObject element = (DependencyObject)sender;
                ICommand command = element.GetValue(property) as ICommand;
                object parameter = element is FrameworkElement ? ((FrameworkElement)element).DataContext : null;
                if (command != null && command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
            };

            property = DependencyProperty.RegisterAttached(propertyName, typeof(ICommand), ownerType,
                new PropertyMetadata(null, (o, e) =>
                {
                    UIElement element = o as UIElement;
                    if (element == null)
                    {
                        return;
                    }

                    // Removing first keeps a changed command from hooking the event twice.
                    element.RemoveHandler(routedEvent, handler);
                    if (e.NewValue != null)
                    {
                        element.AddHandler(routedEvent, handler);
                    }
                }));
            return property;
        }
    }
}
