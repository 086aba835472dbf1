/*
 * Builds the base code skeleton and adds an import of Meldanix.Unity.EnterpriseIntegrationServer.
 * The caller's isLibrary value is passed to the base builder unchanged.
 */
using System.CodeDom;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    internal class EISCodeSkeletonBuilder : CodeSkeletonBuilder
    {
        public override CodeSkeleton GenerateSkeleton(string name, ScriptLanguage language, string description, bool isLibrary)
        {
            CodeSkeleton generateSkeleton = base.GenerateSkeleton(name, language, description, isLibrary);
            generateSkeleton.Namespace.Imports.Add(new CodeNamespaceImport("Meldanix.Unity.EnterpriseIntegrationServer"));

            return generateSkeleton;
        }
    }
}
