/*
 * Base for the callbacks run while separated documents are stored; FromOptionalParams picks the
 * subclass from the optional-parameter type. Subclasses receive the store hooks and failure notice
 * and decide what, if anything, to do.
 */
using Meldanix.Common.Core.Model.DocumentSeparation;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
    public abstract class SeparationDataAdapter
    {
        protected Session Session { get; private set; }

        public bool IsSaveAll { get; set; }
        public bool CopyNotes { get; set; }
        public bool SkipWorkflow { get; set; }

        /// <summary>
        /// CopyNotes defaults to true; IsSaveAll and SkipWorkflow start false.
        /// </summary>
        protected SeparationDataAdapter(Session session)
        {
            Session = session;
            CopyNotes = true;
        }

        /// <summary>
        /// Document and Batch adapters receive isSaveAll, but the workflow-split adapter ignores
        /// it. The casts depend on ParamType matching the object's runtime type, and any other type
        /// throws InvalidEnumArgumentException.
        /// </summary>
        public static SeparationDataAdapter FromOptionalParams(Session session, OptionalParams optionalParams, bool isSaveAll)
        {
            switch (optionalParams.ParamType)
            {
                case OptionalParamType.Document:
                    return new DocumentSeparationDataAdapter(session, (DocumentOptionalParams)optionalParams, isSaveAll);
                case OptionalParamType.Batch:
                    return new BatchSeparationDataAdapter(session, (BatchOptionalParams)optionalParams, isSaveAll);
                case OptionalParamType.WFSplitDocument:
                    return new WFSplitDocumentDataAdapter(session, (WFSplitDocumentOptionalParams)optionalParams);
                default:
                    throw new InvalidEnumArgumentException(String.Format("{0} is not a supported Optional Param Type", optionalParams.ParamType));
            }
        }

        /// <summary>
        /// Called before each document is stored, with the editor that will store it, so the
        /// adapter can change its settings.
        /// </summary>
        public abstract void OnBeforeDocumentStored(DocumentModel documentModel, PageBasedDocumentEditor documentEditor);
        public abstract void OnDocumentStored(DocumentModel documentModel, Core.Document document);
        public abstract void OnDocumentModificationsProcessed(Core.Document document);
        public abstract void OnAllDocumentsStored(IEnumerable<DocumentModel> documents);
        public abstract void DeleteDocument(long documentId);
        public abstract void OnSaveFailed();
    }
}
