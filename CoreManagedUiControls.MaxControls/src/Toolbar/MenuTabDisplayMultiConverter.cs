/*
 * Adapts UnderlineMenuTitlesConverter for multi-bindings: the first bound value is the title and
 * the second is passed as that converter's parameter. ProvideValue returns the shared static
 * instance.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    class MenuTabDisplayMultiConverter : MarkupExtension, IMultiValueConverter
    {
        #region Constructor
        public MenuTabDisplayMultiConverter()
        {
        }
        #endregion Constructor 

        #region Instance

        public static MenuTabDisplayMultiConverter sInstance = new MenuTabDisplayMultiConverter();

        #endregion Instance

        #region IMultiValueConverter Members

        public object Convert (object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {            
            // Fewer than two values yields UnsetValue. The second value must be a bool, or the
            // underlying converter also returns UnsetValue instead of a TextBlock.
            if (values.Length < 2) {
                return DependencyProperty.UnsetValue;
            }

            return UnderlineMenuTitlesConverter.sInstance.Convert (values [0], typeof (TextBlock), values [1], culture);            
        }

        public object[] ConvertBack (Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException ();
        }

        #endregion

        public override object ProvideValue (IServiceProvider serviceProvider) {
            return sInstance;
        }
    }
}
