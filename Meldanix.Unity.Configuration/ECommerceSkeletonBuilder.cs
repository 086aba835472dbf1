/*
 * Builds the base code skeleton and adds an import of Meldanix.Unity.ECommerce. The isLibrary
 * argument is ignored and false is always passed to the base builder.
 */
using System.CodeDom;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    internal class ECommerceSkeletonBuilder : CodeSkeletonBuilder
    {
        internal ECommerceSkeletonBuilder() { }

        public override CodeSkeleton GenerateSkeleton(string name, ScriptLanguage lang, string description, bool isLibrary)
        {
            CodeSkeleton base_namespace = base.GenerateSkeleton(name, lang, description, false);
            base_namespace.Namespace.Imports.Add(new CodeNamespaceImport("Meldanix.Unity.ECommerce"));
            
            return base_namespace;
        }
    }
}
