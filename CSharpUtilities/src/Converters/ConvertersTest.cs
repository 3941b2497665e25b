/*
 * NUnit tests that call each converter's Convert directly, passing null for target type, parameter
 * and culture, so each result depends only on the value. Each test builds a fresh converter and
 * checks a table of inputs against expected outputs. The three multi-value tests follow one
 * pattern: a null array or any null entry gives DependencyProperty.UnsetValue, and other inputs
 * give the expected boolean combination.
 */
using NUnit.Framework;
using System.Windows;
using System.Windows.Controls;

namespace CSharpUtilities.Converters
{
    [TestFixture]
    public class ConvertersTest
    {
        [Test]
        public void TestBooleanToOrientation()
        {
            BooleanToOrientationConverter converter = new BooleanToOrientationConverter();

            object result = converter.Convert(true, null, null, null);
            Assert.AreEqual(Orientation.Horizontal, result);
            result = converter.Convert(false, null, null, null);
            Assert.AreEqual(Orientation.Vertical, result);

            // All other cases
            result = converter.Convert(null, null, null, null);
            // A null value is expected to give Horizontal, the same as true, so among the tested
            // inputs only false selects Vertical.
            Assert.AreEqual(Orientation.Horizontal, result);
        }

        [Test]
        public void TestStringNotNullOrEmpty()
        {
            StringNotNullOrEmpty converter = new StringNotNullOrEmpty();
            // Null and the empty string must both count as empty; the result is cast straight to
            // bool, so a non-boolean return would fail the test with an exception.
            Assert.IsFalse((bool)converter.Convert(null, null, null, null));
            Assert.IsFalse((bool)converter.Convert("", null, null, null));
            Assert.IsFalse((bool)converter.Convert(string.Empty, null, null, null));

            Assert.IsTrue((bool)converter.Convert("test", null, null, null));
            // A plain object is expected to give true, so a value that is not a string is not
            // treated as empty.
            Assert.IsTrue((bool)converter.Convert(new object(), null, null, null));
        }

        [Test]
        public void TestStringNullOrEmpty()
        {
            StringNullOrEmpty converter = new StringNullOrEmpty();
            Assert.IsTrue((bool)converter.Convert(null, null, null, null));
            Assert.IsTrue((bool)converter.Convert("", null, null, null));
            Assert.IsTrue((bool)converter.Convert(string.Empty, null, null, null));

            Assert.IsFalse((bool)converter.Convert("test", null, null, null));
            // Each expectation here is the exact opposite of the matching case in the previous
            // test.
            Assert.IsFalse((bool)converter.Convert(new object(), null, null, null));
        }

        [Test]
        public void TestAndMultiValueConverter()
        {
            AndMultiValueConverter converter = new AndMultiValueConverter();

            // A null array must give UnsetValue rather than false.
            Assert.AreEqual(converter.Convert(null, null, null, null), DependencyProperty.UnsetValue);

            // new object[1] holds one null entry, so a single null is enough to give UnsetValue.
            Assert.AreEqual(converter.Convert(new object[1], null, null, null), DependencyProperty.UnsetValue);

            // A null entry still gives UnsetValue even though an earlier entry is true.
            Assert.AreEqual(converter.Convert(new object[] { true, null }, null, null, null),
                            DependencyProperty.UnsetValue);

            Assert.IsTrue((bool)converter.Convert(new object[] { true }, null, null, null));
            Assert.IsFalse((bool)converter.Convert(new object[] { false }, null, null, null));

            Assert.IsFalse((bool)converter.Convert(new object[] { true, false }, null, null, null));
            Assert.IsTrue((bool)converter.Convert(new object[] { true, true }, null, null, null));
            Assert.IsFalse((bool)converter.Convert(new object[] { false, false }, null, null, null));

            // A single false in the last of six positions makes the result false, so the converter
            // must check every entry.
            Assert.IsFalse((bool)converter.Convert(new object[] { true, true, true, true, true, false }, null, null, null));
            Assert.IsTrue((bool)converter.Convert(new object[] { true, true, true, true, true, true }, null, null, null));

            // Unlike a null entry, a non-boolean object after a false gives false rather than
            // UnsetValue.
            Assert.IsFalse((bool)converter.Convert(new object[] { false, new object() }, null, null, null));
        }

        [Test]
        public void TestNAndMultiValueConverter()
        {
            NAndMultiConverter converter = new NAndMultiConverter();

            Assert.AreEqual(converter.Convert(null, null, null, null), DependencyProperty.UnsetValue);

            Assert.AreEqual(converter.Convert(new object[1], null, null, null), DependencyProperty.UnsetValue);

            // Even though false alone would decide a NAND result, the null entry still gives
            // UnsetValue.
            Assert.AreEqual(converter.Convert(new object[] { false, null }, null, null, null),
                            DependencyProperty.UnsetValue);

            Assert.IsFalse((bool)converter.Convert(new object[] { true }, null, null, null));
            Assert.IsTrue((bool)converter.Convert(new object[] { false }, null, null, null));

            Assert.IsTrue((bool)converter.Convert(new object[] { true, false }, null, null, null));
            Assert.IsFalse((bool)converter.Convert(new object[] { true, true }, null, null, null));
            Assert.IsTrue((bool)converter.Convert(new object[] { false, false }, null, null, null));

            // The six-entry rows expect true and false, the opposite of the AND results at the
            // same inputs.
            Assert.IsTrue((bool)converter.Convert(new object[] { true, true, true, true, true, false }, null, null, null));
            Assert.IsFalse((bool)converter.Convert(new object[] { true, true, true, true, true, true }, null, null, null));

            // A false followed by a plain object gives true, not UnsetValue.
            Assert.IsTrue((bool)converter.Convert(new object[] { false, new object() }, null, null, null));
        }

        [Test]
        public void TestOrMultiValueConverter()
        {
            OrMultiValueConverter converter = new OrMultiValueConverter();

            Assert.AreEqual(converter.Convert(null, null, null, null), DependencyProperty.UnsetValue);

            Assert.AreEqual(converter.Convert(new object[1], null, null, null), DependencyProperty.UnsetValue);

            Assert.AreEqual(converter.Convert(new object[] { false, null }, null, null, null),
                            DependencyProperty.UnsetValue);

            Assert.IsTrue((bool)converter.Convert(new object[] { true }, null, null, null));
            Assert.IsFalse((bool)converter.Convert(new object[] { false }, null, null, null));

            Assert.IsTrue((bool)converter.Convert(new object[] { true, false }, null, null, null));
            Assert.IsTrue((bool)converter.Convert(new object[] { true, true }, null, null, null));
            Assert.IsFalse((bool)converter.Convert(new object[] { false, false }, null, null, null));

            Assert.IsTrue((bool)converter.Convert(new object[] { true, true, true, true, true, false }, null, null, null));
            // A single true in the last of six positions is enough to make the result true.
            Assert.IsTrue((bool)converter.Convert(new object[] { false, false, false, false, false, true }, null, null, null));

            // A true followed by a plain object is expected to give true rather than UnsetValue.
            Assert.IsTrue((bool)converter.Convert(new object[] { true, new object() }, null, null, null));
        }
    }
}
