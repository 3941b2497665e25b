/*
 * Provides markup helpers for viewport tabs. One converter turns a tab status into a string looked
 * up in ViewportStringDictionary, and another shows a zero-based integer as one-based text. An
 * attached property runs a command when the right mouse button is released. Both converters work
 * one way only, because ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Globalization;
using UiViewModels.ViewportTabs;
using CSharpUtilities;
using UiViewModels;
using System.Windows.Markup;
using CoreManagedUiControls.Resources;


namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    [ValueConversion(typeof(ViewportTab.ViewportTabStatus), typeof(string))]
    internal class TabStatusTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {            
            // Any value that is not a tab status, null included, yields an empty string.
            if (value is ViewportTab.ViewportTabStatus)
            {
                string resourceKey = "";
                switch  ( (ViewportTab.ViewportTabStatus)value )
                {
                    case ViewportTab.ViewportTabStatus.Unloaded: resourceKey = "PresetIsNotCreated"; break;
                    case ViewportTab.ViewportTabStatus.Loaded: resourceKey = "PresetIsCreated"; break;
                    case ViewportTab.ViewportTabStatus.LoadedButModified: break;
                    default: resourceKey = "NoStatusText"; break;
                }

                // A key missing from the dictionary also yields an empty string instead of an
                // exception.
                if (ViewportStringDictionary.Resources.Contains(resourceKey))
                    return ViewportStringDictionary.Resources[resourceKey];
            }
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal class PlusOneConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType,object parameter, CultureInfo culture)
        {
            // The value is unboxed as an int, so 0 becomes "1" and 2 becomes "3". Any value that
            // is not a boxed int throws.
            return ((int)value + 1).ToString();
        }
        public object ConvertBack(object value, Type targetType,object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A single shared instance: ProvideValue hands it to every markup use, so the converter
        /// can be written inline without declaring a resource.
        /// </summary>
        private static readonly PlusOneConverter sInstance = new PlusOneConverter();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return sInstance;
        }

    }

    internal static class RightClickCommandBehaviour
    {
        /// <summary>
        /// Creates an attached property named RightClickUpCommand through EventToCommandFactory,
        /// tied to the preview right-button-up event.
        /// </summary>
        public static readonly DependencyProperty RightClickUpCommandProperty =
                CSharpUtilities.Wpf.EventToCommandFactory.CreateCommandExecutionEventBehaviour(Control.PreviewMouseRightButtonUpEvent, "RightClickUpCommand", typeof(RightClickCommandBehaviour));
        public static void SetRightClickUpCommand(DependencyObject o, System.Windows.Input.ICommand value)
        {
            o.SetValue(RightClickUpCommandProperty, value);
        }
        /// <summary>
        /// Returns null when the stored value is not an ICommand.
        /// </summary>
        public static ICommand GetRightClickUpCommand(DependencyObject o)
        {
            return (o.GetValue(RightClickUpCommandProperty) as ICommand);
        }
    }
}
