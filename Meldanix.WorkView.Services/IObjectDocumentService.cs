/*
 * Declares what callers need from the object document service, which links documents to WorkView
 * objects: building an IObjectDocument from several kinds of input, finding and counting the
 * references to one document, saving and removing a link, and reading the links in a folder for
 * one object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of ObjectDocumentService that its callers use.
    /// </summary>
    public interface IObjectDocumentService
    {
        IObjectDocument CreateObjectDocument(string dataSourceName, IDocument document, long objectId);
        IObjectDocument CreateObjectDocument(string dataSourceName, long itemNum, string itemName, DateTime dateTime, long objectId);
        /// <summary>
        /// Builds from a stored rmobjectdocuments row rather than from separate values.
        /// </summary>
        IObjectDocument CreateObjectDocument(string dataSourceName, rmobjectdocuments dataObject);
        IList<long> GetDocumentReferences(string dataSourceName, long documentId, bool activeStatusOnly);
        long GetDocumentCount(string dataSourceName, long documentId, bool activeStatusOnly);
        void InsertObjectDocument(IObjectDocument objectDocument, bool generateId = true);
        void UpdateObjectDocument(IObjectDocument objectDocument);
        void DeleteObjectDocument(IObjectDocument objectDocument);
        /// <summary>
        /// The diagnostics helper is optional and defaults to null, as on the count below.
        /// </summary>
        ICoreObjectList<IObjectDocument> GetObjectDocumentsForFolder(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper = null);
        long GetObjectDocumentCount(ISession session, IDocFolder folder, IObject wvObject, ISessionDiagnosticsHelper loggingHelper = null);
    }
}
