/*
 * NUnit tests load an icon through ExtendedResourceManager and check that IconUtilities
 * round-trips it. Both a bitmap turned into an icon and an icon saved and split again must give
 * the same pixels. IsEqualIcon and IsEqualBitmap compare pixel format, size and every pixel read
 * with GetPixel.
 */
using System.Drawing;
using System.IO;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class IconUtilitiesTest
	{
		private ExtendedResourceManager mResourceManager = new ExtendedResourceManager(typeof(ExtendedResourceManagerTestResources));

		[Test]
		public void TestFromBitmap()
		{
			var icon = mResourceManager.GetIcon("TestSingleIcon");
			Assert.IsNotNull(icon);
			var originalBitmap = icon.ToBitmap();

			var generatedIcon = IconUtilities.FromBitmap(originalBitmap);
			Assert.IsNotNull(generatedIcon);
			var generatedBitmap = generatedIcon.ToBitmap();

			Assert.IsTrue(IsEqualBitmap(originalBitmap, generatedBitmap));
		}

		[Test]
		public void TestLoadMultipleIcons()
		{
			var icon = mResourceManager.GetIcon("TestSingleIcon");
			Assert.IsNotNull(icon);

			using(var iconStream = new MemoryStream())
			{
				icon.Save(iconStream);
				iconStream.Flush();
				iconStream.Position = 0;

				var icons = IconUtilities.LoadMultipleIcons(iconStream);
				Assert.IsNotNull(icons);

				// The saved resource icon is expected to hold exactly one image.
				Assert.IsTrue(1 == icons.Length);

				Assert.IsTrue(IsEqualIcon(icon, icons[0]));
			}
		}


		private static bool IsEqualIcon(Icon lhs, Icon rhs)
		{
			if (ReferenceEquals(lhs, rhs))
			{
				return true;
			}

			if (null == lhs || null == rhs)
			{
				return false;
			}

			var leftBitmap = lhs.ToBitmap();
			var rightBitmap = rhs.ToBitmap();
			return IsEqualBitmap(leftBitmap, rightBitmap);
		}

		private static bool IsEqualBitmap(Bitmap lhs, Bitmap rhs)
		{
			if (ReferenceEquals(lhs, rhs))
			{
				return true;
			}

			if (null == lhs || null == rhs)
			{
				return false;
			}

			// The pixel formats must match as well, so images with the same colours stored in
			// different formats count as unequal.
			if (lhs.PixelFormat != rhs.PixelFormat)
			{
				return false;
			}

			if (lhs.Width != rhs.Width)
			{
				return false;
			}

			if (lhs.Height != rhs.Height)
			{
				return false;
			}

			for (var widthIndex = 0; widthIndex < lhs.Width; widthIndex++)
			{
				for (var heightIndex = 0; heightIndex < lhs.Height; heightIndex++)
				{
					// Color's == also compares how a colour was named, not only its ARGB value.
					if (lhs.GetPixel(widthIndex, heightIndex) != rhs.GetPixel(widthIndex, heightIndex))
					{
						return false;
					}
				}
			}

			return true;
		}

	}
}
