/*
 * Lists the script hooks configured on a document's type, scoped to the document's data source.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class ScriptHookProvider : IScriptHookProvider
    {
        /// <summary>
        /// A fixed hook value used as the filter in every query made by this provider.
        /// </summary>
        private const Meldanix.Common.Core.ScriptHooks ViewerScriptHooks = (Meldanix.Common.Core.ScriptHooks)1006;

        public System.Collections.Generic.IEnumerable<IScriptHook> GetScriptHooksByType(
            IDocument document,
            Meldanix.Common.Core.ScriptHooks hookType)
        {
            // There is no null guard, and the cast to the core Document type is needed to reach
            // its session.
            Document doc = (Document)document;
            return DocumentType.GetScriptsByType(
                doc.Session.DataSourceName,
                document.DocumentType.ID,
                ViewerScriptHooks); //Mask the filter to only include the flags we care about.
        }
    }
}
