/*
 * Reports whether document retention has destroyed a document by casting it to the core Document
 * and reading its flag.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class DocumentRetentionProvider : IDocumentRetentionProvider
    {
        public bool IsDestroyedByDocumentRetention(IDocument document)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            return ((Document)document).IsDestroyedByDocumentRetention;
        }
    }
}
