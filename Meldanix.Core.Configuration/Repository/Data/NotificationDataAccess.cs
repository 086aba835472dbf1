/*
 * Reads and writes notification definitions together with their version, per-locale, recipient,
 * keyword and document-tracking rows. An internal notification carries a version chain: its list
 * row's maxnotiversion names the current version, version rows are keyed by list number plus
 * version number, and locale rows hang off a version's notivernum, each with an item number and
 * subject. The create and update paths build or refresh that chain before the list row is written,
 * then rewrite recipient and keyword rows. Publishing adds a version to the chain and copying
 * duplicates it. Locale lookups use the system's primary LCID and also accept rows stored with
 * LCID 0.
 */
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using Meldanix.Logging;
using AggregateDataObject = Meldanix.Data.StaticQuery.AggregateDataObject;
using NotificationType = Meldanix.Common.Core.Notifications.NotificationType;

namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// Each public or internal method opens its own DataOperation, and the private helpers receive
    /// the caller's one, so their reads and writes go through the same operation.
    /// </summary>
    internal class NotificationDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the session constructor; locale lookups, user-name lookups and
        /// UpdateVersionModified all read it, so instances built from a bare data source name
        /// cannot use those paths.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Version numbers start here; a stored maxnotiversion below 1 (for example 0) means the
        /// notification has no version rows yet.
        /// </summary>
        private const long START_VALUE_FOR_VERSION_NUMBER = 1;
        private const string NOTIFICATION_UPLOAD_NAME = "notification.html";

        /// <summary>
        /// Chains to the data-source constructor for the base setup, then keeps the session for
        /// user and locale information.
        /// </summary>
        public NotificationDataAccess(Session session)
            : this(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Leaves _session unassigned.
        /// </summary>
        public NotificationDataAccess(string datasource)
            : base(datasource)
        {
        }

        #region Private and Internal Statics

        /// <summary>
        /// Reads only the MAXNOTIVERSION column of one list row; takes the list number as its
        /// single parameter.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getMaxNotiVersionValue = Meldanix.Data.StaticQuery.Select.
            Columns(notificationlist.Columns.MAXNOTIVERSION).
            From<notificationlist>().
            Where.Column(notificationlist.Columns.NOTILISTNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Whole list row by list number.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getNotificationByID = Meldanix.Data.StaticQuery.Select.
            From<notificationlist>().
            Where.
            Column(notificationlist.Columns.NOTILISTNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// One version row; parameters are list number, then version number.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getNotificationVersion = Meldanix.Data.StaticQuery.Select.
            From<notificationversion>().
            Where.
                BeginScope.
                Column(notificationversion.Columns.NOTILISTNUM).Equals.Value.
                And.
                Column(notificationversion.Columns.NOTIVERSION).Equals.Value.
                EndScope.
            EndQuery;

        /// <summary>
        /// Parameters are the version key, then an LCID; a row matches if its LCID equals that
        /// value or is 0, so locale-neutral rows are also found.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getNotificationLocale = Meldanix.Data.StaticQuery.Select.
            From<notificationlocale>().
            Where.
                Column(notificationlocale.Columns.NOTIVERNUM).Equals.Value.
                And.
                BeginScope.
                Column(notificationlocale.Columns.LCID).Equals.Value.
                Or.Column(notificationlocale.Columns.LCID).Equals.ConstantValue<int>(0).
                EndScope.
            EndQuery;

        /// <summary>
        /// Every locale row of one version key, whatever its LCID; used when copying versions.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getAllNotificationLocales = Meldanix.Data.StaticQuery.Select.
            From<notificationlocale>().
            Where.Column(notificationlocale.Columns.NOTIVERNUM).Equals.Value.
            EndQuery;

        /// <summary>
        /// Item number of the current version: the join to notificationlist requires maxnotiversion
        /// to equal the version's number, so older versions never match. Parameters are list
        /// number, then LCID (or LCID 0 rows).
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocumentIDFromNotificationID = Meldanix.Data.StaticQuery.Select.
            Columns(notificationlocale.Columns.ITEMNUM).
            From<notificationlocale>().
            InnerJoin<notificationversion>().On.
            BeginScope.Column(notificationlocale.Columns.NOTIVERNUM).Equals.Column(notificationversion.Columns.NOTIVERNUM).
            And.Column(notificationversion.Columns.NOTILISTNUM).Equals.Value.
            And.
            BeginScope.Column(notificationlocale.Columns.LCID).Equals.Value.
                Or.Column(notificationlocale.Columns.LCID).Equals.ConstantValue<int>(0).
                EndScope.
            EndScope.
            InnerJoin<notificationlist>().On.
            BeginScope.
            Column(notificationlist.Columns.NOTILISTNUM).Equals.Column(notificationversion.Columns.NOTILISTNUM).
            And.Column(notificationlist.Columns.MAXNOTIVERSION).Equals.Column(notificationversion.Columns.NOTIVERSION).
            EndScope.
            EndQuery;

        /// <summary>
        /// Like the current-version lookup, but the version number is a parameter and the list join
        /// checks only the list number. Parameter order is list number, version, LCID.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocumentIDFromNotificationIDAndVersion = Meldanix.Data.StaticQuery.Select.
            Columns(notificationlocale.Columns.ITEMNUM).
            From<notificationlocale>().
            InnerJoin<notificationversion>().On.
            BeginScope.Column(notificationlocale.Columns.NOTIVERNUM).Equals.Column(notificationversion.Columns.NOTIVERNUM).
            And.Column(notificationversion.Columns.NOTILISTNUM).Equals.Value.
            And.Column(notificationversion.Columns.NOTIVERSION).Equals.Value.
            And.
            BeginScope.Column(notificationlocale.Columns.LCID).Equals.Value.
                Or.Column(notificationlocale.Columns.LCID).Equals.ConstantValue<int>(0).
                EndScope.
            EndScope.
            InnerJoin<notificationlist>().On.
            BeginScope.Column(notificationlist.Columns.NOTILISTNUM).Equals.Column(notificationversion.Columns.NOTILISTNUM).
            EndScope.
            EndQuery;

        /// <summary>
        /// All version rows of one list number, in no order imposed by the query.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getAllVersionsFromNotificationID = Meldanix.Data.StaticQuery.Select.
            From<notificationversion>().
            Where.
            BeginScope.Column(notificationversion.Columns.NOTILISTNUM).Equals.Value.
            EndScope.
            EndQuery;

        /// <summary>
        /// Parameters are folder type, institution and message type, in that order.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocTrackNotification = Meldanix.Data.StaticQuery.Select.
            From<doctracknotification>().
            Where.
                BeginScope.
                Column(doctracknotification.Columns.FOLDERTYPENUM).Equals.Value.
                And.Column(doctracknotification.Columns.INSTITUTION).Equals.Value.
                And.Column(doctracknotification.Columns.MESSAGETYPE).Equals.Value.
                EndScope.
            EndQuery;
        #endregion

        /// <summary>
        /// Publishes the current notification version as a new version
        /// </summary>
        internal bool PublishNotification(long notificationID, long docID, string publishComments)
        {
            // Example: with maxnotiversion 3, version 4 is inserted with version 3's flags,
            // version 3's primary-locale row is copied to version 4 with docID as its item, the
            // list row is marked Internal and points at 4, and version 3 receives publishComments.
            // Any exception makes the method return false.
            try
            {
                DataOperation dop = NewDataOperation();
                notificationlist current = dop.Execute<notificationlist>(_getNotificationByID, notificationID);
                // The version being published from is the one the list row currently names, read
                // before the number is advanced.
                notificationversion cv = dop.Execute<notificationversion>(_getNotificationVersion, notificationID, current.maxnotiversion);

                notificationversion newVersion = new notificationversion();
                newVersion.notilistnum = notificationID;
                newVersion.notiversion = current.maxnotiversion + 1;
                newVersion.flags = cv.flags;
                UpdateVersionModified(newVersion);
                dop.Insert<notificationversion>(newVersion);

                // The source locale row is the one matching the primary LCID or LCID 0.
                var systemLocaleInfo = SystemLocaleInfo.GetSystemLocaleInfo(_session.DataSourceName);
                long localeID = systemLocaleInfo.PrimaryLCID;
                notificationlocale localeRow = dop.Execute<notificationlocale>(_getNotificationLocale, cv.notivernum, localeID);
                notificationlocale newLocaleRow = new notificationlocale();
                newLocaleRow.itemnum = docID;
                newLocaleRow.notilocalesubject = localeRow.notilocalesubject;
                // Read after inserting newVersion, so the locale copy links to whatever key the
                // version object holds once stored.
                newLocaleRow.notivernum = newVersion.notivernum;
                // The LCID is copied from the found row, so a row stored with LCID 0 stays 0 in
                // the new version.
                newLocaleRow.lcid = localeRow.lcid;
                newLocaleRow.flags = localeRow.flags;
                dop.Insert<notificationlocale>(newLocaleRow);

                // Publishing always turns the notification into the Internal type, whatever it was
                // before.
                current.notitype = (long)NotificationType.Internal;
                current.maxnotiversion = newVersion.notiversion;
                dop.Update<notificationlist>(current);

                // The publish comment and modified stamp go on the previous version row, not on
                // the newly inserted one.
                cv.vercomment = publishComments;
                UpdateVersionModified(cv);
                dop.Update<notificationversion>(cv);

                return true;
            }
            catch
            {
                return false;
            }
            
        }

        internal bool CopyNotification(long sourceNotificationID, long sourceNotificaitonMaxVersionMax,
            notificationlist dbNotification, IEnumerable<notification> recipientList, IEnumerable<notificationkw> keywordMap, long workingDocID)
        {
            // Copies the source's versions max-1 and max into versions 1 and 2 of the new
            // notification; for example a source with maxnotiversion 5 gives up versions 4 and 5.
            // dbNotification.notilistnum is written into the version rows before the list row
            // itself is inserted, so the caller must have set it. Returns false on any exception.
            try
            {
                DataOperation dop = NewDataOperation();
                long localeID = SystemLocaleInfo.GetSystemLocaleInfo(_session.DataSourceName).PrimaryLCID;
                long preVersion = sourceNotificaitonMaxVersionMax - 1;
                long nextVersion = sourceNotificaitonMaxVersionMax;

                // need to create at least two verison
                #region first version -
                notificationversion members = dop.Execute<notificationversion>(_getNotificationVersion, sourceNotificationID, preVersion);
                // Clone keeps the source's flags and other columns; the list number and version
                // number are replaced, and notivernum is cleared to 0 before insert.
                notificationversion membersNew = (notificationversion)(members.Clone());
                membersNew.notilistnum = dbNotification.notilistnum;
                membersNew.notivernum = 0;
                membersNew.notiversion = 1;
                dop.Insert<notificationversion>(membersNew);
                // Every locale of the source version is copied unchanged except for its version
                // key, which is read from membersNew after its insert.
                foreach (notificationlocale oldLocalization in dop.ExecuteList<notificationlocale>(_getAllNotificationLocales, members.notivernum))
                {
                    notificationlocale newLocalization = (notificationlocale)oldLocalization.Clone();
                    newLocalization.notivernum = membersNew.notivernum;
                    dop.Insert<notificationlocale>(newLocalization);
                }
                #endregion
                #region second version - human readable
                notificationversion humanreadable = dop.Execute<notificationversion>(_getNotificationVersion, sourceNotificationID, nextVersion);
                notificationversion humanreadableNew = (notificationversion)(humanreadable.Clone());
                humanreadableNew.notilistnum = dbNotification.notilistnum;
                humanreadableNew.notivernum = 0;
                humanreadableNew.notiversion = 2;
                dop.Insert<notificationversion>(humanreadableNew);
                foreach (notificationlocale oldLocalization in dop.ExecuteList<notificationlocale>(_getAllNotificationLocales, humanreadable.notivernum))
                {
                    notificationlocale newLocalization = (notificationlocale)oldLocalization.Clone();
                    newLocalization.notivernum = humanreadableNew.notivernum;
                    // Only the primary-LCID row is retargeted: it takes the working document when
                    // one is given (above 0) and the new notification's help text as subject;
                    // other locales keep the source's item and subject.
                    if (newLocalization.lcid == localeID)
                    {
                        if (workingDocID > 0)
                        {
                            newLocalization.itemnum = workingDocID;
                        }
                        newLocalization.notilocalesubject = dbNotification.notilisthelp;
                    }
                    dop.Insert<notificationlocale>(newLocalization);
                }
                #endregion
                // The new list row points at version 2, the copied latest version, and is inserted
                // only after both versions exist.
                dbNotification.maxnotiversion = humanreadableNew.notiversion;
                dop.Insert<notificationlist>(dbNotification);

                // Recipient and keyword objects are modified in place to carry the new list number
                // before being inserted.
                foreach (notification newRecord in recipientList)
                {
                    newRecord.notilistnum = dbNotification.notilistnum;
                    dop.Insert<notification>(newRecord);
                }
                foreach (notificationkw newRecord in keywordMap)
                {
                    newRecord.notilistnum = dbNotification.notilistnum;
                    dop.Insert<notificationkw>(newRecord);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        internal long GetDocumentIDFromNotificationID(long notificationID)
        {
            // Stays 0 when no row matches, when the aggregate lacks a locale part, or when an
            // exception is logged.
            long docID = 0;
            try
            {
                long localeID = SystemLocaleInfo.GetSystemLocaleInfo(_session.DataSourceName).PrimaryLCID;
                DataOperation dop = NewDataOperation();
                // Returns the joined row as an aggregate; only its notificationlocale part is
                // used.
                AggregateDataObject dataObject = dop.Execute(_getDocumentIDFromNotificationID, notificationID, localeID);
                if (dataObject != null)
                {
                    notificationlocale nLocale = dataObject.GetDataObject<notificationlocale>();
                    if (nLocale != null)
                        docID = nLocale.itemnum;
                }
            }
            catch (System.Exception e)
            {
                DiagnosticsLogger.WriteError(e);
            }
            return docID;
        }

        internal long GetDocumentIDFromNotificationIDAndVersion(long notificationID, long version)
        {
            try
            {
                // Returns 0 when no locale row is found or when any exception occurs; unlike the
                // current-version lookup, nothing is logged.
                long localeID = SystemLocaleInfo.GetSystemLocaleInfo(_session.DataSourceName).PrimaryLCID;
                DataOperation dop = NewDataOperation();
                notificationlocale nLocale = dop.Execute(_getDocumentIDFromNotificationIDAndVersion, notificationID, version, localeID).GetDataObject<notificationlocale>();
                if (nLocale != null)
                    return nLocale.itemnum;
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
        }

        internal Common.Core.Notifications.NotificationVersionList GetAllVersions(long notificationID)
        {
            try
            {
                // Yields an empty list when the notification has no versions, and null after
                // logging when an exception occurs.
                DataOperation dop = NewDataOperation();
                DataObjectList<notificationversion> versions = dop.ExecuteList<notificationversion>(
                    _getAllVersionsFromNotificationID, notificationID);

                var versionList = new Common.Core.Notifications.NotificationVersionList();
                foreach (notificationversion version in versions)
                {
                    if (version is notificationversion)
                    {
                        notificationversion notiVersion = version as notificationversion;
                        var versionObject = new Common.Core.Notifications.NotificationVersion(
                                notiVersion.notivernum,
                                notiVersion.vercomment,
                                notiVersion.notiversion,
                                notiVersion.lastmodified);
                        // User names come from the cached user information for this data source;
                        // ModifiedBy stays unset when the user number is not found there.
                        UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(_session.DataSourceName).Find(notiVersion.usernum);
                        if (user != null)
                            versionObject.ModifiedBy = user.Name;
                        versionList.Add(versionObject);
                    }
                }
                return versionList;
            }
            catch (System.Exception e)
            {
                DiagnosticsLogger.WriteError(e);
                return null;
            }
        }

        internal void DeleteNotification(long notificationID)
        {
            // Removes the recipient rows first, then the list row; version, locale, keyword and
            // doc-track rows are left to other methods such as DeleteKeywordMapping and
            // DeleteDocTrackRecord.
            DataOperation dop = NewDataOperation();

            WhereClause wc = new WhereClause();
            wc.Add(notification.Columns.NOTILISTNUM, notificationID);
            dop.Delete<notification>(wc);

            wc = new WhereClause();
            wc.Add(notificationlist.Columns.NOTILISTNUM, notificationID);
            dop.Delete<notificationlist>(wc);
        }

        internal void DeleteDocTrackRecord(long notilistnum)
        {
            DataOperation dop = NewDataOperation();
            WhereClause wc = new WhereClause();
            // The doc-track table's list-number column is NOTILISTUM as named here.
            wc.Add(doctracknotification.Columns.NOTILISTUM, notilistnum);
            dop.Delete<doctracknotification>(wc);
        }

        internal void DeleteKeywordMapping(long notilistnum)
        {
            DataOperation dop = NewDataOperation();
            WhereClause wc = new WhereClause();
            wc.Add(notificationkw.Columns.NOTILISTNUM, notilistnum);

            dop.Delete<notificationkw>(wc);
        }

        private void CreateNotificationDependencies(DataOperation dop, notificationlist dbNotification, long docID)
        {
            // Builds version 1 and one primary-LCID locale row carrying docID and the
            // notification's help text as subject. maxnotiversion is set on the in-memory list
            // object only; the caller writes the list row afterwards.
            long localeID = SystemLocaleInfo.GetSystemLocaleInfo(_session.DataSourceName).PrimaryLCID;
            notificationversion dbVersion = new notificationversion();
            notificationlocale dbLocale = new notificationlocale();

            dbVersion.notilistnum = dbNotification.notilistnum;
            dbVersion.notiversion = START_VALUE_FOR_VERSION_NUMBER;
            UpdateVersionModified(dbVersion);
            dop.Insert<notificationversion>(dbVersion);

            dbLocale.itemnum = docID;
            dbLocale.notilocalesubject = dbNotification.notilisthelp;
            // Read after the version insert, so the locale links to the key the version object
            // then holds.
            dbLocale.notivernum = dbVersion.notivernum;
            dbLocale.lcid = localeID;
            dop.Insert<notificationlocale>(dbLocale);

            dbNotification.maxnotiversion = dbVersion.notiversion;
        }

        private void UpdateNotificationDependencies(DataOperation dop, notificationlist dbNotification, long docID)
        {
            // When the list row is not found, nothing is changed and dbNotification keeps the
            // maxnotiversion it arrived with.
            notificationlist maxVersion = dop.Execute<notificationlist>(_getMaxNotiVersionValue, dbNotification.notilistnum);
            if (maxVersion != null)
            {
                long maxNotiVersionValue = maxVersion.maxnotiversion;
                
                // Example: a stored maxnotiversion of 0 sends control to the create path, which
                // starts the chain at version 1.
                if (maxNotiVersionValue < START_VALUE_FOR_VERSION_NUMBER) // NO Versions in the system for this notification - need to create them
                {
                    CreateNotificationDependencies(dop, dbNotification, docID);
                    return;
                }

                // Versions exist
                long localeID = SystemLocaleInfo.GetSystemLocaleInfo(_session.DataSourceName).PrimaryLCID;
                // Copying the stored value back prevents the later list-row update from
                // overwriting the version pointer with whatever the caller supplied.
                dbNotification.maxnotiversion = maxNotiVersionValue;
                notificationversion dbVersion = dop.Execute<notificationversion>(_getNotificationVersion,
                                                                        dbNotification.notilistnum,
                                                                        dbNotification.maxnotiversion);
                notificationlocale dbLocale = dop.Execute<notificationlocale>(_getNotificationLocale,
                                                                              dbVersion.notivernum, localeID);

                // A docID of 0 or less keeps the document already linked to this locale.
                if (docID > 0)
                    dbLocale.itemnum = docID;

                // Example: a row stored as (version key 17, LCID 0) is written back with the
                // primary LCID, so the original value must be kept to find the stored row.
                var originalLcid = dbLocale.lcid;
                if (dbLocale.lcid == 0)
                    dbLocale.lcid = localeID;
                
                dbLocale.notilocalesubject = dbNotification.notilisthelp;
            
                // The row to update is selected by version key and its stored LCID.
                WhereClause wc = new WhereClause();
                wc.Add(notificationlocale.Columns.NOTIVERNUM,
                    dbVersion.notivernum, Meldanix.Data.Operator.Equals);
                wc.Add(notificationlocale.Columns.LCID,
                    originalLcid, Meldanix.Data.Operator.Equals);
                // Without this where clause, the update could not locate a row whose LCID was just
                // changed in memory.
                dop.Update<notificationlocale>(dbLocale, wc);

                // The existing version is edited in place and only its user and modified time
                // change; no new version is created.
                UpdateVersionModified(dbVersion);
                dop.Update<notificationversion>(dbVersion);
            }
        }

        private void UpdateVersionModified(notificationversion version)
        {
            // Stamps the session user's ID and the data source's current time, not the local
            // machine's clock.
            version.usernum = _session.User.ID;
            version.lastmodified = DataSource.GetDataSourceTime(_session.DataSourceName);
        }

        /// <summary>
        /// Updates the database with the given notification information.
        /// </summary>
        /// <param name="dbNotification">The database notification</param>
        /// <param name="recipientList">The list of recipients after remap.</param>
        /// <param name="keywordMap">The remapped keywords.</param>
        /// <param name="docID">The doc ID</param>
        public void UpdateNotification(notificationlist dbNotification, IEnumerable<notification> recipientList, IEnumerable<notificationkw> keywordMap, long docID)
        {
            // Only Internal notifications have their version chain refreshed; the list row is
            // updated for every type, after the refresh has set maxnotiversion.
            DataOperation dop = NewDataOperation();
            if (dbNotification.notitype == (long)NotificationType.Internal)
            {
                UpdateNotificationDependencies(dop, dbNotification, docID);
            }
            dop.Update<notificationlist>(dbNotification);

            WhereClause wc = new WhereClause();
            wc.Add(notification.Columns.NOTILISTNUM, dbNotification.notilistnum);
            // Recipients are replaced wholesale: all existing rows for the list number are deleted
            // and the given list is inserted, so an empty list leaves none.
            dop.Delete<notification>(wc); 

            foreach (notification newRecord in recipientList)
            {
                newRecord.notilistnum = dbNotification.notilistnum;
                dop.Insert<notification>(newRecord);
            }

            wc = new WhereClause();
            wc.Add(notificationkw.Columns.NOTILISTNUM, dbNotification.notilistnum);
            // Keyword rows are always deleted, but re-inserted only for notifications flagged
            // IsBasedOnCustomDocument with an item type above 0; otherwise the notification ends
            // with no keyword mapping.
            dop.Delete<notificationkw>(wc);

            if (Common.FlagUtility.IsFlagSet(dbNotification.flags,
                        Common.Core.Notifications.NotificationFlags.IsBasedOnCustomDocument) && dbNotification.itemtypenum > 0)
            {
                foreach (notificationkw newRecord in keywordMap)
                {
                    newRecord.notilistnum = dbNotification.notilistnum;
                    dop.Insert<notificationkw>(newRecord);
                }
            }
        }

        public void UpdateDocTrackRecord(doctracknotification dtRecord)
        {
            DataOperation dop = NewDataOperation();
            WhereClause wc = new WhereClause();
            // The stored row is matched by its list number alone.
            wc.Add(doctracknotification.Columns.NOTILISTUM, dtRecord.notilistum);
            dop.Update<doctracknotification>(dtRecord, wc);
        }

        public void CreateNotification(notificationlist dbNotification, IEnumerable<notification> recipientList, IEnumerable<notificationkw> keywordMap, long docID)
        {
            // Dependencies are created before the list insert so that maxnotiversion is already 1
            // when the list row is written. dbNotification.notilistnum is read before that insert,
            // so it must already be set.
            DataOperation dop = NewDataOperation();
            if (dbNotification.notitype == (long)NotificationType.Internal)
            {
                CreateNotificationDependencies(dop, dbNotification, docID);
            }
            dop.Insert<notificationlist>(dbNotification);

            foreach (notification newRecord in recipientList)
            {
                newRecord.notilistnum = dbNotification.notilistnum;
                dop.Insert<notification>(newRecord);
            }

            // Unlike the update path, keywords are inserted without checking the custom-document
            // flag or item type.
            foreach (notificationkw newRecord in keywordMap)
            {
                newRecord.notilistnum = dbNotification.notilistnum;
                dop.Insert<notificationkw>(newRecord);
            }
        }

        public void CreateDocTrackRecord(doctracknotification dtRecord)
        {
            DataOperation dop = NewDataOperation();
            // Inserts the record exactly as given; no key or other column is filled in here.
            dop.Insert<doctracknotification>(dtRecord);
        }

        public doctracknotification GetDocTrackNoti(long folderType, long institution, long messageType)
        {
            DataOperation dop = NewDataOperation();
            // Returns whatever Execute yields for the three-key match.
            return dop.Execute<doctracknotification>(_getDocTrackNotification, folderType, institution, messageType);
        }
    }
}
