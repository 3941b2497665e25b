/*
 * Checks that DPI scaling multiplies by the host's UI scale factor and rounds up. SetUp sets 1.25
 * before each test, and TearDown restores 1.0 so later tests see no scaling.
 */
using System.Drawing;
using Autodesk.Max.MaxPlus;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class DPIUtilitiesTest
	{
		[SetUp]
		public void SetUp()
		{
			// The host's UI scale, as a 125% display setting would give it.
			UISettings.ScaleFactor = 1.25f;
		}
		
		[TearDown]
		public void TearDown()
		{
			UISettings.ScaleFactor = 1.0f;
		}
		
		[Test]
		public void TestDPIScaleDimensionRoundsUp()
		{
			// 10 * 1.25 = 12.5 rounds up.
			Assert.AreEqual( 13, DPIUtilities.DPIScaleDimension( 10 ) );
		}
		
		[Test]
		public void TestDPIScaleSize()
		{
			// 10 * 1.25 = 12.5 rounds up to 13, and 16 * 1.25 = 20 exactly.
			Assert.AreEqual( new Size( 13, 20 ), DPIUtilities.DPIScaleSize( new Size( 10, 16 ) ) );
			Assert.AreEqual( new Size( 20, 13 ), DPIUtilities.DPIScaleSize( 16, 10 ) );
		}
	}
}
