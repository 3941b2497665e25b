/*
 * Holds several renditions of one icon and answers size queries against them. The icons can be
 * loaded from an icon file, a PNG, a stream, an array, a bitmap or a single icon. The path, stream
 * and array constructors sort the icons by ascending area, so index 0 is the smallest and the last
 * index the largest; the lookup methods rely on that order. Image results come from a parallel
 * cache of bitmaps, which is rebuilt from the icons when it is empty, missing an entry or of a
 * different length. DPI-aware lookups scale the requested size first and make a resized icon when
 * no stored one matches exactly.
 */
using System;
using System.Drawing;
using Image = System.Drawing.Image;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Interop;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Autodesk.Max.MaxPlus;

namespace CSharpUtilities
{
    /// <summary>
    /// An object with multiple icons
    /// </summary>
    [Serializable()]
    public class MultiIcon : MarshalByRefObject
    {
        /// <summary>
        /// Set only by LoadPNGFile. Its icons are owned copies of the raw handles in
        /// mHIconWrappers, which Icon.FromHandle does not take over, so the finalizer destroys
        /// those handles.
        /// </summary>
        private bool DestroyIconInfinalizer = false;
        /// <summary>
        /// Holds the native icon handles produced by a PNG load and is null after every other
        /// constructor; the finalizer reads it only when the PNG flag is set.
        /// </summary>
        private HICONWrapperList mHIconWrappers;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        extern static bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Both fields start as shared empty arrays, so an instance that fails to load reports no
        /// icons instead of null.
        /// </summary>
        private Icon[] mIcons = EMPTY_ICON_LIST;
        private Image[] mIconImageCache = EMPTY_ICON_IMAGE_LIST;

        /// <summary>
        /// Does work only for PNG-loaded instances, releasing each handle in the wrapper list; the
        /// clones held in mIcons are not touched here.
        /// </summary>
        ~MultiIcon()        {
            if (DestroyIconInfinalizer)
            {
                for (int i = 0; i < mHIconWrappers.GetCount(); i++)
                    DestroyIcon(mHIconWrappers.GetItem(i).GetHICON());
            }
        }

        /// <summary>
        /// Loads the specified ico file.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        public MultiIcon(string filepath)
        {
            // The loader is chosen by the file extension alone, compared case-insensitively, not
            // by the file's contents.
            if (IsPNGFile(filepath))
            {
                LoadPNGFile(filepath);
            }
            else
            {
                LoadIconFile(filepath);
            }

            // Sorting after either loader puts the icons in ascending area order, which every
            // index-based lookup below assumes.
            Sort();
        }

        /// <summary>
        ///     Loads the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public MultiIcon(Stream stream)
        {
            mIcons = IconUtilities.LoadMultipleIcons(stream);

            Sort();
        }

        /// <summary>
        ///     Loads specified from the icons.
        /// </summary>
        /// <param name="icons">The icons.</param>
        public MultiIcon(Icon[] icons)
        {
            mIcons = icons;

            Sort();
        }

        /// <summary>
        ///     Loads from the specified bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        public MultiIcon(Bitmap bitmap)
        {
            // Any exception while converting the bitmap, or a null result, leaves the instance
            // empty rather than throwing.
            try
            {
                Icon unscaledIcon =
                    IconUtilities.FromBitmap(bitmap);

                if (unscaledIcon != null)
                {
                    mIcons = new[] { unscaledIcon };
                }
                else
                {
                    mIcons = EMPTY_ICON_LIST;
                }
            }
            catch (Exception)
            {
                mIcons = EMPTY_ICON_LIST;
            }
        }

        /// <summary>
        ///     Loads specified from the icon.
        /// </summary>
        /// <param name="icon">The icon.</param>
        public MultiIcon(Icon icon)
        {
            // Like the bitmap constructor, this one holds at most one icon and skips Sort.
            if (icon != null)
            {
                mIcons = new[] { icon };
            }
            else
            {
                this.mIcons = EMPTY_ICON_LIST;
            }
        }

        /// <summary>
        ///     Sorts this instance.
        /// </summary>
        public void Sort()
        {
            // Orders by width times height only, so a 32x16 icon and a 16x32 icon tie and their
            // relative order is not defined. The image cache is not reordered here.
            Array.Sort(mIcons, mIconSizeAreaComparer);
        }

        public Icon[] Icons { get { return mIcons; } }

