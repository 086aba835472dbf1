/*
 * Represents a document folder stored in an rmdocfolder row and finds, through it, the documents
 * attached to a WorkView object. Bit 1 of Flags picks the source: a script-filled folder goes to
 * the Unity script service and every other folder to the object document service, both for
 * counting and for listing. GetDocumentIdsAndNames builds on GetDocuments and resolves each object
 * document to its document. Services and providers are reached through the data object helper on
 * each access, and the localized name falls back to the stored folder name.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    public class DocFolder : BasicDataObjectContainer<rmdocfolder>, IDocFolder
    {
        /// <summary>
        /// Bit mask tested against Flags. For example, Flags 3 gives 3 &amp; 1 = 1, which is &gt;
        /// 0, so FillViaScript is true; Flags 2 gives 0, so it is false.
        /// </summary>
        private const Int32 Fill_Folder_By_Script = 1;
        private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;

        internal DocFolder(string dataSourceName, rmdocfolder dataObject,
            IDataObjectHelper dataObjectHelper, ILocalizedConfigItemProvider localizedConfigItemProvider) : base(dataObject)
        {
            // All three arguments are checked before any field is set; the data object itself goes
            // to the base class.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(localizedConfigItemProvider, nameof(localizedConfigItemProvider));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            _localizedConfigItemProvider = localizedConfigItemProvider;
            DataObjectHelper = dataObjectHelper;
            DataSourceName = dataSourceName;
        }

        private IDataObjectHelper DataObjectHelper { get; }
        /// <summary>
        /// This property and the next two read through the helper on every access rather than
        /// caching, so each call uses the helper's current instances.
        /// </summary>
        private IUnityScriptService UnityScriptService
        {
            get { return DataObjectHelper.ServiceAccess.UnityScriptService; }
        }
        private IObjectDocumentService ObjectDocumentService
        {
            get { return DataObjectHelper.ServiceAccess.ObjectDocumentService; }
        }
        private ILegacyWorkView LegacyWorkView
        {
            get { return DataObjectHelper.LegacyWorkView; }
        }

        private string DataSourceName { get; }

        #region IDocFolder Members

        [DatabaseColumn("docfolderid")]
        public Int64 ID
        {
            get { return DataObject.docfolderid; }
        }

        [DatabaseColumn("foldername")]
        public string Name
        {
            get { return DataObject.foldername; }
            set { DataObject.foldername = value; }
        }

        [DatabaseColumn("classid")]
        public Int64 ClassID
        {
            get { return DataObject.classid; }
            set { DataObject.classid = value; }
        }

        public ICoreObjectList<IDocFolderDocType> DocFolderDocTypes
        {
            get
            {
                // Queries the provider on every read for the document type links of this folder's
                // ID in its data source; nothing is cached.
                return DataObjectHelper.ProviderAccess.DocFolderDocTypeProvider.GetDocFolderDocTypesForFolder(
                    DataSourceName, ID);
            }
        }

        public bool FillViaScript
        {
            get { return (Flags & Fill_Folder_By_Script) > 0L; }
        }

        public Int64 Flags
        {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }

        public bool IsDocumentFolderOfTypeKeywordOnlyQuery
        {
            // True only for a positive key map ID; zero or a negative value means the folder is
            // not a keyword-only query.
            get { return (KeyMapID > 0L); }
        }

        public Int64 KeyMapID
        {
            get { return DataObject.keymapid; }
            set { DataObject.keymapid = value; }
        }

        public string NameLocalized
        {
            get
            {
                // Looks up a translation by data source, folder item type and ID. With no entry,
                // the raw folder name is returned.
                var localizedValue = _localizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.DocumentFolder, this.ID);
                return (localizedValue == null) ? Name : localizedValue.TranslatedValue;
            }
        }

        public Int64 SequenceID
        {
            get { return DataObject.sequenceid; }
            set { DataObject.sequenceid = value; }
        }

        public DocumentSourceType DocSourceType
        {
            // The stored universaldocsource is cast straight to DocumentSourceType.
            get { return (DocumentSourceType)DataObject.universaldocsource; }
        }

        public Int64 GetDocumentCount(ISession session, IObject wvObject)
        {
            var docCount = 0L;
            var logger = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.DocumentBrowser);
            // The message is passed as a lambda, so the string is built only if the logger invokes
            // it.
            logger.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed,
                              () =>
                              string.Format("Getting document COUNT for DocFolder {0} (#{1} - class #{2}, object #{3})", Name,
                                            ID, wvObject.ClassID, wvObject.ID));

            // Uses the same script-or-service choice as GetDocuments, so the count and the list
            // come from the same source.
            if (FillViaScript)
            {
                docCount = UnityScriptService.GetDocFolderDocumentCount(session, this, wvObject, logger);
            }
            else
            {
                docCount = ObjectDocumentService.GetObjectDocumentCount(session, this, wvObject, logger);
            }
            logger.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed,
                              () => string.Format("Resulting document count: {0}", docCount));
            return docCount;
        }

        public IDictionary<Int64, String> GetDocumentIdsAndNames(ISession session, IObject wvObject)
        {
            IDictionary<Int64, String> docIdsAndNames = null;
            var docList = GetDocuments(session, wvObject);
            if (docList != null && docList.Count > 0)
            {
                docIdsAndNames = new Dictionary<Int64, String>();
                foreach (var objDoc in docList)
                {
                    if (!docIdsAndNames.ContainsKey(objDoc.ID))
                    {
                        // GetDocument may return null, and such object documents are dropped
                        // rather than added with a null name.
                        var doc = objDoc.GetDocument(session);
                        if (doc != null && !docIdsAndNames.ContainsKey(doc.ID))
                        {
                            // Keyed by the resolved document's ID, which may differ from the
                            // object document ID checked above. A document already added is skipped.
                            docIdsAndNames.Add(doc.ID, doc.NameLocalized);
                        }
                    }
                }
            }
            // Null is returned when GetDocuments gives null or an empty list. A list whose
            // documents all resolve to null gives an empty dictionary instead.
            return docIdsAndNames;
        }

        /// <summary>
        /// Logs the request and then delegates according to FillViaScript. Unlike GetDocumentCount,
        /// it does not log the result, and it returns the service's list as given.
        /// </summary>
        public ICoreObjectList<IObjectDocument> GetDocuments(ISession session, IObject wvObject)
        {
            ICoreObjectList<IObjectDocument> objDocList = null;
            var logger = LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.DocumentBrowser);
            logger.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.VeryDetailed,
                              () =>
                              string.Format("Getting documents for DocFolder {0} (#{1} - class #{2}, object #{3})", Name,
                                            ID, wvObject.ClassID, wvObject.ID));

            if (FillViaScript)
            {
                objDocList = UnityScriptService.GetDocFolderDocuments(session, this, wvObject, logger);
            }
            else
            {
                objDocList = ObjectDocumentService.GetObjectDocumentsForFolder(session, this, wvObject, logger);
            }
            return objDocList;
        }

        #endregion
    }
}
