/*
 * Collects page edits for several documents keyed by T, keeping one PageBasedDocumentEditor per
 * key and running them all together. Each page call goes through TryGetEditor, which creates a
 * key's editor on first use and caches the result, null included. The editor comes from
 * EditorFactory or, when no factory was given, from the overridable GetEditor. Execute runs every
 * non-null editor, raising BeforeEditorExecuted and EditorExecuted around each one and collecting
 * the returned renditions. Dispose detaches subscribers and disposes the cached editors, and the
 * long-keyed subclass builds editors from document IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Logging;

namespace Meldanix.Core
{
    public class PageBasedDocumentEditorBatch<T> : IDisposable
    {
        public event EventHandler<BeforeEditorInBatchExecutedArgs<T>> BeforeEditorExecuted;
        /// <summary>
        /// Subscribers receive the key and its editor just before that editor runs.
        /// </summary>
        private void OnBeforeEditorExecuted(T key, PageBasedDocumentEditor documentEditor)
        {
            if (BeforeEditorExecuted != null)
            {
                BeforeEditorExecuted(this, new BeforeEditorInBatchExecutedArgs<T>(key, documentEditor));
            }
        }

        public event EventHandler<EditorInBatchExecutedArgs<T>> EditorExecuted;
        private void OnEditorExecuted(T key, Rendition rendition)
        {
            if (EditorExecuted != null)
            {
                EditorExecuted(this, new EditorInBatchExecutedArgs<T>(key, rendition));
            }
        }

        protected Session Session { get; private set; }

        /// <summary>
        /// When null, TryGetEditor falls back to GetEditor.
        /// </summary>
        protected Func<T, PageBasedDocumentEditor> EditorFactory { get; set; }

        /// <summary>
        /// Editor per key, created lazily; a key whose creation yielded null keeps that null, so
        /// creation is not retried for it.
        /// </summary>
        private readonly Dictionary<T, PageBasedDocumentEditor> _documentEditors;
        
        protected PageBasedDocumentEditorBatch(Session session)
            : this(session, null)
        {
        }

        public PageBasedDocumentEditorBatch(Session session, Func<T, PageBasedDocumentEditor> editorFactory)
        {
            Session = session;
            EditorFactory = editorFactory;
            _documentEditors = new Dictionary<T, PageBasedDocumentEditor>();
        }

        /// <summary>
        /// An index beyond the current page count is clamped to Count, so the page is appended:
        /// index 9 on a 4-page editor adds at 4. A key without an editor is ignored once
        /// TryGetEditor has logged it.
        /// </summary>
        public void AddPage(T key, int index, PageData pageData)
        {
            PageBasedDocumentEditor docEditor = TryGetEditor(key);
            if (docEditor != null)
            {
                if (index > docEditor.Count)
                {
                    index = docEditor.Count;
                }
                docEditor.AddPage(index, pageData);
            }
        }

        public void AddPage(T key, Rendition rendition, int sourceIndex, int destinationIndex, bool copyNotes = true)
        {
            PageBasedDocumentEditor docEditor = TryGetEditor(key);
            if (docEditor != null)
            {
                // Unlike the PageData overload, both indexes are passed on unchanged.
                docEditor.AddPage(rendition, sourceIndex, destinationIndex, copyNotes);
            }
        }

        public void MovePage(T key, int oldIndex, int newIndex)
        {
            PageBasedDocumentEditor docEditor = TryGetEditor(key);
            if (docEditor != null)
            {
                docEditor.MovePage(oldIndex, newIndex);
            }
        }

        public void SetPageRotation(T key, int index, PageRotation pageRotation)
        {
            PageBasedDocumentEditor docEditor = TryGetEditor(key);
            if (docEditor != null)
            {
                // Uses the editor's default mode, so the rotation is added to the page's existing
                // one.
                docEditor.SetPageRotation(index, pageRotation);
            }
        }

        public void SetPageFlip(T key, int index, PageFlip pageFlip)
        {
            PageBasedDocumentEditor docEditor = TryGetEditor(key);
            // PDF editors cannot flip pages; the request is logged as an error and dropped without
            // throwing.
            if (docEditor is PDFDocumentEditor)
            {
                ErrorViewerWriter.Write(0, "Meldanix\\Core", "PageBasedDocumentEditorBatch", "SetPageFlip",
                    "Page flip modifications are not supported on PDF documents.",
                    Microsoft.Extensions.Logging.LogLevel.Error);
            }
            else if (docEditor != null)
            {
                docEditor.SetPageFlip(index, pageFlip);
            }
        }

        public void RemovePage(T key, int index)
        {
            PageBasedDocumentEditor docEditor = TryGetEditor(key);
            if (docEditor != null)
            {
                docEditor.RemovePage(index);
            }
        }

        /// <summary>
        /// Editors run one at a time in the dictionary's enumeration order, each under an override
        /// of the document-type overwrite configuration that is released when that editor finishes.
        /// An exception from one editor ends the loop, so later editors do not run and no list is
        /// returned.
        /// </summary>
        public RenditionList Execute()
        {
            RenditionList returnList = new RenditionList();
            foreach (var editorKvp in _documentEditors.Where(valuePair => valuePair.Value != null))
            {
                OnBeforeEditorExecuted(editorKvp.Key, editorKvp.Value);
                using (Session.Security.OverrideDocumentTypeOverwriteConfiguration())
                {
                    Rendition newRev = editorKvp.Value.Execute();
                    OnEditorExecuted(editorKvp.Key, newRev);
                    returnList.Add(newRev);
                }
            }
            return returnList;
        }

        /// <summary>
        /// When overridden by a derived class this provides the interal
        /// for the public PageBasedDocumentBatch object to create a
        /// PageBasedDocumentEditor for the specific ID/HGObject that they
        /// need.
        /// </summary>
        /// <param name="key">The ID of the editor to create.</param>
        /// <returns>A new DocumentEditor for the ID specified.</returns>
        protected virtual PageBasedDocumentEditor GetEditor(T key)
        {
            // A batch with neither a factory nor an override throws here on first use of a key.
            throw new NotSupportedException();
        }

        private PageBasedDocumentEditor TryGetEditor(T key)
        {
            PageBasedDocumentEditor returnEditor;
            if (!_documentEditors.TryGetValue(key, out returnEditor))
            {
                // The result is cached even when null, so a failing key is created only once but
                // logged on every call.
                returnEditor = EditorFactory != null ? EditorFactory(key) : GetEditor(key);
                _documentEditors[key] = returnEditor;
            }
            if (returnEditor == null)
            {
                ErrorViewerWriter.Write(0, "Canvas\\DocumentSeparation", "PageBasedDocumentEditorBatch<T>",
                    "TryGetEditor",
                    string.Format("Unable to create a valid Document Editor from {0}."
                        , key),
                    Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return returnEditor;
        }
        /// <summary>
        /// Unsubscribes every delegate so the batch holds no references to subscribers after
        /// disposal.
        /// </summary>
        private void DetachEventHandlers()
        {
            if (BeforeEditorExecuted != null)
            {
                foreach (EventHandler<BeforeEditorInBatchExecutedArgs<T>> handler in BeforeEditorExecuted.GetInvocationList().OfType<EventHandler<BeforeEditorInBatchExecutedArgs<T>>>())
                {
                    BeforeEditorExecuted -= handler;
                }
            }
            if (EditorExecuted != null)
            {
                foreach (EventHandler<EditorInBatchExecutedArgs<T>> handler in EditorExecuted.GetInvocationList().OfType<EventHandler<EditorInBatchExecutedArgs<T>>>())
                {
                    EditorExecuted -= handler;
                }
            }
        }

        #region IDisposable Members
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Cleans up all unmanaged objects associated with this document.
        /// <note>Do not add this method to the call to <c>CleanupOnCommit</c>.  It is called internally after committing.</note>
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Cleans up all unmanaged objects associated with this document.
        /// <note>Do not add this method to the call to <c>CleanupOnCommit</c>.  It is called internally after committing.</note>
        /// </summary>
        /// <param name="isDisposing">A value indicating whether or not the method is being called from Dispose</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Repeat calls do nothing; isDisposing does not change the path taken.
            if (IsDisposed)
            {
                return;
            }

            //Remove all event handlers to make sure the object is clean before disposing.
            this.DetachEventHandlers();

            // Null values cached for failed keys are skipped so the remaining
            // editors are still disposed.
            foreach (PageBasedDocumentEditor editor in _documentEditors.Values)
            {
                editor?.Dispose();
            }

            IsDisposed = true;
        }
        #endregion IDisposable Members
    }

    /// <summary>
    /// Keys are document IDs.
    /// </summary>
    public class PageBasedDocumentEditorBatch : PageBasedDocumentEditorBatch<long>
    {
        public DocumentEditor.Action Action { get; set; }

        /// <summary>
        /// No factory is passed, so editors come from the GetEditor override, which uses Action.
        /// </summary>
        public PageBasedDocumentEditorBatch(Session session, DocumentEditor.Action action) : base(session)
        {
            Action = action;
        }

        /// <summary>
        /// Action keeps its default value here; the factory decides how editors are made.
        /// </summary>
        public PageBasedDocumentEditorBatch(Session session, Func<long, PageBasedDocumentEditor> editorFacoty) :
            base(session, editorFacoty)
        {
        }

        /// <summary>
        /// Loads the document and reads the default rendition of its latest revision while checkout
        /// and edit-pages privilege checks are overridden, then asks that rendition for an editor
        /// for Action. The as cast yields null for an editor that is not page-based, which
        /// TryGetEditor then logs and caches.
        /// </summary>
        protected override PageBasedDocumentEditor GetEditor(long key)
        {
            var document = Document.FromID(Session, key);
            var security = Session.Security;
            var privileges = new List<DocumentPrivilege>
            {
                DocumentPrivilege.DTP_CHECKOUT_DOCUMENT,
                DocumentPrivilege.DTP_EDIT_PAGES
            };
            Rendition rendition;
            using (security.OverrideDocumentTypePrivilegeChecks(privileges))
            {
                rendition = document.DefaultRenditionOfLatestRevision;
            }

            return rendition.GetDocumentEditor(Action, true) as PageBasedDocumentEditor;
        }
    }
}
