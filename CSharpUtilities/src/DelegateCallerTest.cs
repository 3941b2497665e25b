/*
 * NUnit tests for DelegateCaller. A null event invokes nothing, and each subscribed handler runs
 * with the sender and arguments passed through. A handler's exception reaches the caller with its
 * own type. Flags set by the handlers record which ones ran.
 */
using System;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class DelegateCallerTest
	{
		private event EventHandler MockEvent;
		
		private bool mOneCalled;
		private bool mTwoCalled;
		
		[SetUp]
		public void SetUp()
		{
			// Resets the event and flags before each test so subscriptions from one test do not
			// carry into the next.
			MockEvent = null;
			mOneCalled = false;
			mTwoCalled = false;
		}
		
		[Test]
		public void TestCallEmptyDelegate()
		{
			// MockEvent is null here; Call has to return without throwing.
			DelegateCaller.Call( MockEvent, new object[]{ this, EventArgs.Empty });
			
			Assert.IsFalse( mOneCalled );
			Assert.IsFalse( mTwoCalled );
		}
		
		[Test]
		public void TestCallValid()
		{
			MockEvent += HandleEventOne;
			
			DelegateCaller.Call( MockEvent, new object[]{ this, EventArgs.Empty });
			
			Assert.IsTrue( mOneCalled );
			Assert.IsFalse( mTwoCalled );
		}
		
		[Test]
		public void TestCallMultiple()
		{
			MockEvent += HandleEventOne;
			MockEvent += HandleEventTwo;
			
			DelegateCaller.Call( MockEvent, new object[]{ this, EventArgs.Empty });
			
			Assert.IsTrue( mOneCalled );
			Assert.IsTrue( mTwoCalled );
		}
		
		[Test]
		public void TestCallThrowingHandler()
		{
			MockEvent += HandleEventThrowing;
			
			// The handler's exception reaches the caller, as it would from a plain event call.
			Assert.Throws<InvalidOperationException>( () => DelegateCaller.Call( MockEvent, this, EventArgs.Empty ) );
		}
		
		private void HandleEventThrowing(object sender, EventArgs e)
		{
			throw new InvalidOperationException();
		}
		
		private void HandleEventOne(object sender, EventArgs e)
		{
			// AreSame checks that the very objects given to Call reach the handler.
			Assert.AreSame( this, sender );
			Assert.AreSame( EventArgs.Empty, e );
			
			mOneCalled = true;
		}

		private void HandleEventTwo(object sender, EventArgs e)
		{
			Assert.AreSame( this, sender );
			Assert.AreSame( EventArgs.Empty, e );
			
			mTwoCalled = true;
		}
	}
}
