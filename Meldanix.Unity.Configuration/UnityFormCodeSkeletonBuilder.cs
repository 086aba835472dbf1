/*
 * Builds the base code skeleton and adds an import of Meldanix.Unity.UnityForm. The isLibrary
 * argument is ignored and false is always passed to the base builder.
 */
using Meldanix.Unity.Common;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace Meldanix.Unity.Configuration
{
    class UnityFormCodeSkeletonBuilder : CodeSkeletonBuilder
    {
        public override CodeSkeleton GenerateSkeleton(string name, ScriptLanguage language, string description, bool isLibrary)
        {
            CodeSkeleton generatedSkeleton = base.GenerateSkeleton(name, language, description, false);
            generatedSkeleton.Namespace.Imports.Add(new CodeNamespaceImport("Meldanix.Unity.UnityForm"));
            return generatedSkeleton;
        }
    }
}
