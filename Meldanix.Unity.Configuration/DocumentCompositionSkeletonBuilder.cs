/*
 * Builds the base code skeleton and then adds an import of Meldanix.Unity.DocumentComposition to
 * its namespace. The isLibrary argument is ignored and false is always passed to the base builder.
 */
using System.CodeDom;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    internal class DocumentCompositionSkeletonBuilder : CodeSkeletonBuilder
    {
        internal DocumentCompositionSkeletonBuilder() { }

        public override CodeSkeleton GenerateSkeleton(string name, ScriptLanguage lang, string description, bool isLibrary)
        {
            CodeSkeleton base_namespace = base.GenerateSkeleton(name, lang, description, false);
            base_namespace.Namespace.Imports.Add(new CodeNamespaceImport("Meldanix.Unity.DocumentComposition"));
            
            return base_namespace;
        }
    }
}
