using System.Windows;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class DesktopScreenTest
	{
		[Test]
		public void TestFromPoint()
		{
			// Needs a display (xvfb-run under Linux). The point lies on the primary screen, whose top left is 0,0.
			var bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			
			Assert.AreEqual( new Rect( 0, 0, bounds.Width, bounds.Height ), DesktopScreen.FromPoint( new Point( 10.7, 20.2 ) ).Bounds );
		}
	}
}
