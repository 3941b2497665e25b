using System;
using System.Drawing;
using System.Linq;
using CSharpUtilities;

namespace CSharpUtilitiesExample
{
    // Usage: CSharpUtilitiesExample.exe ICON_FILE [WORD...]
    // Loads the icon file into a MultiIcon and prints its sizes and picks, the DPI scaled size
    // at the host's UI scale, and the set of the distinct words given after the file.
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: CSharpUtilitiesExample.exe ICON_FILE [WORD...]");
                return 1;
            }

            var multiIcon = new MultiIcon(args[0]);
            // An icon loaded from a .png would destroy its handles in its finalizer through user32,
            // which only Windows has.
            GC.SuppressFinalize(multiIcon);
            Console.WriteLine("{0}: {1} icon(s)", args[0], multiIcon.Icons.Length);
            if (multiIcon.Icons.Length != 0)
            {
                Console.WriteLine("Sizes, smallest first: {0}",
                                  string.Join(", ", multiIcon.Icons.Select(icon => SizeText(icon.Size))));
                Console.WriteLine("Largest: {0}", SizeText(multiIcon.GetLargestIcon().Size));
                Console.WriteLine("Smallest: {0}", SizeText(multiIcon.GetSmallestIcon().Size));
                Icon fitting = multiIcon.GetLargestIconNotLargerThan(new Size(32, 32));
                Console.WriteLine("Largest not larger than 32x32: {0}", fitting == null ? "none" : SizeText(fitting.Size));
                Icon covering = multiIcon.GetSmallestIconNotSmallerThan(new Size(20, 20));
                Console.WriteLine("Smallest not smaller than 20x20: {0}", covering == null ? "none" : SizeText(covering.Size));
                Console.WriteLine("Largest scaled to the UI scale {0}: {1}", DPIUtilities.GetUIScaleFactor(),
                                  SizeText(DPIUtilities.DPIScaleSize(multiIcon.GetLargestIcon().Size)));
            }

            var words = new Set<string>(args.Skip(1).ToList());
            Console.WriteLine("Distinct words ({0}): {1}", words.Count, string.Join(" ", words));
            return 0;
        }

        private static string SizeText(Size size)
        {
            return size.Width + "x" + size.Height;
        }
    }
}
