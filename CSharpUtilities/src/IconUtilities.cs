/*
 * Builds and splits icon file data in memory, using a 6-byte header, 16-byte directory entries and
 * image blocks. FromBitmap writes a one-entry header, an entry sized from the bitmap and the image
 * block from IconDeviceIndependentBitmap into a MemoryStream, then loads an Icon from it.
 * LoadMultipleIcons reads the header and every entry, then copies each entry's image block behind
 * a fresh one-entry header, so each image becomes an Icon of its own. Both paths place the image
 * block directly after the single entry, at offset 22.
 */
using System.Drawing;
using System.IO;

namespace CSharpUtilities
{
	public class IconUtilities
	{
		private class IconFileHeader
		{
			public readonly short Reserved;
			public readonly short Type;
			public readonly short Count;

			public static int StructureSize
			{
				get { return 6; }
			}

			public IconFileHeader(Stream stream)
			{
				var binaryReader = new BinaryReader(stream);
				Reserved = binaryReader.ReadInt16();
				Type = binaryReader.ReadInt16();
				Count = binaryReader.ReadInt16();
			}

			public IconFileHeader(short count)
			{
				Reserved = 0;
				Type = 1;
				Count = count;
			}

			public void Write(Stream stream)
			{
				var binaryWriter = new BinaryWriter(stream);
				binaryWriter.Write(Reserved);
				binaryWriter.Write(Type);
				binaryWriter.Write(Count);
				binaryWriter.Flush();
			}
		}

		private class IconFileEntry
		{
			public readonly byte Width;
			public readonly byte Height;
			public readonly byte ColorCount;
			public readonly byte Reserved;
			public readonly short Planes;
			public readonly short BitCount;
			public readonly int BytesInRes;
			public readonly int ImageOffset;

			public static int StructureSize
			{
				get { return 16; }
			}

			public IconFileEntry(Bitmap bitmap, int entryIndex)
			{
				// The byte casts keep the low 8 bits; a bitmap wider or taller than 255 is
				// rejected afterwards, when FromBitmap constructs IconDeviceIndependentBitmap.
				Width = (byte)bitmap.Width;
				Height = (byte)bitmap.Height;
				ColorCount = 0;
				Reserved = 0;
				Planes = 1;
				BitCount = IconDeviceIndependentBitmap.DEFAULT_COLOR_BIT_COUNT;
				// Width and Height here are the byte-cast fields, so for sizes up to 255 this
				// matches the block that IconDeviceIndependentBitmap writes.
				BytesInRes = IconDeviceIndependentBitmap.CalculateTotalImageByteCount(Width, Height, BitCount);
				// For entry 0 this is 6 + 16*1 = 22, just after the header and one entry, and the
				// formula adds no image sizes.
				ImageOffset = IconFileHeader.StructureSize + StructureSize * (entryIndex + 1);
			}

			public IconFileEntry(Stream stream)
			{
				var binaryReader = new BinaryReader(stream);
				Width = binaryReader.ReadByte();
				Height = binaryReader.ReadByte();
				ColorCount = binaryReader.ReadByte();
				Reserved = binaryReader.ReadByte();
				Planes = binaryReader.ReadInt16();
				BitCount = binaryReader.ReadInt16();
				BytesInRes = binaryReader.ReadInt32();
				ImageOffset = binaryReader.ReadInt32();
			}

			public void Write(Stream stream)
			{
				var binaryWriter = new BinaryWriter(stream);
				binaryWriter.Write(Width);
				binaryWriter.Write(Height);
				binaryWriter.Write(ColorCount);
				binaryWriter.Write(Reserved);
				binaryWriter.Write(Planes);
				binaryWriter.Write(BitCount);
				binaryWriter.Write(BytesInRes);
				binaryWriter.Write(ImageOffset);
				binaryWriter.Flush();
			}
		}

		private static readonly short SINGLE_ICON_COUNT = 1;
		/// <summary>
		/// 6 + 16 = 22, the image start in an icon with one entry.
		/// </summary>
		private static readonly int SINGLE_ICON_OFFSET = IconFileHeader.StructureSize + IconFileEntry.StructureSize;

		public static Icon FromBitmap(Bitmap bitmap)
		{
			using (var stream = new MemoryStream())
			{
				var header = new IconFileHeader(SINGLE_ICON_COUNT);
				header.Write(stream);
				const int ENTRY_INDEX = 0;
				var entry = new IconFileEntry(bitmap, ENTRY_INDEX);
				entry.Write(stream);
				var dib = new IconDeviceIndependentBitmap(bitmap);
				dib.Write(stream);
				
				// Rewinds the stream so Icon reads from the header onward.
				stream.Position = 0;
				return new Icon(stream);
			}
		}

		internal static Icon[] LoadMultipleIcons(Stream stream)
		{
			// Read Header information
			var header = new IconFileHeader(stream);

			var iconEntries = new IconFileEntry[header.Count];
			// Entries are read one after another directly after the header, so the stream must
			// start at the header.
			for (var i = 0; i < header.Count; i++)
			{
				iconEntries[i] = new IconFileEntry(stream);
			}

			var icons = new Icon[header.Count];

			var index = 0;
			foreach (var entry in iconEntries)
			{
				// BuildIcon seeks to each entry's own offset, so the image blocks can lie anywhere
				// in the stream.
				icons[index] = BuildIcon(header, entry, stream);
                index++;
			}

			return icons;
		}

		private static Icon BuildIcon(IconFileHeader header, IconFileEntry entry, Stream inputIconStream)
		{
			using (var binaryWriter = new BinaryWriter(new MemoryStream()))
			{
				binaryWriter.Write(header.Reserved);
				binaryWriter.Write(header.Type);
				// The copy declares one image and points its entry at offset 22, so the image
				// bytes written next sit right after the directory whatever their offset in the
				// source.
				binaryWriter.Write(SINGLE_ICON_COUNT);
				binaryWriter.Write(entry.Width);
				binaryWriter.Write(entry.Height);
				binaryWriter.Write(entry.ColorCount);
				binaryWriter.Write(entry.Reserved);
				binaryWriter.Write(entry.Planes);
				binaryWriter.Write(entry.BitCount);
				binaryWriter.Write(entry.BytesInRes);
				binaryWriter.Write(SINGLE_ICON_OFFSET);
				// The sum is taken in long so that a large offset plus size cannot wrap around int
				// and pass, and a negative or overlong entry throws before any buffer is
				// allocated.
				if (entry.BytesInRes < 0 || entry.ImageOffset < 0
					|| (long)entry.ImageOffset + entry.BytesInRes > inputIconStream.Length)
				{
					throw new InvalidDataException("Icon image entry lies outside the icon data.");
				}
				var imageData = new byte[entry.BytesInRes];

				inputIconStream.Position = entry.ImageOffset;
				inputIconStream.Read(imageData, 0, entry.BytesInRes);
				binaryWriter.Write(imageData);
				binaryWriter.Flush();
				// Rewinds the stream so the Icon constructor reads the new data from its header.
				binaryWriter.BaseStream.Position = 0;

				return new Icon(binaryWriter.BaseStream, entry.Width, entry.Height);
			}
		}
	}

}
