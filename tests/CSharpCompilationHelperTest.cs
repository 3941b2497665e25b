/*
 * Tests that C# source text compiles at runtime into an assembly whose methods can be called, and
 * that a compile error throws with the compiler's diagnostics in its message.
 */
using System;
using NUnit.Framework;

namespace CSharpUtilities
{
	[TestFixture]
	public class CSharpCompilationHelperTest
	{
		[Test]
		public void TestCompileAndCall()
		{
			// Every loaded assembly is referenced, so the source may use this test's own types.
			var assembly = CSharpCompilationHelper.Compile( "public static class Adder { public static int Add( int a, int b ) { return CSharpUtilities.CSharpCompilationHelperTest.Offset + a + b; } }", new string[0] );
			
			// Offset is 100, so Add(1, 2) gives 100 + 1 + 2 = 103. Invoke takes null because Add
			// is static.
			Assert.AreEqual( 103, assembly.GetType( "Adder" ).GetMethod( "Add" ).Invoke( null, new object[]{ 1, 2 } ) );
		}
		
		[Test]
		public void TestCompileErrorThrowsDiagnostics()
		{
			var exception = Assert.Throws<Exception>( () => CSharpCompilationHelper.Compile( "public class Broken { int Get() { return missing; } }", new string[0] ) );
			
			// CS0103 is the compiler's code for an unknown name, reported together with that name.
			StringAssert.Contains( "CS0103", exception.Message );
			StringAssert.Contains( "missing", exception.Message );
		}
		
		public static int Offset = 100;
	}
}
