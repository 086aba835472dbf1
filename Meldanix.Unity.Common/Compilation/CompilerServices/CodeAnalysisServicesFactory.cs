/*
 * Maps a script language to its code analysis services, building a new instance on each call and
 * tracing the concrete type chosen.
 */
using System;
using Meldanix.Logging;


namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
    internal class CodeAnalysisServicesFactory : ICodeAnalysisServicesFactory
    {
        /// <summary>
        /// Provides code analysis services for the target language.
        /// </summary>
        /// <param name="language">The language to provide services for.</param>
        /// <returns>The services.</returns>
        public ICodeAnalysisServices GetCodeAnalysisServices(ScriptLanguage language)
        {
            ICodeAnalysisServices services;
            switch(language)
            {
                case ScriptLanguage.VBNet:
                    services = new VBCodeAnalysisServices();
                    break;

                case ScriptLanguage.CSharp:
                    services = new CSharpCodeAnalysisServices();
                    break;

                // Values other than VBNet and CSharp, including undefined enum values, throw
                // instead of returning null, so a returned services object is never null.
                default:
                    throw new ArgumentException("Unexpected language: " + language.ToString(), "language");
            }

            TraceLogWriter.Write($"Code analysis services provided to you by {services.GetType().Name}.");

            return services;
        }
    }
}
