/*
 * NUnit tests for the generic Set cover each constructor's contents and comparer, adding, removing
 * and clearing, and the in-place union, intersection, range-add and range-remove operations. The
 * fixtures are rebuilt before every test, so tests that change the shared sets do not affect each
 * other. Contents are checked by turning the set into an array and comparing it element by
 * element. The expected arrays therefore also fix the order in which the set enumerates: existing
 * items first, then new ones in the order added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;

namespace CSharpUtilities
{
    [TestFixture]
    public class SetTest
    {
        /// <summary>
        /// mLhs holds 0 to 5 and mRhs holds 0, 3, 6 and 9, so they share exactly 0 and 3; the
        /// expected results below follow from that overlap.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            mEmptySet = new Set<Int32>();
            mLhs = new Set<Int32>();
            mLhs.AddRange(new Int32[] { 0, 1, 2, 3, 4, 5 });
            mRhs = new Set<Int32>();
            mRhs.AddRange(new Int32[] { 0, 3, 6, 9 });
            mComparer = new DifferentEqualityComparer();
        }

        [Test]
        public void TestDefaultConstructor()
        {
            Set<Int32> set = new Set<Int32>();

            Assert.AreEqual(0, set.Count);
            // AreSame checks identity, so the set must expose the very default comparer instance,
            // not merely an equivalent one.
            Assert.AreSame(EqualityComparer<Int32>.Default, set.Comparer);
            set.Add(0);
            Assert.IsTrue(set.Contains(0));
        }

        [Test]
        public void TestCapacityConstructor()
        {
            Set<Int32> set = new Set<Int32>(1);

            Assert.AreEqual(0, set.Count);
            Assert.AreSame(EqualityComparer<Int32>.Default, set.Comparer);
            set.Add(0);
            Assert.IsTrue(set.Contains(0));
        }

        [Test]
        public void TestCollectionConstructor()
        {
            Int32[] sourceItems = new Int32[] { 1, 2, 3 };
            Set<Int32> set = new Set<Int32>(sourceItems);

            // The source array is in order and has no duplicates, so an equal array shows that
            // nothing was dropped or reordered.
            Int32[] setItems = ArrayProducer.ToArray(set);
            Assert.AreEqual(sourceItems, setItems);

            Assert.AreSame(EqualityComparer<Int32>.Default, set.Comparer);
            set.Add(0);
            Assert.IsTrue(set.Contains(0));
        }

        [Test]
        public void TestComparerConstructor()
        {
            Set<Int32> set = new Set<Int32>(mComparer);

            Assert.AreEqual(0, set.Count);
            // The custom comparer behaves like the default, so only identity tells them apart
            // here; this proves the set keeps the comparer it was given.
            Assert.AreSame(mComparer, set.Comparer);
            set.Add(0);
            Assert.IsTrue(set.Contains(0));
        }

        [Test]
        public void TestCapacityComparerConstructor()
        {
            Set<Int32> set = new Set<Int32>(1, mComparer);

            Assert.AreEqual(0, set.Count);
            Assert.AreSame(mComparer, set.Comparer);
            set.Add(0);
            Assert.IsTrue(set.Contains(0));
        }

        [Test]
        public void TestCollectionComparerConstructor()
        {
            Int32[] sourceItems = new Int32[] { 1, 2, 3 };
            Set<Int32> set = new Set<Int32>(sourceItems, mComparer);

            Int32[] setItems = ArrayProducer.ToArray(set);
            Assert.AreEqual(sourceItems, setItems);

            Assert.AreSame(mComparer, set.Comparer);
            set.Add(0);
            Assert.IsTrue(set.Contains(0));
        }

        [Test]
        public void TestSetConstructor()
        {
            Set<Int32> copy = new Set<Int32>(mLhs);

            Int32[] lhsItems = ArrayProducer.ToArray(mLhs);
            Int32[] copyItems = ArrayProducer.ToArray(copy);
            Assert.AreEqual(lhsItems, copyItems);

            // The copy must share its source's comparer but not its storage: adding 10 to the copy
            // leaves mLhs unchanged.
            Assert.AreSame(mLhs.Comparer, copy.Comparer);
            copy.Add(10);
            Assert.IsTrue(copy.Contains(10));
            Assert.IsFalse(mLhs.Contains(10));
        }

        [Test]
        public void TestCount()
        {
            Assert.AreEqual(0, mEmptySet.Count);
            Assert.AreEqual(6, mLhs.Count);
        }

        [Test]
        public void TestClear()
        {
            mLhs.Clear();
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { }, items);
        }

        [Test]
        public void TestClearEmpty()
        {
            mEmptySet.Clear();
            Int32[] items = ArrayProducer.ToArray(mEmptySet);
            Assert.AreEqual(new Int32[] { }, items);
        }

        [Test]
        public void TestAddNew()
        {
            Assert.IsFalse(mLhs.Contains(6));
            mLhs.Add(6);
            Assert.IsTrue(mLhs.Contains(6));
            Assert.AreEqual(7, mLhs.Count);
        }

        [Test]
        public void TestAddExisting()
        {
            Assert.IsTrue(mLhs.Contains(0));
            // Adding an item already present is ignored, so the count stays at 6.
            mLhs.Add(0);
            Assert.IsTrue(mLhs.Contains(0));
            Assert.AreEqual(6, mLhs.Count);
        }

        [Test]
        public void TestRemoveExisting()
        {
            Assert.IsTrue(mLhs.Contains(5));
            mLhs.Remove(5);
            Assert.IsFalse(mLhs.Contains(5));
            Assert.AreEqual(5, mLhs.Count);
        }

        [Test]
        public void TestRemoveMissing()
        {
            Assert.IsFalse(mLhs.Contains(6));
            // Removing an absent item must not throw or change the count.
            mLhs.Remove(6);
            Assert.IsFalse(mLhs.Contains(6));
            Assert.AreEqual(6, mLhs.Count);
        }

        [Test]
        public void TestAddRange()
        {
            mLhs.AddRange(mRhs);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            // 0 and 3 are already present and skipped, so only 6 and 9 are appended after the
            // original six.
            Assert.AreEqual(new Int32[] { 0, 1, 2, 3, 4, 5, 6, 9 }, items);
        }

        [Test]
        public void TestAddRangeEmpty()
        {
            mLhs.AddRange(mEmptySet);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { 0, 1, 2, 3, 4, 5 }, items);
        }

        [Test]
        public void TestUnion()
        {
            // Union is expected to behave exactly like AddRange and give the same eight items.
            mLhs.Union(mRhs);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { 0, 1, 2, 3, 4, 5, 6, 9 }, items);
        }

        [Test]
        public void TestUnionEmpty()
        {
            mLhs.Union(mEmptySet);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { 0, 1, 2, 3, 4, 5 }, items);
        }

        [Test]
        public void TestIntersection()
        {
            // Only 0 and 3 are in both sets, so everything else in mLhs is dropped.
            mLhs.Intersection(mRhs);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { 0, 3 }, items);
        }

        [Test]
        public void TestIntersectionEmpty()
        {
            // Intersecting with an empty set leaves the target empty.
            mLhs.Intersection(mEmptySet);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { }, items);
        }

        [Test]
        public void TestRemoveRange()
        {
            // 0 and 3 are removed; 6 and 9 are absent from mLhs and are ignored.
            mLhs.RemoveRange(mRhs);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { 1, 2, 4, 5 }, items);
        }

        [Test]
        public void TestRemoveRangeEmpty()
        {
            mLhs.RemoveRange(mEmptySet);
            Int32[] items = ArrayProducer.ToArray(mLhs);
            Assert.AreEqual(new Int32[] { 0, 1, 2, 3, 4, 5 }, items);
        }

        /// <summary>
        /// Delegates both operations to the default comparer, so results match the default while
        /// the instance itself stays distinct for the identity checks.
        /// </summary>
        private class DifferentEqualityComparer : EqualityComparer<Int32>
        {

            public override bool Equals(Int32 x, Int32 y) { return EqualityComparer<Int32>.Default.Equals(x, y); }

            public override int GetHashCode(Int32 obj) { return EqualityComparer<Int32>.Default.GetHashCode(obj); }
        }

        private Set<Int32> mEmptySet;
        private Set<Int32> mLhs;
        private Set<Int32> mRhs;
        private DifferentEqualityComparer mComparer;
    }
}
