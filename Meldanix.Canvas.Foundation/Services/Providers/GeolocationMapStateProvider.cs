/*
 * Reads the first page of a rendition's stored content as XML and returns the whole document as a
 * string.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.PlatterManagement;
using System.Xml;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class GeolocationMapStateProvider : IGeolocationMapStateProvider
    {
        public string GetMapStateXML(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            
            var coreRendition = (Rendition)rendition;
            var retrieval = Factory.GetRetrieval(((Document)rendition.Document).Session);
            var imagePage = coreRendition.Pages[0];

            using (var imageStream = retrieval.GetDocStream(imagePage))
            {
                var doc = new XmlDocument();

                // The stream is parsed through the SecureLoad helper, so the returned text is
                // re-serialized XML rather than the raw bytes.
                SecureXmlDocument.SecureLoad(doc, imageStream);

                return doc.OuterXml;
            }
        }
    }
}
