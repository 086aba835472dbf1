/*
 * Finds the XML style sheets for a document. It loads the document by ID through DocumentHelper,
 * using the session given to the constructor. It then asks that document's type for the sheets,
 * passing the loaded document itself.
 */
using System.Collections.Generic;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Document = Meldanix.Core.Document;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class XmlStyleSheetProvider : IXmlStyleSheetProvider
    {
        private readonly Session _session;

        public XmlStyleSheetProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
        }
        
        public IEnumerable<IXmlStyleSheet> GetXmlStyleSheets(long documentID)
        {
            Document doc = DocumentHelper.GetDocument(_session, documentID, false, false);
            return doc.DocumentType.GetXmlStyleSheets(doc);
        }
    }
}
