/*
 * Compiles a C# source string in memory into a library and loads it into the running process.
 * References come from every loaded assembly that has a file on disk, plus the given file paths.
 * All compiler diagnostics are gathered into one exception message when emitting fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.CodeAnalysis;							// For CreateFromFile.
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;						// For Emit Result.
using System.Text;										// For string Builder.
using System.IO;										// For Memory Stream.

namespace CSharpUtilities
{
	public class CSharpCompilationHelper
	{
		public static Assembly Compile( string code, string[] additionalAssemblies )
		{
			IList<MetadataReference> references = new List<MetadataReference>();
			foreach( var assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				// Assemblies loaded from bytes or built dynamically have an empty Location and
				// cannot be referenced by file, so they are skipped.
				if( !(string.IsNullOrEmpty( assembly.Location )) )
					references.Add( MetadataReference.CreateFromFile( assembly.Location ) );
			}
			
			foreach( string additionalAssembly in additionalAssemblies )
			{
				references.Add( MetadataReference.CreateFromFile( additionalAssembly ) );
			}

			// Each call gets a fresh random assembly name.
			var assemblyName = Path.GetRandomFileName();
			var options = new CSharpCompilationOptions( OutputKind.DynamicallyLinkedLibrary ).WithOptimizationLevel( OptimizationLevel.Release );
			
			var csharpCompilation = CSharpCompilation.Create(assemblyName, new[] {CSharpSyntaxTree.ParseText(code)}, references, options);
			using( var ms = new MemoryStream() )
			{
				Microsoft.CodeAnalysis.Emit.EmitResult result = csharpCompilation.Emit( ms );
				if( !result.Success )
				{
					StringBuilder failureMessages  = new StringBuilder("Error Compiling Expression: ");
					foreach( Microsoft.CodeAnalysis.Diagnostic diag in result.Diagnostics )
					{
						failureMessages.AppendFormat("{0}\n", diag.ToString());
					}
					
					throw new Exception(failureMessages.ToString());
				}
				
				ms.Seek(0, SeekOrigin.Begin);
				
				// The bytes are loaded straight from memory, so the new assembly has no Location
				// and later Compile calls will not add it as a reference.
				return Assembly.Load(ms.ToArray());
			}
		}
	}
}
