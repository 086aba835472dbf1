/*
 * Returns the script hooks of one hook type that apply to a document, as a sequence that can hold
 * several.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IScriptHookProvider
    {
        IEnumerable<IScriptHook> GetScriptHooksByType(IDocument document, ScriptHooks hookType);
    }
}
