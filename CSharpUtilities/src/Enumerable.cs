/*
 * Adapts one existing enumerator into an IEnumerable. Every GetEnumerator call returns that same
 * instance, so a second walk continues where the first left off.
 */
using System.Collections;
using System.Collections.Generic;

namespace CSharpUtilities
{
	public class Enumerable<T> : IEnumerable<T>
	{
		private readonly IEnumerator<T> mEnumerator;
		
		public Enumerable( IEnumerator<T> enumerator )
		{
			mEnumerator = enumerator;
		}
		
		public IEnumerator<T> GetEnumerator()
		{
			return mEnumerator;
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return mEnumerator;
		}
	}
}
