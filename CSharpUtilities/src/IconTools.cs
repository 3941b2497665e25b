/*
 * Turns a System.Drawing Icon into a WPF ImageSource by building a BitmapSource from the icon's
 * native handle at its full size.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CSharpUtilities
{
	public class IconTools
	{
		public static ImageSource ConvertIconToImageSource(Icon aIcon)
		{
			return Imaging.CreateBitmapSourceFromHIcon(aIcon.Handle,
				Int32Rect.Empty,
				BitmapSizeOptions.FromEmptyOptions());
		}
	}
}
