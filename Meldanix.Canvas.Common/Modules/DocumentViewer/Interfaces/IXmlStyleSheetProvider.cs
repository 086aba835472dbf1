/*
 * Returns the XML style sheets for a document, looked up by its document ID.
 */
using System.Collections.Generic;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IXmlStyleSheetProvider
    {
        IEnumerable<IXmlStyleSheet> GetXmlStyleSheets(long documentID);
    }
}
