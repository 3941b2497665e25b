/*
 * Wraps a Windows Forms Screen for WPF callers. A WPF point is truncated to whole pixels to find
 * its screen, and the bounds come back as a WPF Rect.
 */
using System.Windows;
using System.Windows.Forms;

namespace CSharpUtilities
{
	public class DesktopScreen
	{
		public static DesktopScreen FromPoint( Point point )
		{
			// The casts drop fractions, so (10.7, 5.2) looks up (10, 5).
			return new DesktopScreen( Screen.FromPoint( new System.Drawing.Point( (int)point.X, (int)point.Y ) ) );
		}
		
		public Rect Bounds
		{
			get { return new Rect( mScreen.Bounds.Left, mScreen.Bounds.Top, mScreen.Bounds.Width, mScreen.Bounds.Height ); }
		}
		
		public string DeviceName
		{
			get { return mScreen.DeviceName; }
		}
		
		private DesktopScreen( Screen aScreen )
		{
			mScreen = aScreen;
		}
		
		private Screen mScreen;
	}
}
