/*
 * Creates a page editor for a rendition by asking the core rendition for a page-treatment editor
 * and wrapping it.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using System;
using Meldanix.Common;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class DocumentPageEditorProvider : IDocumentPageEditorProvider
    {
        public IDocumentPageEditor GetPageEditor(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            // If the returned editor is not page-based, the as cast yields null and the check
            // below throws.
            var documentEditor = ((Rendition)rendition).GetDocumentEditor(DocumentEditor.Action.PageTreatment, true) as PageBasedDocumentEditor;

            if (documentEditor == null)
            {
                throw new InvalidOperationException("Unable to create document editor");
            }

            return new DocumentPageEditor(documentEditor);
        }
   }
}
