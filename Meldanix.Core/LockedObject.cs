/*
 * Turns lock records from three sources (generic lock keys, document checkouts and workflow
 * work-item keys) into one flat LockedObject shape, then lists them and removes them through
 * LockableItemDataAccess. A static table built once during type initialization maps each
 * registered LockType to a resource-string key for its display name and to a resolver that looks
 * up a readable name for the locked item. GetAllLocks uses the lock-administration privilege to
 * choose between every lock and only the caller's locks. The RemoveLock overloads all end in the
 * one that rebuilds a LockedObject from raw values and passes it to the data layer.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Forms;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Forms;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Snapshot of one lock whose properties all have private setters, so values come only from the
    /// factory methods or from the raw-value RemoveLock overload.
    /// </summary>
    public class LockedObject
    {
        /// <summary>
        /// Only AttachDetailHandlerForLockType fills this, during type initialization; static field
        /// initializers run before the static constructor body, so the dictionary already exists
        /// when registration starts.
        /// </summary>
        private static Dictionary<LockType, string> stringConstants = new Dictionary<LockType, string>();

        /// <summary>
        /// For example, a DISKGROUP lock looks up the STR_RC_DISKGROUP resource, while a type with
        /// no registration shows its enum member name.
        /// </summary>
        public string GetLocalizedNameForLockType(Session session)
        {
            return stringConstants.ContainsKey(Type) ? Localization.Strings.GetString(stringConstants[Type]) : Type.ToString();
        }

        /// <summary>
        /// Because this delegates to ResolveDetailForObject, a failing resolver never raises an
        /// exception to the caller.
        /// </summary>
        public string GetDetail(Session session) => ResolveDetailForObject(session);

        #region resolvers

        /// <summary>
        /// Holds one resolver per lock type, taking the session and the lock; its keys always match
        /// stringConstants because both entries are added together.
        /// </summary>
        private static Dictionary<LockType, Func<Session, LockedObject, string>> detailHandlers =
            new Dictionary<LockType, Func<Session, LockedObject, string>>();

        /// <summary>
        /// Several types can share one resolver, as PROCESS_LOCK, AUTO_FEED and EXCLUSIVE_VIEW do.
        /// Listing one LockType twice would throw during type initialization and leave LockedObject
        /// unusable.
        /// </summary>
        static LockedObject()
        {
            // call resolvers for models that must be handled with more specialized resolution

            AttachDetailHandlerForLockType(LockType.DOC_CHECKOUT, "STR_RC_DOCUMENT", ResolveDocCheckoutDetail);
            AttachDetailHandlerForLockType(LockType.DISKGROUP, "STR_RC_DISKGROUP", ResolveDiskgroupDetail);
            AttachDetailHandlerForLockType(LockType.BATCH, "STR_RC_SCANBATCH", ResolveBatchDetail);
            AttachDetailHandlerForLockType(LockType.LIFE_CYCLE, "STR_RC_LIFE_CYCLE", ResolveLifeCycle);
            AttachDetailHandlerForLockType(LockType.PROCESS_LOCK, "STR_RC_PROCESS_LOCK", GetWorkflowObjectName);
            AttachDetailHandlerForLockType(LockType.MARKUPITEM, "STR_RC_MARKUPITEM", ResolveMarkupItemDetail);
            AttachDetailHandlerForLockType(LockType.AUTO_FEED, "STR_RC_AUTO_FEED", GetWorkflowObjectName);
            AttachDetailHandlerForLockType(LockType.EXCLUSIVE_VIEW, "STR_RC_EXCLUSIVE_VIEW", GetWorkflowObjectName);
            AttachDetailHandlerForLockType(LockType.GI_REPORT, "STR_RC_GI_REPORT", ResolveGIReport);
            AttachDetailHandlerForLockType(LockType.ROI_REQUEST, "STR_RC_ROI_REQUEST", ResolveROIRequest);
            AttachDetailHandlerForLockType(LockType.ROI_REQUEST_PACKET, "STR_RC_ROI_REQUEST_PACKET", ResolveROIRequestPacket);
            AttachDetailHandlerForLockType(LockType.RS_DASHBOARDCATEGORY, "STR_RC_RS_DASHBOARDCATEGORY", GetDashboardCategoryName);
            AttachDetailHandlerForLockType(LockType.RS_DASHBOARD, "STR_RC_RS_DASHBOARD", GetReportingItemName);
            AttachDetailHandlerForLockType(LockType.RS_DATAPROVIDER, "STR_RC_RS_DATAPROVIDER", GetRptDataProviderName);
            AttachDetailHandlerForLockType(LockType.RSCONFIG, "STR_RC_RSCONFIG", GetRSConfigurationDetail);
            AttachDetailHandlerForLockType(LockType.REPORT, "STR_RC_REPORT", GetReportingItemName);
            AttachDetailHandlerForLockType(LockType.SCHEDULER_JOB, "STR_RC_SCHEDULER_JOB", GetSchedulerJobName);
            AttachDetailHandlerForLockType(LockType.NOTIFICATION, "STR_RC_NOTIFICATION", ResolveNotification);
            AttachDetailHandlerForLockType(LockType.SCAN_PROCESS, "STR_SCAN_PROCESS", ResolveScanProcessDetail);
            AttachDetailHandlerForLockType(LockType.DOCUMENT_SET, "STR_DOCUMENT_SET", ResolveDocumentSetDetail);
            AttachDetailHandlerForLockType(LockType.WV_MOBILE_APP_V2, "STR_OS_RPTV_NEW_MOBILEAPP", ResolveWVMobileAppDetail);
            AttachDetailHandlerForLockType(LockType.DICOM_THUMBNAIL_RETRIEVAL, "STR_RC_DICOM_THUMBNAIL_RETRIEVAL_TASKPROVIDER_NAME", ResolveDICOMThumbnailRetrievalJobItem);
            AttachDetailHandlerForLockType(LockType.DOCUMENT_DISTRIBUTION_REQUEST, "STR_RC_DISTRIBUTION_REQUEST", GetDistributionInfo);
            AttachDetailHandlerForLockType(LockType.UFORMS_FORMTEMPLATE, "STR_UC_FORMS_FORMTEMPLATE", ResolveFormTemplateCheckoutDetail);
        }

        /// <summary>
        /// The handler is added before the string key and both use Add, so a duplicate type throws
        /// at the first Add and neither table gets a second entry.
        /// </summary>
        private static void AttachDetailHandlerForLockType(LockType type, string stringConstant, Func<Session, LockedObject, string> handler)
        {
            detailHandlers.Add(type, handler);
            stringConstants.Add(type, stringConstant);
        }

        /// <summary>
        /// Looks up the document name through the markup item whose ID is stored in ItemId.
        /// </summary>
        private static string ResolveMarkupItemDetail(Session session, LockedObject obj) => Markup.DocNameFromMarkup(session, obj.ItemId);

        private static string ResolveDocCheckoutDetail(Session session, LockedObject obj)
        {
            // The override returned here lasts only for the using block, so it ends when the name
            // is returned or when the lookup throws.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // Any exception from this lookup is caught in ResolveDetailForObject, which then
                // keeps the enum name.
                return Document.FromID(session, obj.ItemId).Name;
            }
        }

        private static string ResolveDiskgroupDetail(Session session, LockedObject obj)
        {
            // Builds a new data-access object on each call from the session's data source name.
            IDiskgroupDataAccess dataAccess = new DiskgroupDataAccess(session.DataSourceName);

            return dataAccess.GetDiskgroup(obj.ItemId).Name;
        }

        private static string ResolveFormTemplateCheckoutDetail(Session session, LockedObject obj)
        {
            // Creates the repository on each call, then formats the template's ID and localized
            // title into the checkout-name resource.
            FormTemplateRepository repo = new FormTemplateRepository(session);

            UnityForm formTemplate = repo.GetFormTemplateByID(obj.ItemId);

            return Localization.Strings.GetString("STR_UFORM_TEMPLATE_CHECKOUTNAME", formTemplate.ID, formTemplate.TitleLocalized);
        }

        private static string ResolveBatchDetail(Session session, LockedObject obj)
        {
            // Uses the same scoped-override pattern as the document checkout resolver, applied to
            // batch queries.
            using (session.Security.OverrideBatchQuerySecurityChecks())
            {
                return BatchScan.FromID(session, obj.ItemId).Name;
            }
        }

        /// <summary>
        /// Gets the registered scan-process service, creates an instance for this session and reads
        /// the active process name by ItemId.
        /// </summary>
        private static string ResolveScanProcessDetail(Session session, LockedObject obj) 
            => ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetActiveScanProcessByID(obj.ItemId).ProcessName;

        private static string ResolveDocumentSetDetail(Session session, LockedObject obj)
        {
            BatchDocumentSet batchDocumentSet = BatchDocumentSet.FromID(session, obj.ItemId);
            // The null-conditional chain means a missing document set or status step passes null
            // for both the step name and the step ID, instead of throwing here.
            return Localization.Strings.GetString("STR_RC_DOCUMENT_SET_AT_STEP", batchDocumentSet?.StatusStep?.Name, batchDocumentSet?.StatusStep?.ID);
        }

        private static string ResolveLifeCycle(Session session, LockedObject obj)
        {
            // LockContext(session) copies the session, user and workstation IDs and the data
            // source name for the data-access object.
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));

            return dataAccess.GetLifeCycleName(obj.ItemId);
        }

        private static string ResolveNotification(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));

            return dataAccess.GetNotificationName(obj.ItemId);
        }

        /// <summary>
        /// For a lock built from a WorkItemLockKey, IsWorkflowLock is true and this returns null,
        /// so GetDetail returns null rather than the enum name. Other locks treat ItemId as a
        /// document ID.
        /// </summary>
        private static string GetWorkflowObjectName(Session session, LockedObject obj)
            => obj.IsWorkflowLock ? null : Document.FromID(session, obj.ItemId).Name;

        private static string ResolveGIReport(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetGIReportName(obj.ItemId);
        }

        private static string ResolveROIRequest(Session session, LockedObject obj)
        {
            // Appends the raw ID straight after the localized label; for example, ItemId 42 gives
            // the label text followed directly by 42.
            return Localization.Strings.GetString("STR_RC_ROI_REQUEST_ID") + obj.ItemId.ToString();
        }

        private static string ResolveROIRequestPacket(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            // A packet lock stores the packet ID, so the owning request ID is fetched first; both
            // go into the format string, packet ID first.
            long requestID = dataAccess.GetROIRequestIDForPacket(obj.ItemId);
            return Localization.Strings.GetString("STR_RC_ROI_REQUEST_PAKET_ID", obj.ItemId, requestID);
        }

        private static string GetDashboardCategoryName(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            // Passes the current session user's ID, not the lock holder's UserId, to the name
            // lookup.
            return dataAccess.GetDashboardCategoryName(obj.ItemId, session.User.ID);
        }

        private static string GetReportingItemName(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            // RS_DASHBOARD and REPORT both use this resolver; like the category lookup, it passes
            // the viewing user's ID.
            return dataAccess.GetReportingItemName(obj.ItemId, session.User.ID);
        }

        private static string GetRptDataProviderName(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetRptDataProviderName(obj.ItemId, session.User.ID);
        }

        private static string GetRSConfigurationDetail(Session session, LockedObject obj)
        {
            // This returns null, so GetDetail for RSCONFIG locks returns null rather than the enum
            // name.
            return null;
        }

        private static string ResolveTPSUserScript(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetTPSUserScriptName(obj.ItemId);
        }

        private static string ResolveWVMobileAppDetail(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetWVMobileAppName(obj.ItemId);
        }

        private static string GetSchedulerJobName(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetSchedulerJobName(obj.ItemId);
        }
        
        private static string ResolveDICOMThumbnailRetrievalJobItem(Session session, LockedObject obj)
        {
            // Uses the same label-plus-ID concatenation as ResolveROIRequest.
            return Localization.Strings.GetString("STR_RC_DICOM_THUMBNAIL_RETRIEVAL_JOB_ID") + obj.ItemId.ToString();
        }

        private static string GetDistributionInfo(Session session, LockedObject obj)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetDistributionInfo(obj.ItemId);
        }
        #endregion // resolvers

        /// <summary>
        /// Starts from the enum name and replaces it only when a resolver is registered and returns
        /// without throwing. An exception leaves the enum name, while a null result replaces it
        /// with null.
        /// </summary>
        private string ResolveDetailForObject(Session session)
        {
            string baseObj = Type.ToString();

            if (detailHandlers.ContainsKey(Type))
            {
                try
                {
                    baseObj = detailHandlers[Type].Invoke(session, this);
                }
                catch { }
            }

            return baseObj;
        }

        /// <summary>
        /// Only document checkouts set this; other sources leave it at zero unless a value is
        /// passed to the raw RemoveLock overload.
        /// </summary>
        public long DocRevisionId { get; private set; }

        /// <summary>
        /// Only a LockKey fills this; checkout and work-item locks leave it at zero.
        /// </summary>
        public long WorkstationId { get; private set; }

        public long UserId { get; private set; }

        public string GetUserName(Session session)
        {
            // Looks up the lock holder by UserId in the session's data source; if the user is
            // null, the result is an empty string.
            User user = User.FromID(session.DataSourceName, UserId);
            return user != null ? user.DisplayName : string.Empty;
        }

        public DateTime CheckOutTime { get; private set; }

        /// <summary>
        /// Drives both the localized name and the detail resolution; document checkouts always get
        /// DOC_CHECKOUT.
        /// </summary>
        public LockType Type { get; private set; }

        /// <summary>
        /// What this holds depends on the source: the lock key number, the checked-out document ID,
        /// or the work item's LockKeyID.
        /// </summary>
        public long ItemId { get; private set; }

        public bool IsDocCheckout { get; private set; }

        /// <summary>
        /// True only for objects built from a WorkItemLockKey or passed as true to the raw
        /// RemoveLock overload; it also makes GetWorkflowObjectName return null.
        /// </summary>
        public bool IsWorkflowLock { get; private set; }

        public long ProductType { get; private set; }

        public long SessionId { get; private set; }

        /// <summary>
        /// This field, ContentType and QueueID are filled only from a WorkItemLockKey; other
        /// sources leave them at zero.
        /// </summary>
        public long ItemTypeID { get; private set; }

        public long ContentType { get; private set; }

        public long QueueID { get; private set; }

        /// <summary>
        /// Used only by the object initializer in the raw-value RemoveLock overload.
        /// </summary>
        private LockedObject() { }

        /// <summary>
        /// Generic lock keys leave DocRevisionId and the workflow-only fields at zero.
        /// </summary>
        private LockedObject(LockKey key)
        {
            this.UserId = key.UserID;
            this.ItemId = key.KeyID;
            this.CheckOutTime = key.Time;
            this.IsDocCheckout = false;
            this.Type = key.Type;
            this.SessionId = key.SessionID;
            this.WorkstationId = key.WorkstationID;
            this.ProductType = key.ProductType;
            this.IsWorkflowLock = false;
        }

        /// <summary>
        /// A checkout carries no workstation or product type, so those stay at zero.
        /// </summary>
        private LockedObject(DocCheckout checkout)
        {
            this.UserId = checkout.UserID;
            this.ItemId = checkout.DocumentID;
            this.CheckOutTime = checkout.LockTime;
            this.IsDocCheckout = true;
            this.Type = LockType.DOC_CHECKOUT;
            this.DocRevisionId = checkout.DocumentRevisionID;
            this.SessionId = checkout.SessionID;
            this.IsWorkflowLock = false;
        }

        /// <summary>
        /// A work-item lock leaves the workstation, product type and revision at zero; its content
        /// type is converted to long.
        /// </summary>
        private LockedObject(WorkItemLockKey workitemkey)
        {
            this.UserId = workitemkey.UserID;
            this.ItemId = workitemkey.LockKeyID;
            this.CheckOutTime = workitemkey.LockTime;
            this.IsDocCheckout = false;
            this.Type = workitemkey.LockType;
            this.SessionId = workitemkey.SessionID;
            this.IsWorkflowLock = true;
            this.ItemTypeID = workitemkey.LockKeyClassID;
            this.ContentType = Convert.ToInt64(workitemkey.WFLockContentType);
            this.QueueID = workitemkey.QueueID;
        }

        /// <summary>
        /// Every constructor is private, so these three factories are the public way to build a
        /// LockedObject from a stored lock.
        /// </summary>
        public static LockedObject FromLockKey(LockKey key)
        {
            return new LockedObject(key);
        }

        public static LockedObject FromDocCheckout(DocCheckout checkout)
        {
            return new LockedObject(checkout);
        }

        public static LockedObject FromWorkItemLockKey(WorkItemLockKey workitemkey)
        {
            return new LockedObject(workitemkey);
        }

        public static LockedObjectList GetAllLocks(Session session)
        {
            // Users holding DB_LOCK_ADMINISTRATION see every lock; everyone else gets whatever the
            // data layer returns for their own session.
            bool hasAccess = HasAccessToLockAdministration(session);
            return hasAccess ? GetAllLockedObjects(session) : GetMyLockedObjects(session);
        }

        public static LockedObjectList GetMyAbandonedLocks(Session session)
        {
            // The data layer decides which locks count as abandoned; this method only supplies the
            // session context.
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetMyAbandonedLockedObjects(session);
        }

        private static bool HasAccessToLockAdministration(Session session) => User.AccessPermissions(session, ClientPrivilege.DB_LOCK_ADMINISTRATION);

        private static LockedObjectList GetAllLockedObjects(Session session)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetLockedObjects();
        }

        private static LockedObjectList GetMyLockedObjects(Session session)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            return dataAccess.GetLockedObjects(session);
        }

        /// <summary>
        /// Removes a lock from the database.  This is an unchecked method.
        /// </summary>
        public static void RemoveLock(Session session, bool isdoccheckout, bool isworkflowlock, long revisionid, long sessionid, long workstationid, long producttype, long itemtypeid, long contenttype, long queueid, long key, long keytype, long userid)
        {
            LockableItemDataAccess dataAccess = new LockableItemDataAccess(new LockContext(session));
            // Rebuilds a LockedObject from raw values; keytype becomes Type through a direct enum
            // cast.
            LockedObject lockedObject = new LockedObject
            {
                SessionId = sessionid,
                IsDocCheckout = isdoccheckout,
                DocRevisionId = revisionid,
                WorkstationId = workstationid,
                ProductType = producttype,
                ItemTypeID = itemtypeid,
                ContentType = contenttype,
                QueueID = queueid,
                ItemId = key,
                Type = (LockType)keytype,
                UserId = userid,
                IsWorkflowLock = isworkflowlock,
            };
            dataAccess.RemoveLock(lockedObject);
        }

        public static void RemoveLock(Session session, long objectId, LockType lockType)
        {
            // Searches only the locks this session can see through GetAllLocks and takes the first
            // match on both ID and type. If nothing matches, nothing is removed and no error is
            // raised.
            LockedObject lockedObject = GetAllLocks(session).Find(a => a.ItemId == objectId && a.Type == lockType);
            if (lockedObject != null)
            {
                RemoveLock(session, lockedObject);
            }
        }

        public static void RemoveLock(Session session, LockedObject lockedObject)
        {
            // Unpacks the object into the raw-value overload, converting Type to long; that
            // overload casts it back to LockType.
            RemoveLock(session, lockedObject.IsDocCheckout, lockedObject.IsWorkflowLock, lockedObject.DocRevisionId, lockedObject.SessionId,
                lockedObject.WorkstationId, lockedObject.ProductType, lockedObject.ItemTypeID, lockedObject.ContentType, lockedObject.QueueID,
                lockedObject.ItemId, (long)lockedObject.Type, lockedObject.UserId);
        }

    }

    /// <summary>
    /// Plain list type that the data layer returns and that RemoveLock searches with Find.
    /// </summary>
    public class LockedObjectList : List<LockedObject> { }
}
