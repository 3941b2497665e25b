/*
 * Holds one icon image as a 40-byte header plus two pixel masks and converts it to and from the
 * byte form used inside an icon file. One constructor builds it from a size and bit depth with
 * blank masks, another from a Bitmap whose 32-bit ARGB pixels become the colour mask, and a third
 * reads a header and masks from a stream. Each constructor checks size and depth with
 * IsValidIconBitmap before sizing the masks, and the first two then zero the AND mask. Write emits
 * the header, then the colour rows in reverse order, then the AND mask, matching the order the
 * stream constructor reads them in.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace CSharpUtilities
{
	internal class IconDeviceIndependentBitmap
	{
		public static readonly short DEFAULT_COLOR_BIT_COUNT = 32;
		private static readonly PixelFormat DEFAULT_PIXEL_FORMAT = PixelFormat.Format32bppArgb;

		/// <summary>
		/// The first two constructors also set this, and the stream constructor overwrites it with
		/// the value read.
		/// </summary>
		private int mHeaderSize = GetHeaderSize();
		private int mWidth;
		private int mHeight;
		/// <summary>
		/// Stays 1 unless a stream supplies another value.
		/// </summary>
		private short mPlanes = 1;
		private short mColorBitCount = DEFAULT_COLOR_BIT_COUNT;
		/// <summary>
		/// Zero means uncompressed pixel data in BITMAPINFOHEADER.
		/// </summary>
		private int mCompression = 0x00;
		private int mTotalImageByteCount;
		private int mXPixelsPerMeter;
		private int mYPixelsPerMeter;
		private int mUsedColorCount;
		private int mImportantColorCount;
		private byte[] mXorMask;
		private byte[] mAndMask;

		public IconDeviceIndependentBitmap(int width, int height, short colorBitCount)
		{
			mHeaderSize = GetHeaderSize();
			mWidth = width;
			mHeight = height;
			mColorBitCount = colorBitCount;
			if (!IsValidIconBitmap())
			{
				throw new ArgumentException();
			}
			mTotalImageByteCount = CalculateTotalImageByteCount();
			mXorMask = new byte[GetXorMaskBytes()];
			Array.Clear(mXorMask, 0, mXorMask.Length);

			CreateAndMask();
		}

		public IconDeviceIndependentBitmap(Bitmap bitmap)
		{
			mHeaderSize = GetHeaderSize();
			mWidth = bitmap.Width;
			mHeight = bitmap.Height;
			mColorBitCount = DEFAULT_COLOR_BIT_COUNT;
			if (!IsValidIconBitmap())
			{
				throw new ArgumentException();
			}
			mTotalImageByteCount = CalculateTotalImageByteCount();
			mXorMask = GetRgbArray(bitmap);
			if (mXorMask == null)
			{
				throw new ArgumentException();
			}

			CreateAndMask();
		}

		public IconDeviceIndependentBitmap(Stream stream)
		{
			var binaryReader = new BinaryReader(stream);
			mHeaderSize = binaryReader.ReadInt32();
			mWidth = binaryReader.ReadInt32();
			// The header height counts colour rows and AND mask rows together, so it is halved
			// here and Write doubles it back.
			mHeight = binaryReader.ReadInt32() / 2;
			mPlanes = binaryReader.ReadInt16();
			mColorBitCount = binaryReader.ReadInt16();
			mCompression = binaryReader.ReadInt32();
			mTotalImageByteCount = binaryReader.ReadInt32();
			mXPixelsPerMeter = binaryReader.ReadInt32();
			mYPixelsPerMeter = binaryReader.ReadInt32();
			mUsedColorCount = binaryReader.ReadInt32();
			mImportantColorCount = binaryReader.ReadInt32();

			if (!IsValidIconBitmap())
			{
				throw new ArgumentException();
			}
			// The size read from the header is replaced by the computed one, and Write puts 0 in
			// that slot anyway.
			mTotalImageByteCount = CalculateTotalImageByteCount();

			mXorMask = new byte[GetXorMaskBytes()];
			int xorBytesPerLine = CalculateBytesPerLine(mWidth, mColorBitCount);
			for (int i = 0; i < mHeight; ++i)
			{
				// Stream row i is stored at array row height-1-i, so the rows are kept in reverse
				// of their stream order.
				binaryReader.Read(mXorMask, (mHeight - i - 1) * xorBytesPerLine, xorBytesPerLine);
			}

			mAndMask = new byte[GetAndMaskBytes()];
			binaryReader.Read(mAndMask, 0, mAndMask.Length);
		}


		public void Write(Stream stream)
		{
			var binaryWriter = new BinaryWriter(stream);
			binaryWriter.Write(mHeaderSize);
			binaryWriter.Write(mWidth);
			// Height 16 gives 32 in the header: 16 rows of colour plus 16 of AND mask.
			binaryWriter.Write(mHeight * 2);
			binaryWriter.Write(mPlanes);
			binaryWriter.Write(mColorBitCount);
			binaryWriter.Write(mCompression);

			{
				// Write Dummy sizeimage as 0.
				int zero = 0;
				binaryWriter.Write(zero);
			}
			binaryWriter.Write(mXPixelsPerMeter);
			binaryWriter.Write(mYPixelsPerMeter);
			binaryWriter.Write(mUsedColorCount);
			binaryWriter.Write(mImportantColorCount);

			int xorBytesPerLine = CalculateBytesPerLine(mWidth, mColorBitCount);
			for (int i = 0; i < mHeight; ++i)
			{
				binaryWriter.Write(mXorMask, (mHeight - i - 1) * xorBytesPerLine, xorBytesPerLine);
			}
			binaryWriter.Write(mAndMask, 0, mAndMask.Length);

			binaryWriter.Flush();
		}

		/// <summary>
		/// Adds the header, palette and both masks; for example, 16x16 at 32 bits gives 40 + 0 +
		/// 16*64 + 16*4 = 1128 bytes.
		/// </summary>
		public static int CalculateTotalImageByteCount(int width, int height, int colorBitCount)
		{
			int usedColorCount = CalculateUsedColorCount(colorBitCount);
			int paletteByteCount = CalculatePaletteByteCount(usedColorCount);
			int headerSize = GetHeaderSize();

			int XormaskByteCount = height * CalculateBytesPerLine(width, colorBitCount);
			int AndmaskByteCount = height * BitCountToAlignedByteCount(width);
			return headerSize + paletteByteCount + XormaskByteCount + AndmaskByteCount;
		}

		// Returns the size of "BITMAPINFOHEADER"
		public static int GetHeaderSize()
		{
			return 40;
		}

		/// <summary>
		/// Uses the header's used-colour count when it is positive, otherwise the count implied by
		/// the bit depth; for example, 4 bits gives 16*4 = 64 bytes and 32 bits gives 0.
		/// </summary>
		public int GetPaletteSize()
		{
			// The standard states that biClrUse should be the number of colors that will be prepared.
			// Test that first
			if (0 < mUsedColorCount)
			{
				return CalculatePaletteByteCount(mUsedColorCount);
			}

			// Else calculate it from the total color bit count.
			else
			{
				return CalculatePaletteByteCount(CalculateUsedColorCount(mColorBitCount));
			}
		}

		public int GetXorMaskBytes()
		{
			return mHeight * CalculateBytesPerLine(mWidth, mColorBitCount);
		}

		public int GetAndMaskBytes()
		{
			return mHeight * BitCountToAlignedByteCount(mWidth);
		}

		public int SizeImage
		{
			get { return mTotalImageByteCount; }
		}

		/// <summary>
		/// The cast keeps the low byte, and IsValidIconBitmap limits the width to 1..255, so no
		/// value is lost.
		/// </summary>
		public byte Width
		{
			get { return (byte)mWidth; }
		}

		public byte Height
		{
			get { return (byte)mHeight; }
		}

		public short BitCount
		{
			get { return mColorBitCount; }
		}

		public byte[] XorMask
		{
			get { return mXorMask; }
		}

		public byte[] AndMask
		{
			get { return mAndMask; }
		}

		/// <summary>
		/// Rounds a bit count up to whole 32-bit words and returns the byte count; for example, 24
		/// bits gives 4 and 33 bits gives 8.
		/// </summary>
		private static int BitCountToAlignedByteCount(int widthBits)
		{
			return (((widthBits + (32 - 1)) / 32) * 4);
		}

		private static int CalculateBytesPerLine(int width, int colorBitCount)
		{
			return BitCountToAlignedByteCount((width * colorBitCount));
		}

		private static byte[] GetRgbArray(Bitmap bitmap)
		{
			if (null == bitmap)
			{
				return null;
			}

			var rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			// Locking in 32bpp ARGB has GDI+ convert the pixels, so the copied bytes match
			// DEFAULT_COLOR_BIT_COUNT whatever the bitmap's own format is.
			var bitmapData = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, DEFAULT_PIXEL_FORMAT);
			if (null == bitmapData)
			{
				return null;
			}

			var ptr = bitmapData.Scan0;
			// At 32 bits each row is width*4 bytes, which is already word-aligned, so the buffer
			// holds exactly width*4*height bytes.
			var buffSize = CalculateBytesPerLine(bitmap.Width, DEFAULT_COLOR_BIT_COUNT) * bitmap.Height;
			var byteBuffer = new byte[buffSize];
			Marshal.Copy(ptr, byteBuffer, 0, buffSize);

			bitmap.UnlockBits(bitmapData);

			return byteBuffer;
		}

		private void CreateAndMask()
		{
			mAndMask = new byte[GetAndMaskBytes()];
			Array.Clear(mAndMask, 0, mAndMask.Length);
		}

		private static int CalculateUsedColorCount(int colorBitCount)
		{
			switch (colorBitCount)
			{
				case 1:
					return 2;

				case 4:
					return 16;

				case 8:
					return 256;

				default:
					{
						return 0;
					}
			}
		}

		private static int GetRgbQuadByteCount()
		{
			return 4;
		}

		private static int CalculatePaletteByteCount(int usedColorCount)
		{
			return usedColorCount * GetRgbQuadByteCount();
		}

		private bool IsValidIconBitmap()
		{
			// Width and height must be 1 to 255 and the depth above 8 bits, so 1-, 4- and 8-bit
			// palette images are rejected.
			return (0 < mWidth && mWidth <= 0xFF)
				&& (0 < mHeight && mHeight <= 0xFF)
				&& (8 < mColorBitCount && mColorBitCount <= short.MaxValue);
		}

		private int CalculateTotalImageByteCount()
		{
			return CalculateTotalImageByteCount(mWidth, mHeight, mColorBitCount);
		}
	}
}
