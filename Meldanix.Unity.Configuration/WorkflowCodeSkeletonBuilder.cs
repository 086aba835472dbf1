using System.CodeDom;

using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Overridden CodeDOM builder to add the correct workflow commands.
    /// </summary>
    internal class WorkflowCodeSkeletonBuilder : CodeSkeletonBuilder
    {
        /// <summary>
        /// Built only through the factory, for both client and server workflow interfaces.
        /// </summary>
        internal WorkflowCodeSkeletonBuilder() { }

        /// <summary>
        /// Construct the basic namespace.
        /// </summary>
        public override CodeSkeleton GenerateSkeleton(string name, ScriptLanguage lang, string description, bool isLibrary)
        {
            // isLibrary is not forwarded, so workflow skeletons never get the "Library" namespace
            // suffix.
            CodeSkeleton returned_code = base.GenerateSkeleton(name, lang, description, false);
            returned_code.Namespace.Imports.Add(new CodeNamespaceImport("Meldanix.Unity.Workflow"));
            return returned_code;
        }
    }
}
