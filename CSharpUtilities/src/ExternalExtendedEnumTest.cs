/*
 * NUnit tests pin down how ExtendedEnum<TEnum, TValue> is expected to behave for enum classes
 * declared outside it, such as the small classes at the end of this file. Each class makes members
 * by constructing instances with a value, in static field initializers or a static constructor.
 * The tests read back the per-type Values array, look members up with IsDefined and
 * GetExtendedEnum, and compare them with Equals. The expected counts require a derived class's
 * members to join its base type's list, while an unrelated class keeps a list of its own.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class ExternalExtendedEnumTest
	{
		[Test]
		public void TestStaticConstructor()
		{
			// The static constructor makes one instance and discards it, so a count of one expects
			// construction alone to register a member.
			Assert.AreEqual(1, ExtendedEnum<BallWithStaticConstructor, string>.Values.Length);
		}

		[Test]
		public void TestIsDefined()
		{
			Assert.IsTrue(ExternalBall.IsDefined("GolfBall"));
			Assert.IsTrue(ExternalBall.IsDefined(ExternalBall.GolfBall));
			Assert.IsTrue(TestIntEnum.IsDefined(TestIntEnum.TestInt1));
			// TestInt1 holds 0, so the raw int 0 is expected to count as defined.
			Assert.IsTrue(TestIntEnum.IsDefined(0));
			Assert.IsFalse(ExternalBall.IsDefined("SomeBall"));
		}

		[Test]
		public void TestGetExtendedEnum()
		{
			Assert.IsNotNull(ExternalBall.GetExtendedEnum("GolfBall"));
			Assert.IsNull(ExternalBall.GetExtendedEnum("SomeBall"));
		}

		[Test]
		public void TestDerivedExternalExtendedEnum()
		{
			Assert.IsNotNull(DerivedExternalBall.DerivedGolfBall);
			// Reading DerivedGolfBall first runs DerivedExternalBall's static initializer, and the
			// expected 3 counts GolfBall, BasketBall and DerivedGolfBall2, all under ExternalBall.
			Assert.AreEqual(3, ExtendedEnum<ExternalBall, string>.Values.Length);
		}

		[Test]
		public void TestExtendedEnumDuplication()
		{
			Assert.IsNotNull(DerivedExternalBall.DerivedGolfBall);
			Assert.AreEqual(3, ExtendedEnum<ExternalBall, string>.Values.Length);
			// DuplicatedExternalBall is expected to keep its own two members, apart from
			// ExternalBall's three.
			Assert.AreEqual(2, ExtendedEnum<DuplicatedExternalBall, string>.Values.Length);
		}

		[Test]
		public void TestCompareExtendedEnums()
		{
			Assert.AreEqual(ExternalBall.GolfBall, ExternalBall.GolfBall);
			Assert.AreNotEqual(ExternalBall.GolfBall, ExternalBall.BasketBall);
		}

		[Test]
		public void TestEqualsExtendedEnums()
		{
			// Equals is expected to accept a raw value and match it against the member's value, a
			// string for string members and an int for int members.
			Assert.IsTrue(ExternalBall.BasketBall.Equals("BasketBall"));
			Assert.IsTrue(ExternalBall.GolfBall.Equals(ExternalBall.GolfBall));
			Assert.IsFalse(ExternalBall.BasketBall.Equals("SomeUndefinedBall"));
			Assert.IsFalse(ExternalBall.BasketBall.Equals(new object()));
			Assert.IsTrue(TestIntEnum.TestInt1.Equals(TestIntEnum.TestInt1));
			Assert.IsTrue(TestIntEnum.TestInt1.Equals(0));
			Assert.IsFalse(TestIntEnum.TestInt1.Equals(1));
		}
	}

	class ExternalBall : ExtendedEnum<ExternalBall, string>
	{
		public ExternalBall(string testString)
			:base(testString)
		{
		}

		public static readonly ExternalBall GolfBall = new ExternalBall("GolfBall");
		public static readonly ExternalBall BasketBall = new ExternalBall("BasketBall");
	}

	class TestIntEnum : ExtendedEnum<TestIntEnum, int>
	{
		public TestIntEnum(int testInt)
			:base(testInt)
		{
		}

		public static readonly TestIntEnum TestInt1 = new TestIntEnum(0);
	}

	class DuplicatedExternalBall : ExtendedEnum<DuplicatedExternalBall, string>
	{
		public DuplicatedExternalBall(string ballName)
			:base(ballName)
		{
		}

		public static readonly DuplicatedExternalBall DuplicatedGolfBall = new DuplicatedExternalBall("GolfBall2");
		public static readonly DuplicatedExternalBall DuplicatedBasketBall = new DuplicatedExternalBall("BasketBall2");
	}

	class DerivedExternalBall : ExternalBall
	{
		public DerivedExternalBall(string ballName)
			: base(ballName)
		{
		}

		public static readonly DerivedExternalBall DerivedGolfBall = new DerivedExternalBall("DerivedGolfBall2");
	}

	class BallWithStaticConstructor : ExtendedEnum<BallWithStaticConstructor, string>
	{
		public BallWithStaticConstructor(string name)
			:base(name)
		{
		}

		static BallWithStaticConstructor()
		{
			new BallWithStaticConstructor("Ball1");
		}
	}
}
