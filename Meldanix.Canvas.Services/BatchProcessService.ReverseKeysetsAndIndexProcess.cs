/*
 * Serves client requests for batch scanning and indexing: a per-session reverse keyset lookup
 * rectangle, a per-user imaging layout for each context, moving batches or document sets forward,
 * reindexing a document, license flags, autofill keyset expansion, the session's current index
 * process, and picking the next batch or document set that can be locked. Each service method
 * reads its inputs with GetRequestProperty or SoaRequest and writes its outputs with
 * SoaResponse.AddParameter, so a parameter that is never added is simply missing from the reply.
 * The shared state is Session, which supplies the user, the data source, the security overrides
 * and the current index process. ReindexDocument takes an index lock before it stores and releases
 * it in a finally block, and GetNextUnlockedBatch releases the lock it took on whichever candidate
 * it does not return. The private helpers at the end check whether a batch's documents can be
 * moved and build element lists for barcodes and form keywords.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Scanning;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Core.Compatibility;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Canvas.Services
{
    partial class BatchProcessService : ServiceClassBase
    {
        /// <summary>
        /// Returns the stored lookup rectangle for this session, or -1 in all four outputs when the
        /// session has none.
        /// </summary>
        [ServiceMethod("GetReverseKeysetLookupLocation")]
        [ServiceParameter("xPos", true, ServiceParameterDirection.Out)]
        [ServiceParameter("yPos", true, ServiceParameterDirection.Out)]
        [ServiceParameter("xLen", true, ServiceParameterDirection.Out)]
        [ServiceParameter("yLen", true, ServiceParameterDirection.Out)]
        internal void GetReverseKeysetLookupLocation()
        {
            // Null when no location has been saved for the session, which is why every output
            // below is guarded.
            ReverseKeysetLookupInfo reverseLookupInfo = ReverseKeysetLookupInfo.GetReverseKeysetLookupInfo( Session );

            SoaResponse.AddParameter( "xPos", reverseLookupInfo != null ? reverseLookupInfo.XPos : (long)-1 );
            SoaResponse.AddParameter( "yPos", reverseLookupInfo != null ? reverseLookupInfo.YPos : (long)-1 );
            SoaResponse.AddParameter( "xLen", reverseLookupInfo != null ? reverseLookupInfo.XLen : (long)-1 );
            SoaResponse.AddParameter( "yLen", reverseLookupInfo != null ? reverseLookupInfo.YLen : (long)-1 );
        }

        /// <summary>
        /// Saves the lookup rectangle for the session. A missing parameter defaults to -1 and is
        /// passed on as is, because nothing here validates the values.
        /// </summary>
        [ServiceMethod("SetReverseKeysetLookupLocation")]
        [ServiceParameter("xPos", true, ServiceParameterDirection.In)]
        [ServiceParameter("yPos", true, ServiceParameterDirection.In)]
        [ServiceParameter("xLen", true, ServiceParameterDirection.In)]
        [ServiceParameter("yLen", true, ServiceParameterDirection.In)]
        internal void SetReverseKeysetLookupLocation()
        {
            long xPos = GetRequestProperty( "xPos", (long)-1 );
            long yPos = GetRequestProperty( "yPos", (long)-1 );
            long xLen = GetRequestProperty( "xLen", (long)-1 );
            long yLen = GetRequestProperty( "yLen", (long)-1 );

            ReverseKeysetLookupInfo.SetReverseKeysetLookupLocation( Session, xPos, yPos, xLen, yLen );
        }

        /// <summary>
        /// Returns the layout the current user selected for one layout context, or 0 when no
        /// selection has been saved.
        /// </summary>
        [ServiceMethod( "GetSelectedLayout" )]
        [ServiceParameter( "layoutContext", true, ServiceParameterDirection.In )]
        [ServiceParameter( "selectedLayout", true, ServiceParameterDirection.Out )]
        internal void GetSelectedLayout()
        {
            // The context arrives as a number and is cast to the enum. If it is missing it
            // defaults to Unknown, which the check below rejects.
            Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext layoutContext = (Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext)GetRequestProperty( "layoutContext", (long)Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.Unknown );

            if( layoutContext == Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.Unknown )
            {
                throw new ArgumentException( "GetSelectedLayout", "layoutContext cannot be unknown" );
            }

            // The selection is keyed by data source, user ID and context, so each user keeps a
            // separate choice for each context.
            Meldanix.Core.DocumentImagingLayout docImagingLayouts = Meldanix.Core.DocumentImagingLayout.GetSelectedLayoutByContext( Session.DataSourceName, Session.User.ID, layoutContext );

            SoaResponse.AddParameter( "selectedLayout", docImagingLayouts != null ? docImagingLayouts.SelectedLayout : 0L );
        }

        /// <summary>
        /// Saves the user's layout choice for one context. It rejects an Unknown context and a
        /// missing selectedLayout, which defaults to -1. Any other value, including 0, is saved.
        /// </summary>
        [ServiceMethod( "SetSelectedLayout" )]
        [ServiceParameter( "layoutContext", true, ServiceParameterDirection.In )]
        [ServiceParameter( "selectedLayout", true, ServiceParameterDirection.In )]
        internal void SetSelectedLayout()
        {
            Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext layoutContext = (Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext)GetRequestProperty( "layoutContext", (long)Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.Unknown );

            if( layoutContext == Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.Unknown )
            {
                throw new ArgumentException( "SetSelectedLayout", "layoutContext cannot be unknown" );
            }

            long selectedLayout = GetRequestProperty( "selectedLayout", (long)-1 );

            if( selectedLayout == -1 )
            {
                throw new ArgumentException( "SetSelectedLayout", "selectedLayout cannot be -1" );
            }

            Meldanix.Core.DocumentImagingLayout.SaveSelectedLayoutByContext( Session.DataSourceName, Session.User.ID, layoutContext, selectedLayout );
        }

        /// <summary>
        /// Moves the batches or document sets the scanning client skipped on to their next step.
        /// The batches parameter lists entries separated by ':', and each entry is either "BatchID"
        /// or "BatchID|DocSetID". For example, "12:15|7" skips the current step of batch 12 and
        /// routes document set 7 of batch 15.
        /// </summary>
        [ServiceMethod( "AdvanceBatchToNextQueue" )]
        [ServiceParameter( "batches", true, ServiceParameterDirection.In )]
        private void AdvanceBatchToNextQueue()
        {
            // This list is the permission check. A batch whose scan queue is not in it throws and
            // stops the loop, and entries handled before it stay advanced.
            ScanQueueList userScanQueues = ScanQueue.GetScanQueues( Session );

            string batches = GetRequestProperty( "batches", string.Empty );

            if (StringUtils.IsNullOrEmpty(batches))
            {
                return;
            }

            //need to override security for the batches and docsets skipped in the scanning client
            using( Session.Security.OverrideBatchQuerySecurityChecks() )
            {
                foreach( string batchInfo in batches.ToString().Split( ':' ) )
                {
                    //format of the batch will be BatchID|DocSetID of the batch and dosctset to route
                    string[] vals = batchInfo.Split( '|' );

                    // long.TryParse sets its output to 0 when parsing fails, so an unreadable part
                    // becomes 0, not -1. For example, "15|x" gives docSetID 0, and the whole of
                    // batch 15 is skipped forward.
                    long batchID = -1;
                    long docSetID = -1;
                    if( vals.Length == 1 )
                    {
                        long.TryParse( batchInfo, out batchID );
                    }
                    else if( vals.Length > 1 )
                    {
                        long.TryParse( vals[ 0 ], out batchID );
                        long.TryParse( vals[ 1 ], out docSetID );
                    }

                    if( batchID > -1 )
                    {
                        BatchScan batch = BatchScan.FromID( Session, batchID );

                        if( batch != null )
                        {
                            if( !userScanQueues.ContainsID( batch.ScanQueue.ID ) )
                            {
                                throw new SessionDoesNotHaveRightsException( string.Format( "User does not have permission to batch {0}", batchID ) );
                            }

                            // A missing, zero or unreadable document set ID means the entry refers
                            // to the whole batch. The skip is logged and then the batch's current
                            // step is skipped.
                            if( docSetID <= 0 )
                            {
                                batch.LogSkipBatchToNextStatusAction();
                                ScanProcessManager.SkipCurrentStep( Session, batch );
                            }
                            else if( docSetID > 0 )
                            {
                                // A document set is routed only if it exists and belongs to the
                                // batch named in the same entry. Otherwise the entry is ignored
                                // without an error, and so is an entry whose batch is not found.
                                BatchDocumentSet docSet = BatchDocumentSet.FromID( Session, docSetID );

                                if( docSet != null && docSet.BatchID == batchID )
                                {
                                    DocumentRouter.RouteDocumentSet( Session, docSet, true, true );
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reindexes one active document to a new document type and keywords. It checks the type,
        /// the document and the optional scan queue, takes an index lock, builds storage properties
        /// from the request and the queue settings, and returns the resulting document in "newdoc".
        /// If the lock cannot be taken, it returns only lockFailed.
        /// </summary>
        [ServiceMethod("ReindexDocument")]
        [ServiceParameter("documenttypeid", true, ServiceParameterDirection.In)]
        [ServiceParameter("itemnum", true, ServiceParameterDirection.In)]
        [ServiceParameter("kList", false, ServiceParameterDirection.In)]
        [ServiceParameter("ufKwds", false, ServiceParameterDirection.In)]
        [ServiceParameter("ddate", false, ServiceParameterDirection.In)]
        [ServiceParameter("sqId", false, ServiceParameterDirection.In)]
        [ServiceParameter("partiallyActive", false, ServiceParameterDirection.In)]
        [ServiceParameter("newdoc", false, ServiceParameterDirection.Out)]
        [ServiceParameter("lockFailed", false, ServiceParameterDirection.Out)]
        private void ReindexDocument()
        {
            // Declared outside the try block so the finally block can unlock it. It is reassigned
            // after a successful reindex, so the unlock then applies to the new document.
            Document old_doc = null;
            try {
                //parse request variables
                long doctypeid = Convert.ToInt64(SoaRequest["documenttypeid"]);
                long itemnum = GetRequestProperty( "itemnum", 0L );
                string comments = GetRequestProperty( "comments", string.Empty );
                GetRequestProperty( "revisionid", 0L );

                //get the DocumentType
                DocumentType type = DocumentType.GetDocumentTypes(Session).Find(doctypeid);

                // The type list is scoped to the session, so a null result is logged as an
                // access-rights failure.
                if (type == null)
                {
                    DiagnosticsLogger.WriteErrorMessage(string.Format("User '{0}' does not have access rights to the Document Type '{1}'.", Session.User.ToString(), doctypeid));
                    throw new InvalidOperationException(Strings.GetString("STR_RC_BATCHINDEXING_FAILED_TO_REINDEX"));
                }

                //get the Document
                old_doc = ItemCacher.GetDocument(Session, itemnum);

                if (old_doc == null)
                {
                    throw new InvalidOperationException(Strings.GetString("STR_RC_DOCUMENTDOESNOTEXIST"));
                }

                // Only an Active document can be reindexed, and any other status throws before a
                // lock is attempted.
                if (old_doc.Status != DocumentStatus.Active)
                {
                    throw new InvalidOperationException("Current document is not active.");
                }

                ScanQueue scanQueue = null;
                // The queue is optional. When an ID is given, it must be among the queues visible
                // to the session, or the reindex fails.
                long sqID = Convert.ToInt64(GetRequestProperty("sqId", 0L));

                if (sqID > 0)
                {
                    scanQueue = ScanQueue.GetScanQueues(Session).Where(sq => sq.ID == sqID).FirstOrDefault();
                    if (scanQueue == null)
                    {
                        DiagnosticsLogger.WriteErrorMessage(string.Format("User '{0}' does not have access rights to the Scan Queue '{1}'.", Session.User.ToString(), sqID));
                        throw new InvalidOperationException(Strings.GetString("STR_RC_BATCHINDEXING_FAILED_TO_REINDEX"));
                    }
                }

                DocumentLockStatus status;
                // Processing continues when the lock is obtained, and also when the lock status
                // reports a deleted document. Otherwise the client gets lockFailed=true and the
                // cached copy is evicted, so the next read fetches fresh state.
                if (!old_doc.TryLock(LockTypes.Index, out status) && status.Status != DocumentLock.DeletedDocument)
                {
                    SoaResponse.AddParameter("lockFailed", true);
                    ItemCacher.RemoveDocument(Session, itemnum);
                    return;
                }

                // ddate is an epoch value converted by Utility.EpochToDateTime, and -1, which is
                // also the default, means the current time.
                long maxDateTime = GetRequestProperty("ddate", -1L);
                DateTime date = maxDateTime != -1L ? Utility.EpochToDateTime(maxDateTime) : DateTime.Now;

                KeywordRecordList keywordRecordList = null;

                if (type != null)
                {
                    // An explicit keyword list takes precedence. Without one, keywords are built
                    // from the form data in ufKwds. If neither yields a list, keywordRecordList
                    // stays null.
                    ElementList kList = GetRequestElementList("kList");
                    if (kList == null)
                    {
                        kList = getUnityFormKeywordsAlongWithExtraKeywords(Session, type, old_doc, GetRequestElement("ufKwds"));
                    }

                    if (kList != null)
                    {
                        keywordRecordList = getKeywordRecordListFromElementList(Session, type, kList);
                    }
                }

                // The value is inverted: a request flagged partiallyActive gives 0, and a missing
                // or false flag gives 1. So the first branch below is the normal case.
                int partiallyActive = GetRequestProperty("partiallyActive", false) ? 0 : 1;

                StorageProvider sp = new StorageProvider(Session);
                DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                storageProperties.DocumentProperties.Document = old_doc;
                storageProperties.DocumentProperties.DocumentType = type;
                storageProperties.KeywordProperties.KeywordRecords = keywordRecordList;
                storageProperties.DocumentProperties.Comment = comments;
                storageProperties.SystemProperties.DocumentDate = date;
                // This flag survives only in the normal branch, because the partially active
                // branch assigns StorageOptions outright and replaces it.
                storageProperties.StorageOptions |= StorageOptions.IgnoreDefaultForUnconfiguredKeywords;

                // In the normal case the scan queue's settings decide whether the document is
                // added to the default folder and whether workflow starts. Without a queue, both
                // stay enabled.
                if (partiallyActive != 0)
                {
                    if (scanQueue != null)
                    {
                        if (!scanQueue.AutoFolder)
                        {
                            storageProperties.StorageOptions |= StorageOptions.DoNotAddToDefaultFolder;
                        }

                        if (!scanQueue.InitiateWorkflow)
                        {
                            storageProperties.StorageOptions |= StorageOptions.DoNotInitiateWorkflow;
                        }
                    }
                }
                else
                {
                    // For example, partiallyActive=true produces exactly these three flags: no
                    // workflow, no default folder and no auto keywords.
                    storageProperties.StorageOptions = StorageOptions.DoNotInitiateWorkflow | StorageOptions.DoNotAddToDefaultFolder | StorageOptions.DoNotApplyAutoKeywords;
                }

                // This runs after both branches, so a queue that does not log keyword changes
                // suppresses logging whether or not the document is partially active.
                if (scanQueue != null && scanQueue.LogKeywordModifications == false)
                {
                    storageProperties.StorageOptions |= StorageOptions.DoNotLogKeywordModifications;
                }

                Document newDocument = sp.ReindexDocument(storageProperties);
                old_doc = newDocument;

                SoaResponse.AddParameter("newdoc", GetDocumentAsElement(newDocument));
                // The cached copy of the old item number is evicted so later reads do not return
                // the pre-reindex document.
                ItemCacher.RemoveDocument(Session, itemnum);
            }
            finally
            {
                if (old_doc != null)
                {
                    old_doc.Unlock(LockTypes.Index);
                }
            }
        }

        /// <summary>
        /// Reports whether the current user holds, or can be automatically given, a scanning
        /// station license (tl) and an image scanner license (dl). A license that can only be
        /// auto-assigned counts as available.
        /// </summary>
        [ServiceMethod("HasNamedUserLicenseForImaging")]
        [ServiceParameter("tl", true, ServiceParameterDirection.Out)]
        [ServiceParameter("dl", true, ServiceParameterDirection.Out)]
        private void HasNamedUserLicenseForImaging()
        {
            User currentUser = Session.User;

            SoaResponse.AddParameter( "tl", currentUser.IsAssigned( ProductType.OIScanningStation ) || currentUser.IsAutoAssignable( ProductType.OIScanningStation ) );
            SoaResponse.AddParameter( "dl", currentUser.IsAssigned( ProductType.OIImageScanner ) || currentUser.IsAutoAssignable( ProductType.OIImageScanner ) );
        }

        /// <summary>
        /// Reports in "l" whether the barcode separation product is licensed for the session's data
        /// source.
        /// </summary>
        [ServiceMethod("IsBarcodeRecognitionServerLicensed")]
        [ServiceParameter("l", true, ServiceParameterDirection.Out)]
        private void IsBarcodeRecognitionServerLicensed()
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(Session.DataSourceName);
            lm.IsProductLicensed(ProductType.OIBarcodeSeparationDivider);
            SoaResponse.AddParameter("l", lm.IsProductLicensed(ProductType.OIBarcodeSeparationDivider));
        }

        /// <summary>
        /// Finds every keyset data row that matches the primary keyword value and returns each row
        /// as a KeysetElementCollection element. Each element holds a Keywords list with the ID,
        /// localized label, data type, currency format and value, along with the keyset's
        /// ExpandAllMatches setting.
        /// </summary>
        [ServiceMethod("ExpandAutofillKeyset")]
        [ServiceParameter("keysetID", true, ServiceParameterDirection.In)]
        [ServiceParameter("primaryKeywordValue", true, ServiceParameterDirection.In)]
        [ServiceParameter("foundKeywordSets", true, ServiceParameterDirection.Out)]
        [ServiceParameter("expandAllMatches", true, ServiceParameterDirection.Out)]
        public void ExpandAutofillKeyset()
        {
            long keysetID = GetRequestProperty("keysetID", (long)-1);
            Core.Session session = Session;

            Meldanix.Core.Keyset keyset = Meldanix.Core.Keyset.GetKeysets(session.DataSourceName).Find(keysetID);
            string val = GetRequestProperty("primaryKeywordValue", string.Empty);

            // The results object is disposed when the using block ends, so all rows are read and
            // turned into elements inside it.
            using (Core.KeysetDataResults results = keyset.FindData(session, val))
            {
                ElementList kSetList = new ElementList("Keysets");

                foreach (Meldanix.Core.KeysetData data in results)
                {
                    Element elem = new Element("KeysetElementCollection");
                    ElementList kList = new ElementList("Keywords");

                    foreach (Core.KeysetValue kVal in data.KeysetValues)
                    {
                        Meldanix.Common.Core.Keywords.Keyword keyword = kVal.CreateKeyword();
                        Element kElem = new Element("keyword");
                        kElem["ID"] = keyword.KeywordType.ID;
                        kElem["label"] = keyword.KeywordType.NameLocalized;
                        kElem["Type"] = (long)keyword.KeywordType.DataType;

                        // A blank keyword keeps its localized text, while a filled one uses the
                        // raw value converted with the invariant culture, so the client gets a
                        // culture-neutral format.
                        string convertedValue = keyword.GetLocalizedString();
                        if (!keyword.IsBlank)
                        {
                            convertedValue = MeldanixConvert.ConvertToStringInvariantCulture(keyword.RawValue);
                        }

                        // Decimal types have their '.' replaced with '|', so "12.50" is sent as
                        // "12|50". Dates keep only the text before the first space, which drops
                        // any time part.
                        switch (keyword.KeywordType.DataType)
                        {
                            case KeywordDataType.Currency:
                            case KeywordDataType.FloatingPoint:
                            case KeywordDataType.SpecificCurrency:
                                convertedValue = Regex.Replace(convertedValue, @"\.", "|");
                                break;
                            case KeywordDataType.Date:
                                convertedValue = convertedValue.Split(' ')[0];
                                break;
                            default:
                                break;
                        }

                        kElem["CurrencyFormat"] = keyword.CurrencyFormatID;
                        kElem["Value"] = convertedValue;
                        kList.AddFast(kElem);
                    }

                    elem.Properties.Add("KeywordElementCollection", kList);
                    kSetList.AddFast(elem);
                }

                SoaResponse.AddParameter("foundKeywordSets", kSetList);
                SoaResponse.AddParameter("expandAllMatches", keyset.ExpandAllMatches);
            }
        }

        /// <summary>
        /// Refreshes the current document of the session's current index process. dID only gates
        /// the call: it must be positive, but its value is not passed on.
        /// </summary>
        [ServiceMethod("UpdateIndexProcessCurrentDocument")]
        [ServiceParameter("dID", true, ServiceParameterDirection.In)]
        private void UpdateIndexProcessCurrentDocument()
        {
            long docId = GetRequestProperty( "dID", (long)-1 );

            BatchScanningIndexing.ProcessServiceHelper sh = new BatchScanningIndexing.ProcessServiceHelper( Session, false );

            if (docId > 0 && sh.CurrentIndexProcess != null)
            {
                sh.CurrentIndexProcess.RefreshCurrentDocument( );
            }
        }

        /// <summary>
        /// Returns the document with the given ID as "newdoc". A missing or non-positive ID adds no
        /// output at all.
        /// </summary>
        [ServiceMethod("GetDocumentInfo")]
        [ServiceParameter("docID", true, ServiceParameterDirection.In)]
        [ServiceParameter("newdoc", false, ServiceParameterDirection.Out)]
        private void GetDocumentInfo()
        {
            long docID = GetRequestProperty("docID", -1L);
            if (docID > 0)
            {
                Document newDocument = Document.FromID(Session, docID);
                SoaResponse.AddParameter("newdoc", GetDocumentAsElement(newDocument));
            }
        }

        /// <summary>
        /// Pending changes in the session's current index process are committed before its
        /// documents are reloaded, so the reload reads the committed state and does not discard
        /// those edits.
        /// </summary>
        [ServiceMethod("ReloadDocsInCurrentIndexProcess")]
        private void ReloadDocsInCurrentIndexProcess()
        {
            BatchScanningIndexing.ProcessServiceHelper sh = new BatchScanningIndexing.ProcessServiceHelper( Session, false );

            if( sh.CurrentIndexProcess != null )
            {
                sh.CurrentIndexProcess.CommitChangesMadeInCurrentIndexProcess( );

                sh.CurrentIndexProcess.ReloadDocumentsInCurrentIndexProcess( );
            }
        }

        /// <summary>
        /// Finds the next batch or document set the user can work on and locks it, then returns at
        /// most one element in "docset". All inputs default to -1. One search works on whole
        /// batches and the other on document sets, and which of them run depends on the number of
        /// queues, status, scanqueueid, statusstep and the queue's CustomScanProcess setting.
        /// </summary>
        [ServiceMethod("GetNextUnlockedBatch")]
        [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
        [ServiceParameter("docsetid", false, ServiceParameterDirection.In)]
        [ServiceParameter("actionnum", false, ServiceParameterDirection.In)]
        [ServiceParameter("scanqueueid", false, ServiceParameterDirection.In)]
        [ServiceParameter("statusstep", false, ServiceParameterDirection.In )]
        [ServiceParameter("status", false, ServiceParameterDirection.In)]
        [ServiceParameter("substatus", false, ServiceParameterDirection.In)]
        [ServiceParameter("docset", false, ServiceParameterDirection.Out)]
        private void GetNextUnlockedBatch()
        {
            long actionnum = GetRequestProperty("actionnum", -1L);
            long docsetid = GetRequestProperty("docsetid", -1L);
            long batchNum = GetRequestProperty("batchnum", -1L);
            long scanqueueid = GetRequestProperty("scanqueueid", -1L);
            long statusstep = GetRequestProperty("statusstep", -1L);
            long status = GetRequestProperty("status", -1L);
            long substatus = GetRequestProperty("substatus", -1L);

            // A given scan queue ID narrows the search to that one queue. Otherwise the search
            // uses every queue displayed for the user's workstation.
            ScanQueueList sql = new ScanQueueList();

            if (scanqueueid > 0)
            {
                sql.Add(ScanQueue.GetScanQueues(Session).Find(scanqueueid));
            }
            else
            {
                sql = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
            }

            ElementList dsElem = new ElementList("docset");
            Meldanix.Core.Batch.BatchScan batch = null;
            Meldanix.Core.Batch.Routing.BatchDocumentSet docSet = null;

            // The batch search runs for several queues when no status is given, or when a status
            // is given without a queue or a step. It also runs for a single queue without a custom
            // scan process. With several queues and no status, both this search and the one below
            // run.
            if ((sql.Count > 1 && (status == -1 || (status != -1 && scanqueueid == -1 && statusstep == -1))) ||
                (sql.Count == 1 && !sql.First().CustomScanProcess))
            {
                bool gotLock = false;
                batch = BatchScan.GetNextUnlockedBatch(Session, sql, batchNum, (BatchDocumentAction)(int)actionnum, status);
                if (batch != null)
                {
                    Meldanix.Core.Batch.BatchLockStatus lockStatus = null;
                    gotLock = batch.TryLock(Meldanix.Common.Core.LockType.Modify, out lockStatus);

                    // When the lock fails, the search moves on from the failed batch. It stops
                    // with null when the search returns no batch or arrives back at the batch the
                    // request started from.
                    while (gotLock == false && batch != null)
                    {
                        batch = BatchScan.GetNextUnlockedBatch(Session, sql, batch.ID, (BatchDocumentAction)(int)actionnum, status);
                        if (batch != null)
                        {
                            if (batch.ID == batchNum)
                            {
                                batch = null;
                            }
                            else
                            {
                                gotLock = batch.TryLock(Meldanix.Common.Core.LockType.Modify, out lockStatus);
                            }
                        }
                    }
                }
            }

            // The document set search runs for several queues when no status is given, or when a
            // status comes with both a queue and a step. It also runs for a single queue that has
            // a custom scan process.
            if ((sql.Count > 1 && (status == -1 || (status != -1 && scanqueueid != -1 && statusstep != -1))) ||
                (sql.Count == 1 && sql.First().CustomScanProcess))
            {
                bool gotLock = false;
                docSet = Meldanix.Core.Batch.Routing.BatchDocumentSet.GetNextUnlockedDocSet(Session, sql, actionnum, batchNum, docsetid, statusstep, substatus);
                if (docSet != null)
                {
                    Meldanix.Core.LockableItem lockStatus = null;
                    gotLock = docSet.TryLock(Session, out lockStatus);
                    // This works like the batch loop, except that it moves on from the failed
                    // set's batch and set IDs and stops only when both match the starting pair.
                    while (gotLock == false && docSet != null)
                    {
                        docSet = Meldanix.Core.Batch.Routing.BatchDocumentSet.GetNextUnlockedDocSet(Session, sql, actionnum, docSet.BatchID, docSet.DocumentSetID, statusstep, substatus);
                        if (docSet != null)
                        {
                            if (docSet.BatchID == batchNum && docsetid == docSet.DocumentSetID)
                            {
                                docSet = null;
                            }
                            else
                            {
                                gotLock = docSet.TryLock(Session, out lockStatus);
                            }
                        }
                    }
                }
            }

            // When nothing can be locked, the response carries no docset parameter.
            if (batch == null && docSet == null)
            {
                return;
            }

            if (batch != null && docSet != null)
            {
                //server does not handle ids asc/desc ordering that the client allows. Therefore, prefer the lowest ID of either the batch or docSet if the return values come back as different.
                long preferredIdRetrieval = new long[] { batch.ID, docSet.BatchID }
                    .OrderBy(n => n)
                    .OrderBy(n => n < batchNum)
                    .First();
                // The candidate that is not returned is unlocked so it is not left locked when
                // nobody is working on it.
                if (batch.ID != preferredIdRetrieval)
                {
                    batch.TryUnlock(Meldanix.Common.Core.LockType.Modify);
                    batch = null;
                }
                else
                {
                    docSet.TryUnlock(Session);
                    docSet = null;
                }
            }

            if (batch != null)
            {
                dsElem.AddFast(CreateBatchScanElement(sql, batch));
            }
            else if (docSet != null)
            {
                dsElem.AddFast(CreateDocSetElement(docSet));
            }

            SoaResponse.AddParameter("docset", dsElem);
        }

        /// <summary>
        /// Returns false when the batch ID does not resolve to a batch. Otherwise the decision is
        /// left to the overload that takes a BatchScan.
        /// </summary>
        private bool CanMoveBatchDocuments(long batchID)
        {
            BatchScan batch = BatchScan.FromID(Session, batchID);

            if(batch == null)
            {
                return false;
            }
            return CanMoveBatchDocuments(batch);
        }

        /// <summary>
        /// Documents can be moved only when the batch is not in error, deleted, exported, committed
        /// or locked after a failed commit, and is not pending commit. A blocked status is written
        /// to the trace log, while a pending commit is written to the error viewer.
        /// </summary>
        private bool CanMoveBatchDocuments(BatchScan batch)
        {
            if (batch.Status == BatchStatus.Error ||
                batch.Status == BatchStatus.Deleted ||
                batch.Status == BatchStatus.Exported ||
                batch.Status == BatchStatus.Committed ||
                batch.Status == BatchStatus.LockedBecauseBatchCommitFailed)
            {
                TraceLogWriter.Write(string.Format("Batch {0} has a status of {1}. Documents cannot be moved", batch.ID, batch.Status.ToString()));
                return false;
            }

            if( PendingCommitBatch.FromID( Session, batch.ID ) != null )
            {
                ErrorViewerWriter.WriteMessage( string.Format( "Batch {0} is pending commit. Documents cannot be moved", batch.ID ) );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a "barcode" element holding the barcode's type name, value and X and Y position.
        /// </summary>
        private Element getBarcodeElement(BarcodeData barcodeData)
        {
            Element barElem = new Element("barcode");
            barElem.SetProperty("Type", barcodeData.BarcodeTypeName);
            barElem.SetProperty("Value", barcodeData.BarcodeValue);
            barElem.SetProperty("XPos", barcodeData.XPosition);
            barElem.SetProperty("YPos", barcodeData.YPosition);
            return barElem;
        }

        /// <summary>
        /// Unpacks templateID, revNum and kXmlData from the form element, using 0, 0 and an empty
        /// string for any property that is absent. A null element gives a null list, which
        /// ReindexDocument treats as "no keywords".
        /// </summary>
        public static ElementList getUnityFormKeywordsAlongWithExtraKeywords(Core.Session session, Core.DocumentType docType, Core.Document document, Element unityFormKeywordData)
        {
            if (unityFormKeywordData == null)
            {
                return null;
            }

            return getUnityFormKeywordsAlongWithExtraKeywords(session, docType, document,
                unityFormKeywordData.ContainsProperty("templateID") ? Convert.ToInt64(unityFormKeywordData.GetProperty("templateID")) : 0,
                unityFormKeywordData.ContainsProperty("revNum") ? Convert.ToInt64(unityFormKeywordData.GetProperty("revNum")) : 0,
                unityFormKeywordData.ContainsProperty("kXmlData") ? Convert.ToString(unityFormKeywordData.GetProperty("kXmlData")) : String.Empty);
        }

        /// <summary>
        /// Returns null unless there is XML data and a positive template ID. Otherwise it parses
        /// the form keywords and, when a document is given, appends the elements
        /// GetAdditionalKeywordElementList returns for that document's current keyword records.
        /// </summary>
        private static ElementList getUnityFormKeywordsAlongWithExtraKeywords(Core.Session session, Core.DocumentType docType, Core.Document document, long templateId, long revNum, string xmlData)
        {
            ElementList eList = null;

            if (StringUtils.IsNotNullOrEmpty(xmlData) && templateId > 0)
            {
                eList = getKeywordsFromXmlData(session, xmlData, templateId, revNum);

                if (document != null)
                {
                    foreach (Element elem in GetAdditionalKeywordElementList(docType, document.KeywordRecords, eList))
                    {
                        eList.AddFast(elem);
                    }
                }
            }
            return eList;
        }
    }
}
