using System;
using System.Drawing;
using System.IO;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class MultiIconTest
	{
		private static string DataFile( string name )
		{
			return Path.Combine( TestContext.CurrentContext.TestDirectory, "data", name );
		}
		
		[Test]
		public void TestLoadIconFileSortsAndPicks()
		{
			// The file holds 32, 16 and 48 pixel images in that order.
			var multiIcon = new MultiIcon( DataFile( "MultiIcon.ico" ) );
			
			Assert.AreEqual( new[]{ 16, 32, 48 }, Array.ConvertAll( multiIcon.Icons, icon => icon.Width ) );
			Assert.AreEqual( 48, multiIcon.GetLargestIcon().Width );
			Assert.AreEqual( 16, multiIcon.GetSmallestIcon().Width );
			Assert.AreEqual( 32, multiIcon.GetLargestIconNotLargerThan( new Size( 40, 40 ) ).Width );
			Assert.AreEqual( 32, multiIcon.GetSmallestIconNotSmallerThan( new Size( 20, 20 ) ).Width );
			Assert.IsNull( multiIcon.GetLargestIconNotLargerThan( new Size( 8, 8 ) ) );
		}
		
		[Test]
		public void TestLoadPNGFile()
		{
			var multiIcon = new MultiIcon( DataFile( "Image24.png" ) );
			// Its finalizer would call user32's DestroyIcon, which Mono lacks; the failure on the finalizer thread would end the process.
			GC.SuppressFinalize( multiIcon );
			
			Assert.AreEqual( 1, multiIcon.Icons.Length );
			Assert.AreEqual( new Size( 24, 24 ), multiIcon.GetLargestIcon().Size );
		}
		
		[Test]
		public void TestDPIAwareImageWhenNoIconIsLargeEnough()
		{
			// 32x4 is wider than the 16x16 asked for, yet smaller in area: no icon is found to scale.
			var multiIcon = new MultiIcon( new Bitmap( 32, 4 ) );
			
			Assert.IsNull( multiIcon.GetDPIAwareImage() );
		}
		
		[Test]
		public void TestUnreadableFileGivesEmptyMultiIcon()
		{
			string notAnIcon = Path.GetTempFileName();
			try
			{
				File.WriteAllText( notAnIcon, "not an icon" );
				
				Assert.AreEqual( 0, new MultiIcon( notAnIcon ).Icons.Length );
				Assert.AreEqual( 0, new MultiIcon( notAnIcon + ".missing" ).Icons.Length );
			}
			finally
			{
				File.Delete( notAnIcon );
			}
		}
	}
}
