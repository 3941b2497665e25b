using System;
using System.IO;
using NUnit.Framework;

namespace VR4LifeConnector
{
	[TestFixture]
	public class VR4LifeMenuLoaderTest
	{
		[Test]
		public void TestInitializeHandsOverMenuScript()
		{
			// The ManagedServices stand-in writes the script it is handed to standard output.
			TextWriter original = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut( output );
			try
			{
				VR4LifeMenuLoader.Initialize();
			}
			finally
			{
				Console.SetOut( original );
			}

			string script = output.ToString();
			StringAssert.Contains( "if existing != undefined do menuMan.unRegisterMenu existing", script );
			StringAssert.Contains( "callbacks.removeScripts id:#vr4life", script );
			StringAssert.Contains( "callbacks.addScript #cuiRegisterMenus \"setupVRMenu()\" id:#vr4life", script );
			StringAssert.Contains( "menuMan.createMenu \"Vr4Life\"", script );
			StringAssert.Contains( "menuMan.createActionItem \"VR4Life_Launcher\" \"Immerse Games\"", script );
			StringAssert.Contains( "menuMan.createActionItem \"VR4Life_Update\" \"Immerse Games\"", script );
			// The callback runs the function later, outside the script's block, so the function is a global.
			StringAssert.Contains( "global setupVRMenu", script );
			// The callback is removed before it is added again, so it never runs twice.
			Assert.Less( script.IndexOf( "removeScripts" ), script.IndexOf( "addScript" ) );
		}
	}
}
