/*
 * Reads and writes the document transfer tables for the listener side: site records keyed by
 * server id, send queue packages, package configuration, site-to-package links, queue status and
 * the per-send detail log. Every query is built once as a static IQuery whose bare Value
 * placeholders are filled, in order, by the arguments given at execution, and each access opens a
 * fresh data operation through NewDataOperation. Status changes go through UpdatePackageStatus,
 * which writes only when the status differs and then dispatches a SendQueueNotifier using the
 * session kept by the session-based constructor. UpdatePackages couples each status change with an
 * optional detail log entry whose sequence number follows the last one stored for that send.
 */
using Meldanix.Core.Applications.DocumentTransfer;
using Meldanix.Core.Applications.DocumentTransfer.Data;
using Meldanix.Core.Applications.DocumentTransfer.Notifications;
using Meldanix.Core.Notifications;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.DocumentTransfer.Data
{
    /// <summary>
    /// Stateless apart from the optional session; every method runs its own queries and holds no
    /// cached rows between calls.
    /// </summary>
    public class TransferListenerDataAccess : DataAccessBase
    {
        #region Instance Query Construction
        /// <summary>
        /// Counts xfersiteinfo rows whose SERVERID equals the single placeholder value;
        /// SiteInfoExists reads the count from this.
        /// </summary>
        private static IQuery _getSiteInfoCountForServerIdQuery = Select.Columns(FunctionExtensions.SQLCountOf(xfersiteinfo.Columns.XFERSITENUM))
                                                                           .From<xfersiteinfo>()
                                                                           .Where
                                                                           .Column(xfersiteinfo.Columns.SERVERID)
                                                                           .Equals
                                                                           .Value
                                                                           .EndQuery;

        /// <summary>
        /// Selects the xfersiteinfo row by SERVERID; AssociateSiteWithPackage uses it to resolve
        /// the site number before linking.
        /// </summary>
        private static IQuery _getSiteInfoForServerIdQuery = Select.From<xfersiteinfo>()
                                                                   .Where
                                                                   .Column(xfersiteinfo.Columns.SERVERID)
                                                                   .Equals
                                                                   .Value
                                                                   .EndQuery;

        /// <summary>
        /// Joins each send queue row to its package info on XFERPACKAGENUM and filters by
        /// SERVERPACKAGEID, then by status being at least the second value or equal to the third;
        /// GetPackages passes GenericRecoverableError and Queued for these.
        /// </summary>
        private static IQuery _getPackagesForPackageIdQuery = Select.From<xfersendqueue>()
                                                                 .InnerJoin<xferpackageinfo>()
                                                                 .On
                                                                 .Column(xfersendqueue.Columns.XFERPACKAGENUM)
                                                                 .Equals
                                                                 .Column(xferpackageinfo.Columns.XFERPACKAGENUM)
                                                                 .Where
                                                                 .Column(xferpackageinfo.Columns.SERVERPACKAGEID)
                                                                 .Equals
                                                                 .Value
                                                                 .And
                                                                 .BeginScope
                                                                 .Column(xfersendqueue.Columns.STATUS)
                                                                 .GreaterThanEquals
                                                                 .Value
                                                                 .Or
                                                                 .Column(xfersendqueue.Columns.STATUS)
                                                                 .Equals
                                                                 .Value
                                                                 .EndScope
                                                                 .EndQuery;

        /// <summary>
        /// Selects the package configuration row whose SERVERPACKAGEID equals the placeholder.
        /// </summary>
        private static IQuery _getPackageConfigForPackageIdQuery = Select.From<xferpackageconfig>()
                                                                        .Where
                                                                        .Column(xferpackageconfig.Columns.SERVERPACKAGEID)
                                                                        .Equals
                                                                        .Value
                                                                        .EndQuery;

        /// <summary>
        /// Counts link rows for one site number and one package number, in that order; a zero count
        /// is what lets AssociateSiteWithPackage insert a link.
        /// </summary>
        private static IQuery _getSiteXPackageCountQuery = Select.Columns(FunctionExtensions.SQLCountOf(xfersitexpackage.Columns.XFERSITENUM))
                                                                 .From<xfersitexpackage>()
                                                                 .Where
                                                                 .Column(xfersitexpackage.Columns.XFERSITENUM)
                                                                 .Equals
                                                                 .Value
                                                                 .And
                                                                 .Column(xfersitexpackage.Columns.XFERPACKAGENUM)
                                                                 .Equals
                                                                 .Value
                                                                 .EndQuery;

        /// <summary>
        /// Orders the details of one send by SEQNUM descending so the row read by a single-row
        /// Execute is the entry with the highest sequence number.
        /// </summary>
        private static IQuery _getSendDetailsOrderBySeqNumQuery = Select.From<xfersenddetails>()
                                                                      .Where
                                                                      .Column(xfersenddetails.Columns.XFERSENDNUM)
                                                                      .Equals
                                                                      .Value
                                                                      .OrderDescendingBy
                                                                      .Column(xfersenddetails.Columns.SEQNUM)
                                                                      .EndQuery;

        /// <summary>
        /// Selects the parse field row for a parsing method and field number, passed in that order.
        /// </summary>
        private static IQuery _getParseFieldsForParsingMethodQuery = Select.From<procparsefields>()
                                                                         .Where
                                                                         .Column(procparsefields.Columns.PARSINGMETHOD)
                                                                         .Equals
                                                                         .Value
                                                                         .And
                                                                         .Column(procparsefields.Columns.FIELDNUM)
                                                                         .Equals
                                                                         .Value
                                                                         .EndQuery;

        /// <summary>
        /// Selects one send queue row by XFERSENDNUM with the same two-part status filter as the
        /// package query.
        /// </summary>
        private static IQuery _getSendQueueByQueueNum = Select.From<xfersendqueue>()
                                                             .Where
                                                             .Column(xfersendqueue.Columns.XFERSENDNUM)
                                                             .Equals
                                                             .Value
                                                             .And.BeginScope
                                                             .Column(xfersendqueue.Columns.STATUS)
                                                             .GreaterThanEquals
                                                             .Value
                                                             .Or
                                                             .Column(xfersendqueue.Columns.STATUS)
                                                             .Equals
                                                             .Value
                                                             .EndScope
                                                             .EndQuery;

        /// <summary>
        /// Same SERVERID filter on xfersiteinfo, used by GetPendingSendQueueFromSiteGuid.
        /// </summary>
        private static IQuery _getSiteInfoForServerId = Select.From<xfersiteinfo>()
                                                             .Where
                                                             .Column(xfersiteinfo.Columns.SERVERID)
                                                             .Equals
                                                             .Value
                                                             .EndQuery;

        /// <summary>
        /// Selects the send queue rows of one site number, keeping only those whose status is at
        /// least the first status value or equal to the second.
        /// </summary>
        private static IQuery _getSendQueueForSiteNum = Select.From<xfersendqueue>()
                                                             .Where
                                                             .Column(xfersendqueue.Columns.XFERSITENUM)
                                                             .Equals
                                                             .Value
                                                             .And.BeginScope
                                                             .Column(xfersendqueue.Columns.STATUS)
                                                             .GreaterThanEquals
                                                             .Value
                                                             .Or
                                                             .Column(xfersendqueue.Columns.STATUS)
                                                             .Equals
                                                             .Value
                                                             .EndScope
                                                             .EndQuery;

        #endregion

        /// <summary>
        /// Parsing method value paired with KeyTypeSourceDocId when looking up the unique document
        /// id keyword type.
        /// </summary>
        private const long ParsingMethodImport = 99;
        /// <summary>
        /// Field number passed with ParsingMethodImport to the parse field query.
        /// </summary>
        public static long KeyTypeSourceDocId = 111;
        /// <summary>
        /// Set only by the session constructor; UpdatePackageStatus hands it to the notifier and
        /// dispatcher.
        /// </summary>
        private Session _session;


        /// <summary>
        /// Takes the data source name from the session and keeps the session for notifications.
        /// </summary>
        public TransferListenerDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Leaves _session unset, so status updates made through an instance built here pass a null
        /// session to the notification code.
        /// </summary>
        public TransferListenerDataAccess(string dataSourceName)
            : base(dataSourceName)
        { }

        /// <summary>
        /// True when at least one site row carries this server id.
        /// </summary>
        public bool SiteInfoExists(string serverId)
        {
            return _getSiteInfoCountForServerIdQuery.Execute(NewDataOperation(), serverId).GetSqlCount(xfersiteinfo.Columns.XFERSITENUM).Value > 0;
        }

        /// <summary>
        /// Keeps only the send queue part of each joined row; the package info columns are used for
        /// filtering and then dropped.
        /// </summary>
        public XferSendQueueList GetPackages(string packageId)
        {
            XferSendQueueList packages = new XferSendQueueList();

            foreach (AggregateDataObject aggregateDataObject in _getPackagesForPackageIdQuery.ExecuteList(NewDataOperation(), packageId, QueueStatus.GenericRecoverableError, QueueStatus.Queued))
            {
                packages.Add(new XferSendQueue(aggregateDataObject.GetDataObject<xfersendqueue>()));
            }

            return packages;
        }

        /// <summary>
        /// Returns the queue entry only when its status passes the same recoverable-error-or-queued
        /// filter.
        /// </summary>
        public XferSendQueue GetPackageByNum(long packageNum)
        {
            return _getSendQueueByQueueNum.ExecuteAs<XferSendQueue>(NewDataOperation(), packageNum, QueueStatus.GenericRecoverableError, QueueStatus.Queued);
        }

        /// <summary>
        /// Updates each package status in list order and logs a detail entry only when a
        /// description is present.
        /// </summary>
        public void UpdatePackages(PackageStatusList packageStatusCollection)
        {
            foreach (PackageStatus packageStatus in packageStatusCollection)
            {
                // Status is cast to QueueStatus for the update but stored as the raw long for the
                // log entry's detail type.
                UpdatePackageStatus(packageStatus.PackageId, (QueueStatus)packageStatus.Status);

                if (packageStatus.StatusDescription.Length > 0)
                {
                    // The description is treated as a string resource key and translated before it
                    // is logged.
                    AddDetailsLogEntry(packageStatus.PackageId, packageStatus.Status, Strings.GetString(packageStatus.StatusDescription));
                }
            }
        }
        /// <summary>
        /// Inserts the site when its server id is unknown; otherwise updates only the listed
        /// address and contact columns of the row matched by server id, leaving all other columns
        /// as stored.
        /// </summary>
        public void AddSiteInfo(XferSiteInfo siteInfo)
        {
            if (!SiteInfoExists(siteInfo.ServerId))
            {
                // Site doesn't exists so add it.
                NewDataOperation().Insert(siteInfo);
            }
            else
            {
                // Site exists so we need to update it.

                // Create the where clause that will be used to select the site to update.
                WhereClause whereClause = new WhereClause();
                // Matches the existing row by server id, not by site number, since the incoming
                // object may not carry the stored number.
                whereClause.Add(xfersiteinfo.Columns.SERVERID, siteInfo.ServerId);

                // Update the specific columns.
                NewDataOperation().Update(siteInfo.GetDataObject(), whereClause, new string[]
                {
                xfersiteinfo.Columns.ADDRESS1,
                xfersiteinfo.Columns.CITY,
                xfersiteinfo.Columns.COMMPORT,
                xfersiteinfo.Columns.COUNTRY,
                xfersiteinfo.Columns.DTIPADDRESS,
                xfersiteinfo.Columns.DTURL,
                xfersiteinfo.Columns.PHONENUMBER,
                xfersiteinfo.Columns.RECCONTACTNAME,
                xfersiteinfo.Columns.STATE,
                xfersiteinfo.Columns.XFERSITENAME,
                xfersiteinfo.Columns.ZIPCODE
                });
            }
        }

        /// <summary>
        /// Looks up the package configuration by the server-side package id.
        /// </summary>
        public xferpackageconfig GetPackageConfig(string packageId)
        {
            return _getPackageConfigForPackageIdQuery.Execute<xferpackageconfig>(NewDataOperation(), packageId);
        }

        /// <summary>
        /// Links a site to a package only once: the site must already exist (site number above
        /// zero) and no link row for that pair may be present. For example, site 12 and package 7
        /// with no existing link gets one xfersitexpackage row; a second call finds a count of 1
        /// and inserts nothing.
        /// </summary>
        public void AssociateSiteWithPackage(XferSiteInfo siteInfo, xferpackageconfig packageConfig)
        {
            xfersiteinfo siteToAssociate = _getSiteInfoForServerIdQuery.Execute<xfersiteinfo>(NewDataOperation(), siteInfo.ServerId);

            // Check if record exists.
            if (siteToAssociate.xfersitenum > 0)
            {
                // Check if site has already been associated.
                if (_getSiteXPackageCountQuery.Execute(NewDataOperation(), siteToAssociate.xfersitenum, packageConfig.xferpackagenum).GetSqlCount(xfersitexpackage.Columns.XFERSITENUM).Value == 0)
                {
                    // Associate Site To Package that doesn't exists.
                    xfersitexpackage siteXPackage = new xfersitexpackage();
                    siteXPackage.xferpackagenum = packageConfig.xferpackagenum;
                    siteXPackage.xfersitenum = siteToAssociate.xfersitenum;
                    NewDataOperation().Insert(siteXPackage);
                }
            }
        }

        /// <summary>
        /// Reads the queue row by send number and, when its status differs from the requested one,
        /// writes only the STATUS column and sends a notification; an unchanged status causes
        /// neither a write nor a notification.
        /// </summary>
        public void UpdatePackageStatus(long packageNum, QueueStatus packageStatus)
        {
            xfersendqueue sendQueue = new xfersendqueue();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(xfersendqueue.Columns.XFERSENDNUM, packageNum);

            // Get package.
            sendQueue = NewDataOperation().Select<xfersendqueue>(whereClause);
            if (sendQueue.status != (long)packageStatus)
            {
                // Update the queue status and notify.
                sendQueue.status = (long)packageStatus;
                // Limits the update to the STATUS column so other queue fields on the freshly read
                // row are not rewritten.
                NewDataOperation().Update(sendQueue, whereClause, xfersendqueue.Columns.STATUS);

                // Built from the row after the status is changed, so the notification carries the
                // new status.
                SendQueueNotifier notification = new SendQueueNotifier(new XferSendQueue(sendQueue), _session);
                NotificationDispatcher.TrySend(_session, notification);
            }
        }
        /// <summary>
        /// Returns the keyword type number configured for the import parsing method's source
        /// document id field, or 0 when no such parse field row exists.
        /// </summary>
        public long GetUniqueDocumentIdKeywordTypeNum()
        {
            long keyTypeNum = 0;

            procparsefields fields = _getParseFieldsForParsingMethodQuery.Execute<procparsefields>(NewDataOperation(), ParsingMethodImport, KeyTypeSourceDocId);
            if (fields != null)
            {
                keyTypeNum = fields.keytypenum;
            }

            return keyTypeNum;
        }
        /// <summary>
        /// Finds the site by its server guid and returns its queue entries that are recoverable
        /// errors or queued; an unknown guid yields an empty list rather than null.
        /// </summary>
        public List<xfersendqueue> GetPendingSendQueueFromSiteGuid(string serverGuid)
        {
            List<xfersendqueue> sendQueue = new List<xfersendqueue>();

            xfersiteinfo siteInfo = _getSiteInfoForServerId.Execute<xfersiteinfo>(NewDataOperation(), serverGuid);
            if (siteInfo != null)
            {
                foreach (xfersendqueue packageToProcess in _getSendQueueForSiteNum.ExecuteList<xfersendqueue>(NewDataOperation(),
                                                                                                 siteInfo.xfersitenum,
                                                                                                 (long)QueueStatus.GenericRecoverableError,
                                                                                                 (long)QueueStatus.Queued))
                {
                    sendQueue.Add(packageToProcess);
                }
            }
            return sendQueue;
        }

        /// <summary>
        /// Appends a detail row for a send, stamped with database time and numbered one past the
        /// latest stored entry. For example, if the highest existing SEQNUM is 4 the new entry gets
        /// 5; with no earlier entry, seqnum keeps the value a new xfersenddetails holds.
        /// </summary>
        public void AddDetailsLogEntry(long sendNum, long status, string statusDetails)
        {
            xfersenddetails logEntry = new xfersenddetails();
            logEntry.xfersendnum = sendNum;
            logEntry.detaildescription = statusDetails;
            logEntry.detailtype = status;

            // Uses the database clock so entry times agree with other server-side timestamps.
            logEntry.datemodified = GetDatabaseTime();

            xfersenddetails lastLogEntry = _getSendDetailsOrderBySeqNumQuery.Execute<xfersenddetails>(NewDataOperation(), logEntry.xfersendnum);
            if (lastLogEntry != null)
            {
                // Pre-increment also changes the fetched object, but only that local copy; the
                // stored earlier entry is not updated.
                logEntry.seqnum = ++lastLogEntry.seqnum;
            }

            Insert(logEntry);
        }

    }
}