        private class SizeAreaComparer : IComparer<System.Drawing.Size>
        {
            public int Compare(System.Drawing.Size lhs, System.Drawing.Size rhs)
            {
                int lhsArea = lhs.Width * lhs.Height;
                int rhsArea = rhs.Width * rhs.Height;
                return lhsArea.CompareTo(rhsArea);
            }
        }

        /// <summary>
        /// Compares icons by pixel area; for example 24x24 (576) sorts before 32x32 (1024).
        /// </summary>
        private class IconSizeAreaComparer : IComparer<Icon>
        {
            public int Compare(Icon lhs, Icon rhs)
            {
                int lhsArea = lhs.Size.Width * lhs.Size.Height;
                int rhsArea = rhs.Size.Width * rhs.Size.Height;
                return lhsArea.CompareTo(rhsArea);
            }
        }

        private static SizeAreaComparer mSizeAreaComparer = new SizeAreaComparer();
        private static IconSizeAreaComparer mIconSizeAreaComparer = new IconSizeAreaComparer();

        public Icon GetLargestIcon()
        {
            if (mIcons.Length != 0)
            {
                return mIcons[mIcons.Length - 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// On an empty set this gives -1, which GetIconImage turns into null.
        /// </summary>
        private int GetLargestIconIndex()
        {
            return mIcons.Length - 1;
        }

        public Image GetLargestImage()
        {
            return GetIconImage(GetLargestIconIndex());
        }

        public Icon GetSmallestIcon()
        {
            if (mIcons.Length != 0)
            {
                return mIcons[0];
            }
            else
            {
                return null;
            }
        }

        private int GetSmallestIconIndex()
        {
            if (mIcons.Length != 0)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        public Image GetSmallestImage()
        {
            return GetIconImage(GetSmallestIconIndex());
        }

        public Icon GetLargestIconNotLargerThan(System.Drawing.Size maximumSize)
        {
            int largestIconNotLargerThanIndex = GetLargestIconIndexNotLargerThan(maximumSize);

            if (largestIconNotLargerThanIndex < 0)
            {
                return null;
            }
            else
            {
                return mIcons[largestIconNotLargerThanIndex];
            }
        }

        /// <summary>
        /// Scales the limit for DPI, then walks down from the largest icon and returns the first
        /// whose area is at most the scaled limit's area, or -1 if none is. Only area counts: with
        /// a scaled limit of 32x32 (1024), a 64x16 icon (1024) qualifies even though it is wider.
        /// </summary>
        public int GetLargestIconIndexNotLargerThan(System.Drawing.Size maximumSize)
        {
            System.Drawing.Size dpiAwareMaximumSize = DPIUtilities.DPIScaleSize(maximumSize);

            for (int i = mIcons.Length - 1; i >= 0; i--)
            {
                int comparsionResult = mSizeAreaComparer.Compare(mIcons[i].Size, dpiAwareMaximumSize);

                if (comparsionResult <= 0)
                {
                    return i;
                }
            }

            return -1;
        }

        public Image GetLargestImageNotLargerThan(System.Drawing.Size maximumSize)
        {
            return GetIconImage(GetLargestIconIndexNotLargerThan(maximumSize));
        }

        public Icon GetSmallestIconNotSmallerThan(System.Drawing.Size minimumSize)
        {
            int smallestIconNotSmallerThanIndex = GetSmallestIconIndexNotSmallerThan(minimumSize);

            if (smallestIconNotSmallerThanIndex < 0)
            {
                return null;
            }
            else
            {
                return mIcons[smallestIconNotSmallerThanIndex];
            }
        }

        /// <summary>
        /// Walks up from the smallest icon and returns the first whose area is at least that of
        /// minimumSize, or -1. Unlike the largest-not-larger search, it uses the size as given,
        /// without DPI scaling.
        /// </summary>
        private int GetSmallestIconIndexNotSmallerThan(System.Drawing.Size minimumSize)
        {
            for (int i = 0; i < mIcons.Length; i++)
            {
                int comparsionResult = mSizeAreaComparer.Compare(mIcons[i].Size, minimumSize);

                if (comparsionResult >= 0)
                {
                    return i;
                }
            }

            return -1;
        }

        public Image GetSmallestImageNotSmallerThan(System.Drawing.Size minimumSize)
        {
            return GetIconImage(GetSmallestIconIndexNotSmallerThan(minimumSize));
        }

        // Get icon at requested dimensions. If no such icon, try to generate one from existing icons else return null
        public Icon GetDPIAwareIcon()
        {
            return GetDPIAwareIcon(16, 16);
        }

        private int GetDPIAwareIconIndex()
        {
            return GetDPIAwareIconIndex(16, 16);
        }

        /// <summary>
        /// A width or height of -1 means the smallest icon's own dimension; both dimensions are
        /// then DPI-scaled. If even the largest icon fits within the scaled size, that icon is
        /// returned unchanged. Otherwise the method picks the smallest icon with at least that area
        /// and returns it if it matches exactly, or a resized copy if not. Example: with 16, 32 and
        /// 48 pixel icons and a scaled size of 24x24, the 48x48 icon does not fit and 32x32 is the
        /// first with area at least 576, so it is scaled down to 24x24.
        /// </summary>
        public Icon GetDPIAwareIcon(int refWidth, int refHeight)
        {
            if (mIcons.Length == 0)
            {
                return null;
            }

            refWidth = DPIUtilities.DPIScaleDimension(refWidth == -1 ? GetSmallestIcon().Size.Width : refWidth);
            refHeight = DPIUtilities.DPIScaleDimension(refHeight == -1 ? GetSmallestIcon().Size.Height : refHeight);

            System.Drawing.Size iconSize = new System.Drawing.Size(refWidth, refHeight);
            if (IsSizeLessOrEqual(GetLargestIcon().Size, iconSize))
            {
                return GetLargestIcon();
            }

            Icon smallestIconNotSmallerThan = GetSmallestIconNotSmallerThan(iconSize);
            if (smallestIconNotSmallerThan == null)
            {
                return null;
            }

            if (smallestIconNotSmallerThan.Size.Width == refWidth && smallestIconNotSmallerThan.Size.Height == refHeight)
            {
                return smallestIconNotSmallerThan;
            }

            // There was no prebuilt icon. scale an existing one
            return ScaleIcon(smallestIconNotSmallerThan, iconSize);
        }

        /// <summary>
        /// Mirrors GetDPIAwareIcon but returns an index. It gives -1 whenever the result would need
        /// a newly scaled icon, because such an icon has no slot in the cache.
        /// </summary>
        private int GetDPIAwareIconIndex(int refWidth, int refHeight)
        {
            if (mIcons.Length == 0)
            {
                return -1;
            }

            // Rebuilds the image cache when its length no longer matches the icon array, so the
            // returned index can be used with the cache.
            if (mIcons.Length != mIconImageCache.Length)
            {
                GenerateImageCache();
            }

            refWidth = DPIUtilities.DPIScaleDimension(refWidth == -1 ? GetSmallestIcon().Size.Width : refWidth);
            refHeight = DPIUtilities.DPIScaleDimension(refHeight == -1 ? GetSmallestIcon().Size.Height : refHeight);
            System.Drawing.Size iconSize = new System.Drawing.Size(refWidth, refHeight);

            if (IsSizeLessOrEqual(GetLargestIcon().Size, iconSize))
            {
                return GetLargestIconIndex();
            }

            int smallestIconNotSmallerThanIndex = GetSmallestIconIndexNotSmallerThan(iconSize);

            if (smallestIconNotSmallerThanIndex == -1)
            {
                return -1;
            }

            Icon smallestIconNotSmallerThan = mIcons[smallestIconNotSmallerThanIndex];

            if (smallestIconNotSmallerThan.Size.Width == refWidth && smallestIconNotSmallerThan.Size.Height == refHeight)
            {
                return smallestIconNotSmallerThanIndex;
            }

            return -1;
        }

        public Image GetDPIAwareImage()
        {
            // A negative index means no stored icon fits exactly, so the scaled icon is converted
            // to a new bitmap on each call instead of coming from the cache.
            int index = GetDPIAwareIconIndex();
            if (index < 0)
            {
                return ConvertIconToImage(GetDPIAwareIcon());
            }
            else
            {
                return GetIconImage(index);
            }
        }

        public static Image ConvertIconToImage(Icon icon)
        {
            if (icon != null)
            {
                return icon.ToBitmap();
            }
            return null;
        }

        /// <summary>
        /// Builds a new Icon from the original at the requested size through the Icon(Icon, Size)
        /// constructor; a null original gives null.
        /// </summary>
        public static Icon ScaleIcon(Icon originalIcon, System.Drawing.Size finalSize)
        {
            if (originalIcon != null)
            {
                return new Icon(originalIcon, finalSize);
            }
            return null;

        }

        /// <summary>
        /// A missing or unreadable file leaves mIcons as it was, which for the path constructor is
        /// the empty list.
        /// </summary>
        private void LoadIconFile(string filepath)
        {
            if (!File.Exists(filepath))
                return;

            try
            {
                // since the Icon constructor source points to holds a lock on that file use a copy instead
                byte[] fileBytes;
                using (var fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                {
                    fileBytes = new byte[fileStream.Length];
                    // The whole file is read in one call, with its length cast to int.
                    fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                }

                using (var memStream = new MemoryStream(fileBytes))
                {
                    mIcons = IconUtilities.LoadMultipleIcons(memStream);
                    // The cache is reset so that images are regenerated from the newly loaded
                    // icons.
                    mIconImageCache = EMPTY_ICON_IMAGE_LIST;
                }
            }
            catch (Exception)
            {
                // file not a supported type, keep it empty
            }
        }

        private void LoadPNGFile(string fileName)
        {
            // This repeats the constructor's check, so a direct call with another extension throws
            // instead of loading.
            if (!IsPNGFile(fileName))
            {
                string ext = Path.GetExtension(fileName).ToLower();
                throw new ArgumentException("extension is: " + ext + " expected: " + ".png");
            }

            HICONWrapperList hiconWrappers = new HICONWrapperList();
            QtHelpers.CreateHIconsFromMultiResIcon(hiconWrappers, fileName);

            // One Icon is created per handle, in list order. The constructor's Sort reorders them
            // afterwards. Each is a copy that owns its handle, so an icon handed out stays valid
            // after this instance is finalized.
            mIcons = new Icon[hiconWrappers.GetCount()];
            mIconImageCache = EMPTY_ICON_IMAGE_LIST;
            mHIconWrappers = hiconWrappers;

            for (int i = 0; i < hiconWrappers.GetCount(); ++i)
            {
                IntPtr hicon = hiconWrappers.GetItem(i).GetHICON();
                mIcons[i] = (Icon)Icon.FromHandle(hicon).Clone();
            }

            // Set only after all clones are made; the finalizer reads it to decide whether
            // mHIconWrappers holds handles to destroy.
            DestroyIconInfinalizer = true;
        }

        /// <summary>
        /// GetExtension keeps the leading dot, so only names ending in .png match, in any letter
        /// case.
        /// </summary>
        private bool IsPNGFile(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLower();
            return ext.Equals(".png");
        }

        private static readonly Icon[] EMPTY_ICON_LIST = new Icon[0];
        private static readonly Image[] EMPTY_ICON_IMAGE_LIST = new Image[0];

        /// <summary>
        /// Both dimensions must fit, unlike in the area comparers: 16x48 is not less or equal to
        /// 32x32 although its area is smaller.
        /// </summary>
        private static bool IsSizeLessOrEqual(System.Drawing.Size lhs, System.Drawing.Size rhs)
        {
            return lhs.Width <= rhs.Width && lhs.Height <= rhs.Height;
        }

        private static bool IsSizeGreaterOrEqual(System.Drawing.Size lhs, System.Drawing.Size rhs)
        {
            return lhs.Width >= rhs.Width && lhs.Height >= rhs.Height;
        }

        /// <summary>
        /// Converts every icon to a bitmap in the icons' current order, so cache slot i matches
        /// mIcons[i] right after a rebuild.
        /// </summary>
        private void GenerateImageCache()
        {
            mIconImageCache = new Image[mIcons.Length];
            for (var i = 0; i < mIcons.Length; i++)
                mIconImageCache[i] = ConvertIconToImage(mIcons[i]);
        }

        /// <summary>
        /// A negative index from a failed lookup yields null. Otherwise the cache is filled lazily,
        /// the first time an empty or incomplete cache is read.
        /// </summary>
        private Image GetIconImage(int idx)
        {
            if (idx < 0)
            {
                return null;
            }

            if (mIconImageCache.Length == 0 || mIconImageCache[idx] == null)
            {
                GenerateImageCache();
            }

            return mIconImageCache[idx];
        }
    }
}
