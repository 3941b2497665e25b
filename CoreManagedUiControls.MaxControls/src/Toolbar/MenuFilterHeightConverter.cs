/*
 * Turns a boolean into a height. True gives NaN, which WPF layout treats as automatic sizing so
 * the filter shows, and false gives 0 so the filter collapses.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    internal class MenuFilterHeightConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// ProvideValue hands out this one shared instance, so every XAML use of the markup
        /// extension gets the same stateless converter.
        /// </summary>
        private static MenuFilterHeightConverter sInstance = new MenuFilterHeightConverter();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // show the filter
            if ((bool)value == true)
            {
                return Double.NaN;
            }
            
            // collapse the filter
            return 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion is one-way, and binding back throws.
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return sInstance;
        }
    }
}
