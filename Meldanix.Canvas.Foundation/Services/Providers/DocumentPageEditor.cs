/*
 * Wraps a page-based core document editor behind the viewer's page editor interface. It forwards
 * flips, rotations and execution, and it owns the editor's disposal.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class DocumentPageEditor : IDocumentPageEditor
    {
        /// <summary>
        /// Owned by this wrapper and disposed together with it.
        /// </summary>
        private readonly PageBasedDocumentEditor _editor;
        public DocumentPageEditor(PageBasedDocumentEditor editor)
        {
            Guard.VerifyArgumentNotNull(editor, nameof(editor));
            this._editor = editor;
        }

        public IRendition Execute()
        {
            return this._editor.Execute();
        }

        public void SetPageFlip(long pageID, PageFlip flip)
        {
            // Page ids are narrowed from long to int for the core editor.
            this._editor.SetPageFlip((int)pageID, flip);
        }

        public void SetPageRotation(long pageID, PageRotation rotation)
        {
            // The rotation is passed with the SetRotation mode.
            this._editor.SetPageRotation((int)pageID, rotation, RotationSettingMode.SetRotation);
        }

        #region IDisposable Support
        /// <summary>
        /// Ensures the wrapped editor is disposed at most once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        private void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this._editor.Dispose();
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(true);
        }
        #endregion
    }
}
