using System;
using System.Collections.Generic;
using System.Linq;

namespace CSharpUtilities
{
    /// <summary>
    /// Struct to represent a generic pair of values
    /// </summary>
    /// <typeparam name="TFirst">The type of the first value in the pair</typeparam>
    /// <typeparam name="TSecond">The type of the second value in the pair</typeparam>
    public struct Pair<TFirst, TSecond>
    {
        /// <summary>
        /// Immutable. Both values are fixed at construction.
        /// </summary>
        public Pair(TFirst aFirst, TSecond aSecond)
        {
            mFirst = aFirst;
            mSecond = aSecond;
        }

        public TFirst First { get { return mFirst; } }

        public TSecond Second { get { return mSecond; } }

        /// <summary>
        /// XOR of the type hash with each non-null member's hash. Two null members fall back to a
        /// fixed constant.
        /// </summary>
        public override int GetHashCode()
        {
            if (First != null && Second != null)
            {
                // XOR is symmetric, so Pair<int,int>(1,2) and (2,1) hash alike. Equals still tells
                // them apart.
                return GetType().GetHashCode() ^ First.GetHashCode() ^ Second.GetHashCode();
            }
            else if (First != null)
            {
                return GetType().GetHashCode() ^ First.GetHashCode();
            }
            else if (Second != null)
            {
                return GetType().GetHashCode() ^ Second.GetHashCode();
            }
            else
            {
                return GetType().GetHashCode() ^ 0x49dd1d8a;
            }
        }

        public override bool Equals(object o)
        {
            // Only a Pair with the same type arguments can be equal. Boxed values of any other
            // type return false.
            if (!(o is Pair<TFirst, TSecond>))
            {
                return false;
            }

            Pair<TFirst, TSecond> right = (Pair<TFirst, TSecond>)o;

            bool firstAreEqual = false;
            if (First != null && right.First != null)
            {
                firstAreEqual = First.Equals(right.First);
            }
            else
            {
                // Reached when either side is null: they are equal only if both are.
                firstAreEqual = First == null && right.First == null;
            }

            // Returns early, so Second is compared only when the First values match.
            if (!firstAreEqual)
            {
                return false;
            }

            bool secondAreEqual = false;
            if (Second != null && right.Second != null)
            {
                secondAreEqual = Second.Equals(right.Second);
            }
            else
            {
                secondAreEqual = Second == null && right.Second == null;
            }

            return secondAreEqual;
        }

        private readonly TFirst mFirst;
        private readonly TSecond mSecond;
    }

    /// <summary>
    /// A list of generic pairs of values
    /// </summary>
    /// <typeparam name="TFirst">The type of the first value in a pair</typeparam>
    /// <typeparam name="TSecond">The type of the second value in a pair</typeparam>
    public class PairList<TFirst, TSecond> : List<Pair<TFirst, TSecond>>
    {
        /// <summary>
        /// Creates a new list of just the first values
        /// </summary>
        public List<TFirst> CreateListOfFirstValues()
        {
            // Capacity is preset to Count. The order of the pairs is preserved.
            List<TFirst> firstList = new List<TFirst>(Count);

            foreach (var p in this)
            {
                firstList.Add(p.First);
            }

            return firstList;
        }

        /// <summary>
        /// Create a new list of just the second values
        /// </summary>
        public List<TSecond> CreateListOfSecondValues()
        {
            List<TSecond> secondList = new List<TSecond>(Count);

            foreach (var p in this)
            {
                secondList.Add(p.Second);
            }

            return secondList;
        }
    }
}
