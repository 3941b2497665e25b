/*
 * Turns a menu title into a new TextBlock. The first '&' marks the access key: the '&' is removed
 * and, when the bool parameter is true, the character after it is underlined. ProvideValue returns
 * the shared static instance, which MenuTabDisplayMultiConverter also calls directly.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    class UnderlineMenuTitlesConverter : MarkupExtension, IValueConverter
    {
        public static UnderlineMenuTitlesConverter sInstance = new UnderlineMenuTitlesConverter();

#region IValueConverter Members

public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
{
   // The value must be a string and the parameter a bool. Any other input yields UnsetValue rather
   // than a TextBlock.
   if (value == null || value == DependencyProperty.UnsetValue || parameter == null ||  ! (value is string) || ! (parameter is bool))
        return DependencyProperty.UnsetValue;

   var str = value.ToString ();

   var tb = new TextBlock ();

   // Only the first '&' counts, so any later '&' stays in the text as typed.
   var ampersandIndex = str.IndexOf ('&');

    if (ampersandIndex == -1) {
        tb.Text= str;
        return tb;
    }

   if (ampersandIndex > 0) {
        tb.Inlines.Add (new Run (str.Substring (0, ampersandIndex)));
    }    

    // Examples: "&File" with true gives an underlined "F" followed by "ile". "Save &As" with false
    // gives "Save As". A trailing '&', as in "Open&", is dropped, leaving "Open".
    if (ampersandIndex < str.Length - 1) { // '&' should be in the second to last position or earlier
        if ((bool)parameter) {
            tb.Inlines.Add (new Underline (new Run (str [ampersandIndex + 1].ToString ())));
            tb.Inlines.Add (new Run (str.Substring (ampersandIndex + 2)));
        }
        else {
            tb.Inlines.Add (new Run (str.Substring (ampersandIndex + 1)));
        }
    }

    return tb;
}

public object ConvertBack (Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
{
    throw new NotSupportedException ();
}

#endregion

public override object ProvideValue (IServiceProvider serviceProvider) {
    return sInstance;
}
}
}
