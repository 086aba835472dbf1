/*
 * Maps a ScriptLanguage value to a new compiler-services instance for C# or Visual Basic, and logs
 * which type was chosen.
 */
using Meldanix.Logging;
using System;

namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
	internal class CompilerServicesFactory : ICompilerServicesFactory
	{
		public ICompilerServices GetCompilerServices(ScriptLanguage language)
		{
			ICompilerServices compilerServices;
			switch (language)
			{
				case ScriptLanguage.CSharp:
					compilerServices = new CSharpCompilerServices();
					break;
				case ScriptLanguage.VBNet:
					compilerServices = new VBCompilerServices();
					break;
				default:
					// Any other value, including an undefined enum value, throws before logging
					// and names the language parameter.
					throw new ArgumentException("Language not supported: " + language.ToString(), "language");
			}

			TraceLogWriter.Write("Compiler services provided to you by " + compilerServices.GetType().Name);
			return compilerServices;
		}
	}
}
