// Stand-in for the host application's ManagedServices assembly (not available here).
// The host's script engine is not rebuilt: the script that is handed over is written to
// standard output.
using System;

namespace ManagedServices
{
	public static class MaxscriptSDK
	{
		public enum ScriptSource
		{
			Embedded,
		}

		public static bool ExecuteMaxscriptCommand( string command, ScriptSource source )
		{
			Console.WriteLine( command );
			return true;
		}
	}
}
