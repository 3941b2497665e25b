/*
 * NUnit tests for ExtendedEnumBase. GetValues must reject a type without a Values property and
 * must return the registered members of an enumeration type. Ids must follow declaration order.
 * Two small enumerations are defined for the tests: one carries only an id, and one wraps enum
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class ExtendedEnumBaseTest
	{
		[Test]
		public void TestGetValuesFromIncorrectType()
		{
			bool exceptionReceived = false;
			try
			{
				// string has no public static Values property, so GetValues throws
				// ArgumentException.
				ExtendedEnumBase.GetValues( typeof( string ) );
			}
			catch( ArgumentException )
			{
				exceptionReceived = true;
			}
			
			Assert.IsTrue( exceptionReceived );
		}
		
		[Test]
		public void TestGetValuesFromExtendedEnumType()
		{
			ICollection returnedValues = ExtendedEnumBase.GetValues( typeof( TestSingleEnum ) );
			
			Assert.IsNotNull( returnedValues );
			// Three, because TestSingleEnum declares exactly three static members and reading
			// Values runs its static initializer first.
			Assert.AreEqual( 3, returnedValues.Count );
			
			foreach( var item in returnedValues )
				Assert.IsTrue( ( (TestSingleEnum)item ).GetTestString.Contains( "Test" ) );
		}
		
		[Test]
		public void TestGetValuesFromChild()
		{
			// Test1's runtime type is TestSingleEnum itself, so this takes the same path as the
			// test above.
			ICollection returnedValues = ExtendedEnumBase.GetValues( TestSingleEnum.Test1.GetType() );
			
			Assert.IsNotNull( returnedValues );
			Assert.AreEqual( 3, returnedValues.Count );
		}
		
		[Test]
		public void TestIds()
		{
			// TestDoubleEnum has its own counter, separate from TestSingleEnum's, so Friday,
			// Saturday and Sunday get 0, 1 and 2 in field order.
			Assert.AreEqual( 0, TestDoubleEnum.Test1.Id );
			Assert.AreEqual( 1, TestDoubleEnum.Test2.Id );
			Assert.AreEqual( 2, TestDoubleEnum.Test3.Id );
		}
	}
	
	//Define a pair of enumerations
	internal class TestSingleEnum : ExtendedEnum<TestSingleEnum>
	{
		public TestSingleEnum( string testString)
			:base()
		{
			mTestString = testString;
		}
		
		public static readonly TestSingleEnum Test1 = new TestSingleEnum( "Test1" );
		public static readonly TestSingleEnum Test2 = new TestSingleEnum( "Test2" );
		public static readonly TestSingleEnum Test3 = new TestSingleEnum( "Test3" );
		
		public string GetTestString{ get{ return mTestString; } }
		
		private string mTestString;
	}
	
	internal class TestDoubleEnum : ExtendedEnum<TestDoubleEnum, System.Enum>
	{
		/// <summary>
		/// With System.Enum as U, any enum value can be wrapped; it is boxed and compared with
		/// Enum.Equals.
		/// </summary>
		public TestDoubleEnum( System.Enum testRealEnum ) : base( testRealEnum ) { }
		
		public static readonly TestDoubleEnum Test1 = new TestDoubleEnum( longWeekend.Friday );
		public static readonly TestDoubleEnum Test2 = new TestDoubleEnum( longWeekend.Saturday );
		public static readonly TestDoubleEnum Test3 = new TestDoubleEnum( longWeekend.Sunday );
		
		private enum longWeekend{
			Friday,
			Saturday,
			Sunday
		}
	}
}
