/*
 * Manages a folder's life in records management: registering it with a retention status and plan,
 * posting retention events, approving and carrying out destruction, purge or permanent retention,
 * and building display and certificate text from the stored retention data. Operations reach the
 * records store through an IRecordsDataAccess created for the session's data source, and the
 * changing operations write audit entries for what they did, so the Session must be set through
 * Initialize or the setter before the instance methods run. Disposal runs in
 * ApproveFolderForDestruction, which locks the folder, writes the approval entry and then hands
 * off to destroyFolder, purgeFolder or retainFolder according to the stored effective status.
 * GetRetentionStatus turns the status and plan into instruction rows with dates, using
 * CalculateEndDate, CalculatePeriodEndDate and generateInstructionText.
 * GenerateCertificateOfDestruction reads back the entry time and previous status that
 * destroyFolder stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix;
using Meldanix.Foldering;
using Meldanix.Localization;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

using Meldanix.Core.Audit;
using Guard = Meldanix.Common.Guard;
using static Meldanix.Core.Audit.LogRimItem;
using static Meldanix.Core.Audit.LogTransactionItem;
using FolderCreated = Meldanix.Core.Audit.LogRimItem.FolderCreated;
using FolderDeleted = Meldanix.Core.Audit.LogRimItem.FolderDeleted;

namespace Meldanix.Core.Records
{
    /// <summary/>
    public class Module : Meldanix.Core.Module
    {
        /// <summary>
        /// Event number that marks a retention plan change. createFolderEvent gives events with
        /// this number an immediate effect date and a new status of 0 instead of using a post date
        /// and the event's delay, so callers may pass a null post date with it.
        /// </summary>
        private const long PlanChangeEventNum = 2;

        /// <summary>
        /// Set only by Initialize or the Session setter; the parameterless constructor leaves it
        /// null. The instance methods read it, so a session has to be assigned before any of them
        /// is called.
        /// </summary>
        private Session _session = null;

        /// <summary/>
        public Session Session
        {
            get
            {
                return _session;
            }

            // Replaces the session used by all instance methods; unlike Initialize, it does not
            // pass the session to the base module.
            set
            {
                _session = value;
            }
        }

        /// <summary/>
        public Module()
        {

        }

        /// <summary/>
        [Obsolete("Use GetModule method instead.")]
        public Module( Session session )
        {
            // Same as constructing with no arguments and then calling Initialize with the session.
            Initialize( session );
        }

        /// <summary/>
        [Obsolete("Use GetModule method instead.")]
        public override void Initialize( Session session )
        {
            // The base module is initialized before this class keeps its own reference, so both
            // hold the same session once the call returns.
            base.Initialize( session );
            _session = session;
        }

        /// <summary/>
        public string CreateManagedFolder( long lOBFolderNum, Meldanix.Types.PropertyBag bag )
        {
            // Resolves the number to a Folder and runs the registration below; the string result
            // is empty in every case, since failures inside the registration are logged rather
            // than returned.
            Folder folder = Folder.FromID( Session, lOBFolderNum );
            CreateManagedFolder( folder );
            return string.Empty;
        }

        internal void CreateManagedFolder( Folder folder )
        {
            try
            {
                // A fresh data-access object for the session's data source, used for both the
                // existence check and the insert below.
                IRecordsDataAccess recordsDp = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName );

                bool bFolderExistsInRecords = false;
                // A folder counts as already registered only when its own status is not Unmanaged
                // and the records store also has a retention status row for it; if either is
                // missing, the folder is registered again.
                if( folder.FolderManagedStatus != FolderManagedStatus.Unmanaged )
                {
                    bFolderExistsInRecords = true;

                    try
                    {
                        if( recordsDp.GetStatusByFolderID( folder.ID ) == null )
                            bFolderExistsInRecords = false;
                    }
                    catch
                    {
                        // A failing lookup is treated the same as a missing row, so the folder is
                        // registered again instead of the error stopping the call.
                        bFolderExistsInRecords = false;
                    }
                }

                if( !bFolderExistsInRecords )
                {
                    RetentionPlan rp = null;
                    // Builds the retention status for the folder and returns through rp the plan
                    // it was based on, which is later stored on the FolderCreated audit entry.
                    RetentionStatus rs = RetentionStatus.CreateRetentionStatus( _session, folder, out rp );
                    recordsDp.InsertRetentionStatus( rs );

                    // The folder's own status is set to Open and persisted only after the
                    // retention status row was inserted, so an insert that throws leaves the
                    // folder's status as it was.
                    folder.UpdateManagedStatus( FolderManagedStatus.Open );
                    folder.StoreFolder();

                    // Two audit entries follow for the same folder: FolderCreated carrying the
                    // plan, then FolderOpened.
                    var entry = AuditEntry.NewEntry<FolderCreated>( _session );
                    entry.Folder = folder;
                    entry.RetentionPlan = rp;
                    entry.Save();

                    var openedEntry = AuditEntry.NewEntry<FolderOpened>( _session );
                    openedEntry.Folder = folder;
                    openedEntry.EventTypeNum = 0;
                    openedEntry.Save();
                }
            }
            catch( System.Exception e )
            {
                // Any exception from the steps above, including a failed insert or audit save, is
                // written to the error viewer at Error level and not rethrown, so callers are not
                // told that registration failed.
                ErrorViewerWriter.Write( e, true, null, LogLevel.Error );
            }
        }

        /// <summary>
        /// Posts a plan change event for the folder unless its stored retention status already
        /// names the plan the folder would get now; a folder with no retention status row always
        /// gets the event.
        /// </summary>
        internal void UpdateRetentionPlanForFolder( Folder folder )
        {
            // insert a "retention plan change" event
            bool insertEvent = true;

            IRecordsDataAccess recordsDp = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName );

            RetentionStatus rs = recordsDp.GetStatusByFolderID( folder.ID );
            if( rs != null )
            {
                // The plan the folder maps to now, compared below against the plan ID kept on its
                // retention status row.
                long rpNum = RetentionStatus.GetRetentionPlanIDForFolder( Session, folder );

                // use the RetentionPlanNum from the RetentionStatus because we should be
                // free to change or delete retention plans whenever we want, without disturbing
                // the Retention Status
                if( rpNum == rs.RetentionPlanID )
                {
                    // they are the same, the folder is already on that retention plan, don't insert the event
                    insertEvent = false;
                }
            }

            // The plan change event takes no post date; createFolderEvent uses the data source's
            // current time for its effect date instead.
            if( insertEvent )
                createFolderEvent( folder, PlanChangeEventNum, null );
        }

        /// <summary/>
        public void DeleteManagedFolder( Folder folder )
        {
            // Preconditions are checked in this order, each raising InvalidOperationException: the
            // folder must be managed, not on hold, Open, and the user must hold the
            // DeleteManagedFoldersAndDocs privilege. Nothing is locked or changed until all four
            // pass.
            if( !folder.IsManaged )
            {
                throw new System.InvalidOperationException( "DeleteManagedFolder is only available for RM-managed folder: " + folder.ID.ToString() );
            }

            if( folder.IsOnHold )
            {
                throw new System.InvalidOperationException( "DeleteManagedFolder is only available for folders that are not on hold: " + folder.ID.ToString() );
            }

            const FolderManagedStatus openStatus = FolderManagedStatus.Open;
            if( folder.FolderManagedStatus != openStatus )
            {
                throw new System.InvalidOperationException( "DeleteManagedFolder is only available for folders that are Open: " + folder.ID.ToString() );
            }

            if( !User.AccessPermissions( this.Session, ClientPrivilege.DeleteManagedFoldersAndDocs ) )
                throw new System.InvalidOperationException( "User lacks delete privileges for managed folders." );

            FolderLockStatus fls = null;
            // A failed lock is tolerated only when the existing lock belongs to this same session;
            // any other holder produces LockedByAnotherUserException carrying that user.
            if( folder.TryLock( Folder.LockTypes.Keywords, out fls ) == false && fls.Status != FolderLockStatus.FolderLock.FolderLockSameSession )
                throw new LockedByAnotherUserException( "This folder is currently locked by another user.", fls.UserWithLock );


            // The security overrides let the query find every document filed in the folder, not
            // only those the current user may see, so each removal gets its own audit entry.
            using( this.Session.Security.OverrideKeywordSecurityChecks() )
            using( this.Session.Security.OverrideDocumentQuerySecurityChecks() )
            {
                DocumentQuery query = new DocumentQuery( _session );
                query.AddFolder( folder, true );
                using( DocumentResults results = query.Execute() )
                {
                    foreach( Document doc in results )
                    {
                        // One DocRemovedByFolderDeletion entry per document, each written before
                        // the folder purge below runs.
                        DocRemovedByFolderDeletion entry = AuditEntry.NewEntry<DocRemovedByFolderDeletion>( _session );
                        entry.Folder = folder;
                        entry.Document = doc;
                        entry.Save();
                    }
                }
            }

            // The keyword lock is released before purging, as purgeFolder also does. The purge
            // itself runs with IgnoreAllAndLog.
            folder.TryUnlock( Folder.LockTypes.Keywords );
            var folderMgr = new FolderManager( _session );
            folderMgr.PurgeFolder( folder, FolderManager.PurgeFolderFlags.IgnoreAllAndLog );

            // The FolderDeleted entry is saved last, after PurgeFolder has returned.
            var e = AuditEntry.NewEntry<FolderDeleted>( _session );
            e.Folder = folder;
            e.Save();
        }

        /// <summary>
        /// Posts a retention event to a managed folder and reports why it could not. The checks run
        /// in order: null folder, unmanaged, any hold, a disposal status (Destroying, Purging or
        /// Retain), event not found, then a post date outside today. The first failing check
        /// decides the result, and nothing is written.
        /// </summary>
        internal FolderPostEventResult PostEventToManagedFolder( Folder folder, long eventTypeId, System.DateTime eventDate, bool ignoreInstitutions )
        {
            FolderPostEventResult retVal = FolderPostEventResult.Success;
            if( folder == null )
            {
                retVal = FolderPostEventResult.InvalidFolder;
            }
            else if( !folder.IsManaged )
            {
                retVal = FolderPostEventResult.NonManagedFolder;
            }
            else if( folder.GetHolds().Count > 0 )
            {
                retVal = FolderPostEventResult.FolderOnHold;
            }
            else if( folder.FolderManagedStatus == FolderManagedStatus.Destroying || folder.FolderManagedStatus == FolderManagedStatus.Purging || folder.FolderManagedStatus == FolderManagedStatus.Retain )
            {
                // Only these three disposal statuses are rejected here; other statuses, such as
                // WaitingForApproval or Closed, go on to the event lookup.
                retVal = FolderPostEventResult.WrongFolderStatus;
            }
            else
            {
                RimEvent rimEvent = null;

                // look through the folder's event set
                if( !ignoreInstitutions )
                {
                    // With institutions honored, the event must belong to the event set the folder
                    // type gives this folder. A folder type with no event set leaves rimEvent
                    // null, which gives EventNotFoundOnFolder.
                    RimEventSet rimEventSet = folder.FolderType.GetEventSet( folder );
                    if( rimEventSet != null )
                        rimEvent = rimEventSet.GetEvents( _session ).Find( eventTypeId );

                }
                else
                {
                    // Looks the event up through the folder type while ignoring institutions,
                    // bypassing the folder's event set.
                    rimEvent = folder.FolderType.GetEventWhileIgnoringInstitutions( _session, eventTypeId );
                }

                if( rimEvent != null )
                {
                    // event found, insert it or error out if appropriate
                    if( !FlagUtility.IsFlagSet( rimEvent.Flags, RimEvent.EventFlags.AllowDifferentDate ) &&
                        ( eventDate - DataSource.GetDataSourceTime( _session.DataSourceName ).Date ).Days != 0 )
                    {
                        // Events without AllowDifferentDate must be posted for the data source's
                        // current day. eventDate minus today's midnight is taken in whole days:
                        // 15:00 today gives 0.625 days, so Days is 0 and the event passes. 09:00
                        // tomorrow gives 1.375 days, so Days is 1 and the result is ForceInvalid.
                        retVal = FolderPostEventResult.ForceInvalid;
                    }
                    else
                    {
                        // Errors while writing the event are logged inside createFolderEvent and
                        // do not change the Success result returned here.
                        createFolderEvent( folder, eventTypeId, eventDate );
                    }
                }
                else
                {
                    // event was not found on this folder
                    retVal = FolderPostEventResult.EventNotFoundOnFolder;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes one folder event row and, for events whose destination status is Open, Closed or
        /// CutOff, a matching Post audit entry. The post date is read only for events other than
        /// PlanChangeEventNum, so it may be null for that number alone.
        /// </summary>
        private void createFolderEvent( Folder folder, long eventnum, Nullable<System.DateTime> postdate )
        {
            try
            {
                IRecordsDataAccess access = RecordsDataAccessRegistry.Instance.GetService().Create( Session.DataSourceName );

                // The event definition is looked up by number in the data source's full event
                // list, not in the folder's event set.
                RimEvent re = RimEvent.GetEvents( Session.DataSourceName ).Find( eventnum );

                FolderEvent evt = new FolderEvent();
                evt.FolderNum = folder.ID;
                evt.Usernum = _session.User.ID;
                // EventDate is the data source's clock at insert time, independent of the
                // requested post date.
                evt.EventDate = DataSource.GetDataSourceTime( Session.DataSourceName );
                evt.RIMEventNum = eventnum;

                if( eventnum != PlanChangeEventNum )
                {
                    // The effect date is the post date moved forward by the event's delay; for
                    // example, a delay of 2 in Weeks units gives a date 14 days after the post
                    // date. The event's destination status becomes the folder's new status.
                    evt.EventEffectDate = CalculateEndDate( postdate.Value, re.DelayInterval, (RetentionUnits)re.DelayUnits );
                    evt.NewFolderStatus = re.DestStatus;
                }
                else
                {
                    // A plan change takes effect at once and carries no new folder status.
                    evt.EventEffectDate = DataSource.GetDataSourceTime( Session.DataSourceName );
                    evt.NewFolderStatus = 0;
                }

                // The audit entry below is built after this insert and copies evt.FolderEventNum
                // as it stands at that point.
                access.InsertFolderEvent( evt );

                if( re != null )
                {
                    PostRimLogItem entry = null;
                    // Only the three destination statuses below get an audit entry; any other
                    // value leaves entry null, and nothing is saved.
                    switch( re.DestStatus )
                    {
                        case (long)FolderManagedStatus.Open:
                            entry = AuditEntry.NewEntry<PostOpen>( Session );
                            break;
                        case (long)FolderManagedStatus.Closed:
                            entry = AuditEntry.NewEntry<PostClose>( Session );
                            break;
                        case (long)FolderManagedStatus.CutOff:
                            entry = AuditEntry.NewEntry<PostCutOff>( Session );
                            break;
                    }
                    if( entry != null )
                    {
                        entry.Folder = folder;
                        entry.EffectiveDate = evt.EventEffectDate;
                        entry.FolderEventNum = evt.FolderEventNum;
                        entry.SpecificRimEvent = re;
                        entry.Save();
                    }
                }
            }
            catch( System.Exception e )
            {
                // Failures anywhere in this method are logged at Error level and swallowed, so the
                // caller continues as if the event was posted.
                ErrorViewerWriter.Write( e, true, null, LogLevel.Error );
            }
        }

        /// <summary>
        /// This function purges the folder and the associated docs.
        /// </summary>
        /// <returns>True if the purge is successful; otherwise, false.</returns>
        /// <exception cref="System.Exception">The exception is thrown when the folder is not in the proper state or is locked.</exception>
        public bool ApproveFolderForDestruction( Folder folder )
        {
            // A null folder raises from Guard. The next two checks throw a plain Exception for a
            // folder that is not managed or not WaitingForApproval.
            Guard.VerifyArgumentNotNull( folder, "Folder" );

            if( !folder.IsManaged )
            {
                throw new System.Exception( "This method is not available for folders that are not in Records Management" );
            }

            if( folder.FolderManagedStatus != FolderManagedStatus.WaitingForApproval )
            {
                throw new System.Exception( "This folder is not awaiting approval for destruction." );
            }

            // A held folder is not an error: the method returns false before locking or writing
            // anything.
            if( folder.GetHolds().Count > 0 )
            {
                return false;
            }

            FolderLockStatus fls = null;
            // Same lock rule as in DeleteManagedFolder: only a lock held by this session is
            // accepted.
            if( folder.TryLock( Folder.LockTypes.Keywords, out fls ) == false && fls.Status != FolderLockStatus.FolderLock.FolderLockSameSession )
                throw new LockedByAnotherUserException( "This folder is currently locked by another user.", fls.UserWithLock );

            //insert an approval event
            var bulkApprove = AuditEntry.NewEntry<ApprovedDisposition>( _session );
            bulkApprove.Folder = folder;
            bulkApprove.User = _session.User;
            // The approval entry is saved before the disposal step runs, so it exists even if that
            // step throws afterwards.
            bulkApprove.Save();

            //continue removing the folder.
            RetentionStatus rs = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName ).GetStatusByFolderID( folder.ID );

            // The disposal step follows the effective status stored on the retention status, not
            // the folder's own WaitingForApproval status. For any value other than the three
            // handled here, only the approval entry is written and true is still returned.
            if( rs.EffectiveStatus == FolderManagedStatus.Destroying )
            {
                destroyFolder( folder, rs );
                // The lock is released after destroyFolder and retainFolder return; purgeFolder
                // releases it itself, before its folder purge.
                folder.TryUnlock( Folder.LockTypes.Keywords );
            }
            else if( rs.EffectiveStatus == FolderManagedStatus.Purging )
            {
                purgeFolder( folder, rs );
            }
            else if( rs.EffectiveStatus == FolderManagedStatus.Retain )
            {
                retainFolder( folder, rs );
                folder.TryUnlock( Folder.LockTypes.Keywords );
            }

            return true;
        }

        /// <summary>
        /// Destroys the folder's documents and moves its retention status into the destroyed state.
        /// The folder row stays in place with status Destroying, which
        /// GenerateCertificateOfDestruction later relies on to find it.
        /// </summary>
        private void destroyFolder( Folder folder, RetentionStatus retStatus )
        {
            // The folder's status is stored as Destroying before any document is purged.
            folder.UpdateManagedStatus( FolderManagedStatus.Destroying );
            folder.StoreFolder();

            //purge docs (for re-direct; we will look at the request module)
            using( this.Session.Security.OverrideKeywordSecurityChecks() )
            using( this.Session.Security.OverrideDocumentQuerySecurityChecks() )
            {
                // The security overrides let the query return every document in the folder
                // regardless of the current user's rights.
                DocumentQuery query = new DocumentQuery( _session );
                query.AddFolder( folder, true );
                using( DocumentResults results = query.Execute() )
                {
                    StorageProvider prov = new StorageProvider( _session );
                    foreach( Document doc in results )
                    {
                        // Each document gets its DocumentDestroyedByRIM entry before it is purged.
                        DocumentDestroyedByRIM docEntry = AuditEntry.NewEntry<DocumentDestroyedByRIM>( _session );
                        docEntry.Document = doc;
                        docEntry.Save();

                        using( ( (ISecurityOverride)Session ).OverrideRecordsManagementSecurity() )
                        {
                            // Each purge runs under a records management security override, with
                            // the flags to override holds and legal holds and to ignore associated
                            // objects.
                            prov.PurgeDocument( doc, PurgeFlags.OverrideHolds | PurgeFlags.IgnoreAssociatedObjects | PurgeFlags.OverrideLegalHolds );
                        }
                    }
                }
            }

            //update retention status event
            retStatus.PrevStatus = retStatus.CurrentStatus;
            // The status row records the transition: the old current status moves to PrevStatus,
            // the current status becomes Destroying, and the effective status becomes Unmanaged.
            // GenerateCertificateOfDestruction later reads PrevStatus to tell an approved
            // destruction from an automatic one.
            retStatus.CurrentStatus = FolderManagedStatus.Destroying;
            retStatus.EffectiveStatus = FolderManagedStatus.Unmanaged;
            // This entry time is what the certificate of destruction prints as the date destroyed.
            retStatus.EntryTime = DataSource.GetDataSourceTime( _session.DataSourceName );
            // The empty-time sentinel marks that no effective date applies any more; getDateString
            // renders it as "--".
            retStatus.EffectiveDate = BelviZaEmptyTime.Value;

            // Clears only the bit worth 2 and leaves every other flag bit as it was.
            retStatus.Flags &= ~2L;

            // Don't override the event number if we were overriding disposition - this keeps us
            // from confusing the "screening" about what evend is really being applied to the folder,
            // and what date it came from
            if( FlagUtility.IsFlagSet( retStatus.Flags, RetentionStatus.RSFlags.OverrideDisposition ) == false )
            {
                retStatus.EventNum = 0;
            }

            IRecordsDataAccess recordsDp = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName );

            recordsDp.UpdateRetentionStatus( retStatus );
            recordsDp.DeletePendingEventsForFolder( folder );

            // FolderDestroyed is written only after the documents and the status row have been
            // handled.
            var entry = AuditEntry.NewEntry<FolderDestroyed>( _session );
            entry.Folder = folder;
            entry.Save();
        }

        /// <summary>
        /// Removes the folder and its documents entirely. Unlike destroyFolder and retainFolder, it
        /// leaves the retention status row untouched and deletes the folder itself through
        /// FolderManager.
        /// </summary>
        private void purgeFolder( Folder folder, RetentionStatus retStatus )
        {
            folder.UpdateManagedStatus( FolderManagedStatus.Purging );
            folder.StoreFolder();

            // determine whether we should Keep the Logs
            bool bPurgeLogs = false;
            // With OverrideDisposition set, the purge-log choice comes from the retention status
            // flags. Otherwise it comes from the plan's PurgeLog flag, and a plan that cannot be
            // found means logs are kept.
            if( FlagUtility.IsFlagSet( retStatus.Flags, RetentionStatus.RSFlags.OverrideDisposition ) )
            {
                bPurgeLogs = FlagUtility.IsFlagSet( retStatus.Flags, RetentionStatus.RSFlags.PurgeLog );
            }
            else
            {
                // The plan is looked up by the ID stored on the retention status, not by the
                // folder's current mapping.
                RetentionPlan rp = RetentionPlan.GetRetentionPlans( _session.DataSourceName ).Find( retStatus.RetentionPlanID );
                if( rp != null )
                    bPurgeLogs = FlagUtility.IsFlagSet( rp.RetentionFlags, RetentionPlan.RPFlags.PurgeLog );
            }

            //purge docs (for re-direct; we will look at the request module)
            using( this.Session.Security.OverrideKeywordSecurityChecks() )
            using( this.Session.Security.OverrideDocumentQuerySecurityChecks() )
            {
                // As in destroyFolder, overridden security lets the query reach every document in
                // the folder.
                DocumentQuery query = new DocumentQuery( _session );
                query.AddFolder( folder, true );
                using( DocumentResults results = query.Execute() )
                {
                    StorageProvider prov = new StorageProvider( _session );
                    foreach( Document doc in results )
                    {
                        //PurgeCategories | PurgeDocuments | OverrideHolds | IgnoreAssociatedObjects  | OverrideLegalHolds
                        var flags = (PurgeFlags)( 1 + 2 + 4 + 8 );
                        // When logs are purged, each document purge also removes its records
                        // management logs.
                        if( bPurgeLogs ) //param already inverted
                            flags |= PurgeFlags.PurgeLogsForRecordsMangement;

                        using( ( (ISecurityOverride)Session ).OverrideRecordsManagementSecurity() )
                        {
                            prov.PurgeDocument( doc, flags );
                        }
                    }
                }
            }

            // IgnoreAllAndLog is the starting set. Purging logs adds PurgeRMLogs and clears
            // LogPurge, while keeping logs writes a FolderPurged audit entry instead.
            var delFlags = FolderManager.PurgeFolderFlags.IgnoreAllAndLog;
            if( bPurgeLogs ) //param already inverted
            {
                delFlags = (FolderManager.PurgeFolderFlags)FlagUtility.SetFlag( delFlags, FolderManager.PurgeFolderFlags.PurgeRMLogs, true );
                delFlags = (FolderManager.PurgeFolderFlags)FlagUtility.SetFlag( delFlags, FolderManager.PurgeFolderFlags.LogPurge, false );
            }
            else
            {
                var entry = AuditEntry.NewEntry<FolderPurged>(_session);
                entry.Folder = folder;
                entry.Save();
            }

            // The keyword lock is released before PurgeFolder runs, in the same order as
            // DeleteManagedFolder.
            folder.TryUnlock( Folder.LockTypes.Keywords );
            FolderManager folderMgr = new FolderManager( _session );
            folderMgr.PurgeFolder( folder, delFlags );
        }

        /// <summary>
        /// Marks the folder as kept permanently: its documents stay in place, while the folder and
        /// retention status move to Retain. This follows the same steps destroyFolder uses for
        /// Destroying, including the sentinel date, the cleared bit worth 2, the EventNum rule and
        /// the removal of pending events.
        /// </summary>
        private void retainFolder( Folder folder, RetentionStatus retStatus )
        {

            folder.UpdateManagedStatus( FolderManagedStatus.Retain );
            folder.StoreFolder();

            retStatus.PrevStatus = retStatus.CurrentStatus;
            retStatus.CurrentStatus = FolderManagedStatus.Retain;
            retStatus.EffectiveStatus = FolderManagedStatus.Unmanaged;
            retStatus.EntryTime = DataSource.GetDataSourceTime( _session.DataSourceName );
            retStatus.EffectiveDate = BelviZaEmptyTime.Value;

            retStatus.Flags &= ~2L;

            // Don't override the event number if we were overriding disposition - this keeps us
            // from confusing the "screening" about what evend is really being applied to the folder,
            // and what date it came from
            if( FlagUtility.IsFlagSet( retStatus.Flags, RetentionStatus.RSFlags.OverrideDisposition ) == false )
            {
                retStatus.EventNum = 0;
            }

            IRecordsDataAccess recordsDp = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName );

            recordsDp.UpdateRetentionStatus( retStatus );
            recordsDp.DeletePendingEventsForFolder( folder );

            var entry = AuditEntry.NewEntry<FolderRetained>( _session );
            entry.Folder = folder;
            entry.Save();
        }

        /// <summary> Gets the retention status information for this folder. </summary>
        public Meldanix.Core.Records.Module.DispositionStatus GetRetentionStatus( Folder folder )
        {
            // An unmanaged folder gets a status marked invalid with no instructions, hold data or
            // dates; IsStatusValid being false tells the caller that the rest is empty.
            if( folder.FolderManagedStatus == FolderManagedStatus.Unmanaged )
                return new Meldanix.Core.Records.Module.DispositionStatus( false );

            Meldanix.Core.Records.Module.DispositionStatus retval = new DispositionStatus( true );
            if( folder.FolderManagedStatus == FolderManagedStatus.Destroying )
            {
                // IsDeleted follows the folder's own status, not the retention status row.
                retval.IsDeleted = true;
            }

            IRecordsDataAccess recordsDp = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName );

            // Hold is tested as a flag bit within the folder status, so OnHold can be set together
            // with another status value.
            if( FlagUtility.IsFlagSet( folder.FolderManagedStatus, FolderManagedStatus.OnHold ) )
            {
                retval.IsOnHold = true;

                foreach( Hold h in folder.GetHolds() )
                {
                    // Each hold contributes its description with trailing whitespace removed; the
                    // list stays empty when the folder is not on hold.
                    retval.HoldReasons.Add( h.Description.TrimEnd() );
                }
            }
            else
            {
                retval.IsOnHold = false;
            }

            RetentionStatus status = recordsDp.GetStatusByFolderID( folder.ID );
            // Both the status row and its plan are required; if either is missing, Guard raises
            // instead of a partial result being returned.
            Guard.VerifyArgumentNotNull( status, "RetentionStatus" );

            RetentionPlan rPlan = RetentionPlan.GetRetentionPlans( _session.DataSourceName ).Find( status.RetentionPlanID );
            Guard.VerifyArgumentNotNull( rPlan, "RetentionPlan" );

            RimEvent rimEvent = null;
            if( ( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideInterval ) == true ) ||
                 ( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideDisposition ) == true ) )
            {
                // The overriding event is loaded only when an override flag is set, and it is read
                // below only under those same flags.
                rimEvent = RimEvent.GetEvents( _session.DataSourceName ).Find( status.EventNum );
            }

            if( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideInterval ) == true )
            {
                retval.EventOverrideStatus = true;
            }

            if( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideDisposition ) == true )
            {
                retval.EventOverrideDisposition = true;
            }

            // "--" stays in place for any date the current status does not supply.
            string openDate = "--";
            string closeDate = "--";
            string cutoffDate = "--";

            // Only the low 31 bits of the current status are kept, so any bits above them do not
            // stop it from matching the case labels and comparisons below.
            FolderManagedStatus currentStatus = status.CurrentStatus & (FolderManagedStatus)unchecked((long)(0x7FFFFFFF));

            switch( currentStatus )
            {
                // For Open, the cutoff date is projected from the effective date and the close
                // date from the cutoff. With no effective date yet, the open date itself shows as
                // awaiting an event.
                case FolderManagedStatus.Open:
                {
                    if( BelviZaEmptyTime.IsBelviZaNull( status.EffectiveDate ) == false )
                    {
                        openDate = getDateString( status.EffectiveDate );
                        DateTime autoDate = BelviZaEmptyTime.Value;

                        // Bits 4 to 7 of the plan flags select how cutoff is reached; for example,
                        // flags 0x115 give (0x115 & 0xF0) >> 4 = 1.
                        long nAutoEvent = ( rPlan.RetentionFlags & 0xF0 ) >> 4;
                        switch( nAutoEvent )
                        {
                            // A system period ends at a calendar or fiscal boundary computed by
                            // CalculatePeriodEndDate.
                            case (long)RetentionPlan.RetFlags.SysPeriod:
                            {
                                // The fiscal year date is read from the records store each time
                                // this branch runs.
                                DateTime dtFYDate = recordsDp.GetFiscalYear();

                                autoDate = CalculatePeriodEndDate(
                                                            status.EffectiveDate,
                                                            dtFYDate,
                                                            (RetentionPlan.AutoEvent)rPlan.CutoffSysInterval
                                );
                            }
                            break;

                            // Value 0 means a fixed interval: the effective date plus the plan's
                            // cutoff interval in its units.
                            case 0:
                            {
                                autoDate = CalculateEndDate( status.EffectiveDate,
                                                             rPlan.CutoffInterval,
                                                             (RetentionUnits)rPlan.CutoffUnits
                                );
                            }
                            break;
                        }

                        // Unless cutoff waits for an event, the projected cutoff is shown, and the
                        // close date is that cutoff plus the retention period. An event-driven
                        // cutoff shows as awaiting an event and leaves the close date at "--".
                        if( nAutoEvent != (long)RetentionPlan.RetFlags.Event )
                        {
                            cutoffDate = getDateString( autoDate );

                            autoDate = CalculateEndDate( autoDate,
                                                         rPlan.RetentionPeriod,
                                                         (RetentionUnits)rPlan.RetentionUnits
                            );

                            closeDate = getDateString( autoDate );
                        }
                        else
                        {
                            cutoffDate = Strings.GetString( "STR_RC_RIM_AWAITINGEVENT" );
                        }
                    }
                    else
                    {
                        openDate = Strings.GetString( "STR_RC_RIM_AWAITINGEVENT" );
                    }
                }
                break;

                // For Closed, the entry time is shown as the open date and the effective date as
                // the cutoff date. The close date is the effective date plus the retention period.
                case FolderManagedStatus.Closed:
                {
                    openDate = getDateString( status.EntryTime );

                    if( BelviZaEmptyTime.IsBelviZaNull( status.EffectiveDate ) == false )
                    {
                        cutoffDate = getDateString( status.EffectiveDate );

                        closeDate = getDateString( CalculateEndDate(
                            status.EffectiveDate,
                            rPlan.RetentionPeriod,
                            (RetentionUnits)rPlan.RetentionUnits
                        )
                        );
                    }
                    else
                    {
                        cutoffDate = Strings.GetString( "STR_RC_RIM_AWAITINGEVENT" );
                    }
                }
                break;

                // For CutOff, the entry time is the cutoff date and the stored effective date is
                // the close date.
                case FolderManagedStatus.CutOff:
                {
                    cutoffDate = getDateString( status.EntryTime );

                    closeDate = getDateString( status.EffectiveDate );
                }
                break;

                // Disposal statuses show only the entry time, as the close date.
                case FolderManagedStatus.Destroying:
                case FolderManagedStatus.WaitingForApproval:
                case FolderManagedStatus.Retain:
                {
                    closeDate = getDateString( status.EntryTime );
                }
                break;
            }

            // The open row describes how the folder closes, so it uses the plan's Close settings
            // with instruction number 1 and the plan's low four flag bits as the instruction type.
            long settingUnits = rPlan.CloseUnits;
            long settingInterval = rPlan.CloseInterval;
            long settingSysInterval = rPlan.CloseSysInterval;
            long ctype = rPlan.RetentionFlags & 15;
            if( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideInterval ) &&
                currentStatus == FolderManagedStatus.Open )
            {
                // An interval override replaces the settings only on the row for the folder's
                // current stage. Here the Open row takes them from the overriding event, whose
                // flag bits 4 to 7 give the type.
                settingUnits = rimEvent.EventUnits;
                settingInterval = rimEvent.EventInterval;
                settingSysInterval = rimEvent.EventSysInterval;
                ctype = ( rimEvent.Flags & 0xF0 ) >> 4;
            }
            // IsCurrent marks the row of the folder's present stage; all three of these rows are
            // built for every managed folder.
            retval.OpenInstruction = new Meldanix.Core.Records.Module.Instruction(
                    Strings.GetString( "STR_RC_RIM_OPEN" ),
                    generateInstructionText( settingUnits,
                                             settingInterval,
                                             settingSysInterval,
                                             1,
                                             ctype
                    ),
                    openDate,
                    currentStatus == FolderManagedStatus.Open
            );

            // The close row describes cutoff: the plan's Cutoff settings with instruction number 2
            // and bits 4 to 7 of the plan flags as the type.
            settingUnits = rPlan.CutoffUnits;
            settingInterval = rPlan.CutoffInterval;
            settingSysInterval = rPlan.CutoffSysInterval;
            ctype = ( rPlan.RetentionFlags & 0xF0 ) >> 4;

            if( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideInterval ) &&
                currentStatus == FolderManagedStatus.Closed )
            {
                settingUnits = rimEvent.EventUnits;
                settingInterval = rimEvent.EventInterval;
                settingSysInterval = rimEvent.EventSysInterval;
                ctype = ( rimEvent.Flags & 0xF0 ) >> 4;
            }
            retval.CloseInstruction = new Meldanix.Core.Records.Module.Instruction(
                    Strings.GetString( "STR_RC_RIM_CLOSED" ),
                    generateInstructionText( settingUnits,
                                             settingInterval,
                                             settingSysInterval,
                                             2,
                                             ctype
                    ),
                    closeDate,
                    currentStatus == FolderManagedStatus.Closed
            );

            // The cutoff row describes final disposition: the retention period and units, with the
            // destruction flags passed in place of a system interval and instruction number 3.
            settingUnits = rPlan.RetentionUnits;
            long settingPeriod = rPlan.RetentionPeriod;

            if( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideInterval ) &&
                currentStatus == FolderManagedStatus.CutOff )
            {
                settingUnits = rimEvent.EventUnits;
                settingPeriod = rimEvent.EventInterval;
            }

            // Bit 0x100 of the flags is kept as is, so ctypeFinal is either 0 or 0x100;
            // generateInstructionText adds the requires-approval text only for 0x100.
            long destrStatus = rPlan.DestructionFlags;
            long ctypeFinal = rPlan.RetentionFlags & 0x100;

            if( FlagUtility.IsFlagSet( status.Flags, RetentionStatus.RSFlags.OverrideDisposition ) )
            {
                // A disposition override takes both the destruction action and the 0x100 bit from
                // the overriding event, whatever the current stage.
                destrStatus = rimEvent.DestructionFlags;
                ctypeFinal = rimEvent.Flags & 0x100;
            }

            retval.CutOffInstruction = new Meldanix.Core.Records.Module.Instruction(
                    Strings.GetString( "STR_RC_RIM_CUTOFF2" ),
                    generateInstructionText( settingUnits,
                                             settingPeriod,
                                             destrStatus,
                                             3,
                                             ctypeFinal
                    ),
                    cutoffDate,
                    currentStatus == FolderManagedStatus.CutOff
            );

            // A final row is added only for Destroying, DestroyPending, WaitingForApproval and
            // Retain. Assigning it also makes IsFinalPresent true.
            if( currentStatus == FolderManagedStatus.Destroying )
            {
                retval.FinalInstruction = new Meldanix.Core.Records.Module.Instruction(
                        Strings.GetString( "STR_RC_RIM_DESTROYED" ),
                        Strings.GetString( "STR_RC_RIM_FOLDERDESTROYED" ),
                        null,   //leave this away - it just looks weird to the user
                        true
                );
            }
            else if( currentStatus == FolderManagedStatus.DestroyPending )
            {
                retval.FinalInstruction = new Meldanix.Core.Records.Module.Instruction(
                        Strings.GetString( "STR_RC_RIM_DESTROYED" ),
                        Strings.GetString( "STR_RC_RIM_PENDING" ),
                        null,   //leave this away - it just looks weird to the user
                        true
                );
            }
            else if( currentStatus == FolderManagedStatus.WaitingForApproval )
            {
                retval.FinalInstruction = new Meldanix.Core.Records.Module.Instruction(
                        Strings.GetString( "STR_RC_RIM_APPROVAL" ),
                        Strings.GetString( "STR_RC_RIM_DESTROYUPONRECEIPT" ),
                        null,   //leave this away - it just looks weird to the user
                        true
                );
            }
            else if( currentStatus == FolderManagedStatus.Retain )
            {
                retval.FinalInstruction = new Meldanix.Core.Records.Module.Instruction(
                        Strings.GetString( "STR_RC_RIM_PERMANENT2" ),
                        Strings.GetString( "STR_RC_RIM_ISPERMANENT" ),
                        null,
                        true
                );
            }

            return retval;
        }

        private string getDateString( DateTime date )
        {
            DateTime nulldate = BelviZaEmptyTime.Value;
            // Turns the empty-time sentinel into "--" and any other date into the current
            // culture's short date form.
            return date == nulldate ? "--" : date.ToShortDateString();
        }

        /// <summary>
        /// Builds one instruction sentence from three parts: an action chosen by instrNum, a timing
        /// part chosen by auxParam, and an optional approval note. The localized ordering string
        /// decides how the three are joined.
        /// </summary>
        private string generateInstructionText( long units, long period, long sysInterval, long instrNum, long auxParam )
        {
            // we need a local copy so we can set it to match the data we show the user
            long autoinstr = auxParam;
            // Holds the approval bit only for instrNum 3; it stays 0 for the other rows, so they
            // never show the approval note.
            long direct = 0;

            string instr = string.Empty;
            string instrSection = string.Empty;
            string extraDisplay = string.Empty;
            switch( instrNum )
            {
                case 1:
                    instr = Strings.GetString( "STR_RC_RIM_CLOSE" );
                    break;

                case 2:
                    instr = Strings.GetString( "STR_RC_RIM_CUTOFF" );
                    break;

                case 3:
                    // For the disposal row, sysInterval carries the destruction flags instead of a
                    // system interval and selects the action verb.
                    switch( (RetentionPlan.RPDestructionFlags)sysInterval )
                    {
                        case RetentionPlan.RPDestructionFlags.Destroy:
                            instr = Strings.GetString( "STR_RC_RIM_DESTROY" );
                            break;

                        case RetentionPlan.RPDestructionFlags.Purge:
                            instr = Strings.GetString( "STR_RC_RIM_PURGE" );
                            break;

                        case RetentionPlan.RPDestructionFlags.Retain:
                            instr = Strings.GetString( "STR_RC_RIM_PERMANENT" );
                            break;

                        default:
                            instr = Strings.GetString( "Unknown destruction status" );
                            break;
                    }
                    // The disposal row always uses the period and units for timing, and the value
                    // passed as auxParam becomes the approval bit tested at the end.
                    direct = auxParam;
                    autoinstr = 0;
                    break;
            }

            // auxParam 0 means a fixed period, 1 means a system interval, and any other value
            // means waiting for an event; for example, auxParam 2 shows the on-event text.
            if( autoinstr == 0 )
            {
                // A period of 0 reads as immediately, regardless of units. Otherwise the units
                // choose the localized after-N text; for example, period 3 in Months uses the
                // months string with 3.
                if( period == 0 )
                {
                    instrSection = Strings.GetString( "STR_RC_RIM_IMMEDIATELY" );
                }
                else
                {
                    switch( (RetentionUnits)units )
                    {
                        case RetentionUnits.Days:
                            instrSection = Strings.GetString( "STR_RC_RIM_AFTERDAYS", period );
                            break;

                        case RetentionUnits.Weeks:
                            instrSection = Strings.GetString( "STR_RC_RIM_AFTERWEEKS", period );
                            break;

                        case RetentionUnits.Months:
                            instrSection = Strings.GetString( "STR_RC_RIM_AFTERMONTH", period );
                            break;

                        case RetentionUnits.Years:
                            instrSection = Strings.GetString( "STR_RC_RIM_AFTERYEAR", period );
                            break;

                        default:
                            instrSection = "after " + period + " unknown unit"; // this isn't localized because it should never happen.
                            break;
                    }
                }
            }
            else if( autoinstr == 1 )
            {
                // sysInterval is read as a SystemInterval value from 1 to 7; anything else shows
                // "(unknown)".
                switch( (SystemInterval)sysInterval )
                {
                    case SystemInterval.EndOfFiscalHalf:
                        instrSection = Strings.GetString( "STR_RC_RIM_ENDFISCALHALF" );
                        break;

                    case SystemInterval.EndOfFiscalQuarter:
                        instrSection = Strings.GetString( "STR_RC_RIM_ENDFISCALQUARTER" );
                        break;

                    case SystemInterval.EndOfFiscalYear:
                        instrSection = Strings.GetString( "STR_RC_RIM_ENDFISCALYEAR" );
                        break;

                    case SystemInterval.EndOfHalf:
                        instrSection = Strings.GetString( "STR_RC_RIM_ENDHALF" );
                        break;

                    case SystemInterval.EndOfMonth:
                        instrSection = Strings.GetString( "STR_RC_RIM_ENDMONTH" );
                        break;

                    case SystemInterval.EndOfQuarter:
                        instrSection = Strings.GetString( "STR_RC_RIM_ENDQUARTER" );
                        break;

                    case SystemInterval.EndOfYear:
                        instrSection = Strings.GetString( "STR_RC_RIM_ENDYEAR" );
                        break;

                    default:
                        instrSection = "(unknown)"; // this isn't localized because it should never happen.
                        break;
                }
            }
            else
            {
                instrSection = Strings.GetString( "STR_RC_RIM_ONEVENT" );
            }

            // Exactly 0x100 is required, matching the masked value passed from GetRetentionStatus.
            if( direct == 0x100 )
            {
                extraDisplay = Strings.GetString( "STR_RC_RIM_REQUIRESAPPROVAL" );
            }

            return string.Format( Strings.GetString( "STR_RC_RIM_INSTRUCTIONORDERING" ), instr, instrSection, extraDisplay );
        }

        /// <summary>
        /// Builds the plain text of a certificate of destruction for a rendition. It holds document
        /// information, then the folder's plan, any disposition override, the awaiting-approval and
        /// destruction dates and who approved, and finally the keywords if the user may edit index
        /// values.
        /// </summary>
        internal string GenerateCertificateOfDestruction( Rendition rendition, long charactersPerLine )
        {
            StringBuilder sb = new StringBuilder( 1024 );
            // The rendition's text encoding is set to UTF-16 (Encoding.Unicode) before any text is
            // built.
            rendition.TextEncoding = Encoding.Unicode;

            // Get the keywords for rendition
            ComplianceUtility.CertificateOfDestructionDocumentInfoBuilder( sb, rendition, charactersPerLine );

            sb.AppendLine();

            // Get the RM information
            FolderQuery fq = new FolderQuery( Session );

            // this part is not using document-security-checks-overridden documents or folders
            // to build the data.
            FolderList folders = fq.GetStaticFoldersForDocument( rendition.Document.ID );

            // Takes the first folder holding the document that is of a records-managed content
            // type and still has status Destroying, the state destroyFolder leaves the folder in.
            Folder f = null;
            foreach( Folder folder in folders )
            {
                if( folder.FolderType.IsContentTypeRecordsManaged && folder.FolderManagedStatus == FolderManagedStatus.Destroying )
                {
                    f = folder;
                    break;
                }
            }

            IRecordsDataAccess recordsDp = RecordsDataAccessRegistry.Instance.GetService().Create( _session.DataSourceName );

            // The retention status and plan of that folder are required; if either is missing,
            // Guard raises.
            RetentionStatus rs = recordsDp.GetStatusByFolderID( f.ID );
            Guard.VerifyArgumentNotNull( rs, "RetentionStatus" );

            RetentionPlan rp = RetentionPlan.GetRetentionPlans( _session.DataSourceName ).Find( rs.RetentionPlanID );
            Guard.VerifyArgumentNotNull( rp, "RetentionPlan" );

            ComplianceUtility.wrapLongString(
                sb,
                Strings.GetString( "STR_RC_COD_RETENTIONPLAN", rp.NameLocalized ),
                charactersPerLine
            );
            // An override event line is added only when OverrideDisposition is set. Its event is
            // found by the EventNum that destroyFolder keeps in that case.
            if( FlagUtility.IsFlagSet( rs.Flags, RetentionStatus.RSFlags.OverrideDisposition ) )
            {
                RimEvent res = RimEvent.GetEvents( _session.DataSourceName ).Find( rs.EventNum );
                ComplianceUtility.wrapLongString(
                    sb,
                    Strings.GetString( "STR_RC_COD_EVENTOVERRIDE", res.NameLocalized ),
                    charactersPerLine
                );
            }

            // The awaiting-approval line is skipped when the store has no date for it.
            DateTime? dateEnteredAwaitingForApproval = recordsDp.GetDateFolderEnteredAwaitingApproval( f );
            if( dateEnteredAwaitingForApproval != null )
            {
                sb.Append(
                    Strings.GetString(
                        "STR_RC_COD_ENTEREDAWAITINGAPPROVAL",
                        DateTimeFormatUtility.ToString( (DateTime)dateEnteredAwaitingForApproval, DateTimeFormat.UserDateTimeWithSeconds )
                    )
                );
                sb.AppendLine();
            }

            // The destruction date is the entry time that destroyFolder stored on the retention
            // status.
            sb.Append( Strings.GetString( "STR_RC_COD_DATEDESTROYED", DateTimeFormatUtility.ToString( rs.EntryTime, DateTimeFormat.UserDateTimeWithSeconds ) ) );
            sb.AppendLine();

            string user = string.Empty;
            // A destruction that passed through WaitingForApproval names its approver. It falls
            // back to the unknown text when no approver ID above 0 is found or the user is not in
            // the cache. Any other previous status is shown as automatic.
            if( rs.PrevStatus == FolderManagedStatus.WaitingForApproval )
            {
                user = Strings.GetString( "STR_RC_COD_UNKNOWN" );

                long approverId = recordsDp.GetIDForUserWhoApprovedDisposition( f );
                if( approverId > 0 )
                {
                    // Approver names come from the cached user list of the session's data source.
                    UserInfo u = CachedUserInfoProvider.GetCachedUserInfo( _session.DataSourceName ).Find( approverId );
                    if( u != null )
                        user = u.DisplayName;
                }
            }
            else
            {
                user = Strings.GetString( "STR_RC_COD_AUTOMATIC" );
            }
            ComplianceUtility.wrapLongString( sb, Strings.GetString( "STR_RC_COD_DESTRUCTIONAPPROVEDBY", user ), charactersPerLine );

            sb.AppendLine();

            // Without EditIndexValues on the document's type, the certificate ends here with no
            // keyword section.
            if( User.GetDocumentTypePrivileges( _session, DocumentPrivilege.EditIndexValues, rendition.Document ) == false )
                return sb.ToString();

            // Keywords are listed in their display order for the document's type.
            KeywordRecordList keywordRecords = KeywordDisplayUtility.GetKeywordRecordsInDisplayOrder( _session, rendition.Document, rendition.Document.DocumentType, false );

            // Get the keywords for rendition
            ComplianceUtility.CertificateOfDestructionKeywordInfoBuilder( sb, rendition, charactersPerLine, keywordRecords );
            return sb.ToString();
        }

        /// <summary>
        /// Returns the end of the month, quarter, half or year period that startDate falls in.
        /// Calendar periods use 31 Dec 23:59:59 of startDate's year as the year end, and fiscal
        /// periods use FYDate. For example, a 10 May start with EndOfQuarter steps back from 31 Dec
        /// to 30 Sep, 30 Jun and 30 Mar, then forward three months to 30 Jun 23:59:59.
        /// </summary>
        internal static DateTime CalculatePeriodEndDate( DateTime startDate, DateTime FYDate, RetentionPlan.AutoEvent period )
        {
            DateTime baseDate = startDate;
            int iBaseYear = baseDate.Year;
            bool bIsLastDayOfMonth = false;

            // Determine if startDate is last day of month
            DateTime tmpDate = baseDate;
            tmpDate.AddDays( 1 );
            if( tmpDate.Month != baseDate.Month )
                bIsLastDayOfMonth = true;

            // Determine Fiscal Year for this date
            DateTime FYDateToUse;
            // Fiscal periods count from the stored fiscal year date instead of the calendar year
            // end.
            if( period == RetentionPlan.AutoEvent.EndOfFiscalHalf ||
                period == RetentionPlan.AutoEvent.EndOfFiscalQuarter ||
                period == RetentionPlan.AutoEvent.EndOfFiscalYear )
            {
                DateTime fyDate = FYDate;

                FYDateToUse = fyDate;
                // A fiscal year date on its month's last day, such as 30 Jun, makes the results
                // snap to month ends as well.
                if( System.DateTime.DaysInMonth( fyDate.Year, fyDate.Month ) == fyDate.Day )
                    bIsLastDayOfMonth = true;
            }
            else
            {
                // Calendar periods use the last second of the start year as the year end.
                FYDateToUse = new DateTime( iBaseYear, 12, 31, 23, 59, 59 );
            }

            bool done = false;
            // The year end is moved forward one year at a time until it lies after startDate; for
            // example, a fiscal end of 30 Jun earlier than a 15 Aug start advances to the first 30
            // Jun after that start.
            while( !done )
            {
                done = baseDate.CompareTo( FYDateToUse ) < 0;
                if( !done )
                    FYDateToUse = FYDateToUse.AddYears( 1 );
            }

            // Calendar quarters and halves always snap to month ends, because stepping back from
            // 31 Dec by months lands on the 30th and can stay there, e.g. 30 Mar.
            if( RetentionPlan.AutoEvent.EndOfHalf == period || RetentionPlan.AutoEvent.EndOfQuarter == period )
            {
                bIsLastDayOfMonth = true;
            }

            // Now calculate the end of the period
            switch( period )
            {
                case RetentionPlan.AutoEvent.EndOfMonth:
                    long days1 = System.DateTime.DaysInMonth( baseDate.Year, baseDate.Month );
                    // Moves to the month's last day; for example, the 10th of a 30-day month gains
                    // 20 days. The time of day is kept.
                    baseDate = baseDate.AddDays( days1 - baseDate.Day );
                    break;

                case RetentionPlan.AutoEvent.EndOfQuarter:
                case RetentionPlan.AutoEvent.EndOfFiscalQuarter:
                case RetentionPlan.AutoEvent.EndOfHalf:
                case RetentionPlan.AutoEvent.EndOfFiscalHalf:
                    int period1 = 0;

                    // Quarters step by 3 months and halves by 6.
                    if( period == RetentionPlan.AutoEvent.EndOfFiscalQuarter || period == RetentionPlan.AutoEvent.EndOfQuarter )
                        period1 = 3;
                    else
                        period1 = 6;

                    DateTime endOfPeriod = FYDateToUse;
                    bool stepBack = endOfPeriod.CompareTo( baseDate ) > 0;
                    while( stepBack )
                    {
                        // Steps back from the year end by whole periods until the date is earlier
                        // than startDate; the single step forward below then gives the end of the
                        // period containing it.
                        endOfPeriod = endOfPeriod.AddMonths( 0 - period1 );
                        stepBack = endOfPeriod.CompareTo( baseDate ) >= 0;
                    }

                    endOfPeriod = endOfPeriod.AddMonths( period1 );

                    baseDate = endOfPeriod;

                    // Snapping corrects ends that month arithmetic left short; for example, 30 Mar
                    // becomes 31 Mar.
                    if( bIsLastDayOfMonth )
                    {
                        long days2 = System.DateTime.DaysInMonth( baseDate.Year, baseDate.Month );
                        baseDate = baseDate.AddDays( days2 - baseDate.Day );
                    }
                    break;

                case RetentionPlan.AutoEvent.EndOfYear:
                case RetentionPlan.AutoEvent.EndOfFiscalYear:
                    // Year periods end at the adjusted year end itself.
                    baseDate = FYDateToUse;
                    break;
            }

            return baseDate;
        }

        /// <summary>
        /// Adds a period in the given units to startDate. Weeks count as 7 days each, months and
        /// years use calendar arithmetic that clamps to the month's last day, and unknown units
        /// return startDate unchanged.
        /// </summary>
        internal static DateTime CalculateEndDate( DateTime startDate, long retentionPeriod, RetentionUnits retentionUnits )
        {
            DateTime retVal;
            switch( retentionUnits )
            {
                case RetentionUnits.Days:
                    retVal = startDate.AddDays( retentionPeriod );
                    break;

                case RetentionUnits.Weeks:
                    // For example, 3 weeks adds 21 days.
                    retVal = startDate.AddDays( retentionPeriod * 7 );
                    break;

                case RetentionUnits.Months:
                    // Month and year counts are narrowed to int for the DateTime methods.
                    retVal = startDate.AddMonths( (int)retentionPeriod );
                    break;

                case RetentionUnits.Years:
                    retVal = startDate.AddYears( (int)retentionPeriod );
                    break;

                default:
                    retVal = startDate;
                    break;
            }

            return retVal;
        }

        /// <summary> The RetentionUnits are used by the RetentionPlan, Event and RetentionStatus objects. </summary>
        internal enum RetentionUnits : long
        {
            /// <summary> </summary>
            Days = 1,

            /// <summary> </summary>
            Weeks = 2,

            /// <summary> </summary>
            Months = 3,

            /// <summary> </summary>
            Years = 4,
        }

        internal enum DestinationStatus : long
        {
            Open = 1,
            Close = 2,
            Cutoff = 3,
            Destroy = 4,
        }

        internal enum NewFolderStatus : long
        {
            Open = 1,
            Close = 2,
            Hold = 3,
            Destroy = 4,
        }

        /// <summary> System intervals </summary>
        public enum SystemInterval : long
        {
            /// <summary> </summary>
            EndOfMonth = 1,

            /// <summary> </summary>
            EndOfQuarter = 2,

            /// <summary> </summary>
            EndOfHalf = 3,

            /// <summary> </summary>
            EndOfYear = 4,

            /// <summary> </summary>
            EndOfFiscalQuarter = 5,

            /// <summary> </summary>
            EndOfFiscalHalf = 6,

            /// <summary> </summary>
            EndOfFiscalYear = 7,
        }

        /// <summary> Options that can be sent to screening. </summary>
        public enum ScreeningOption : long
        {
            /// <summary> </summary>
            DueDate = 0,

            /// <summary> </summary>
            Action = 1,

            /// <summary> </summary>
            WaitingForEvent = 2,

            /// <summary> </summary>
            TransferLoc = 3,

            /// <summary> </summary>
            CategoryURI = 4,

            /// <summary> </summary>
            FolderURI = 5,

            /// <summary> </summary>
            Location = 6,

            /// <summary> </summary>
            Frozen = 7,

            /// <summary> </summary>
            VitalReviewDueDate = 8,

            /// <summary> </summary>
            VitalRecordReviewedDate = 9,

            /// <summary> These settings control screening options for RIM's Assigned Screening (default screening) </summary>
            NoDisposition = 10,

            /// <summary> These settings control screening options for RIM's Assigned Screening (default screening) </summary>
            PostEventWait = 11,

            /// <summary> </summary>
            ReviewCycle = 12,
        };

        /// <summary> Disposition actions </summary>
        public enum DispositionAction : long
        {
            /// <summary> Result of dispositon procedure is cutoff </summary>
            Cutoff = 1,

            /// <summary> Result of dispositon procedure is close </summary>
            Close = 2,

            /// <summary> Result of dispositon procedure is destroy </summary>
            Destroy = 3,

            /// <summary> Result of dispositon procedure is transfer </summary>
            Transfer = 4,

            /// <summary> Result of dispositon procedure is accession </summary>
            Accession = 5,

            /// <summary> Result of dispositon procedure is not set </summary>
            NotScheduled = 8,
        };


        /// <summary> How to build instruction text for a disposition policy </summary>
        public class Instruction
        {
            /// <summary>
            /// All four values are set once by the internal constructor and exposed read-only, so
            /// an Instruction does not change after GetRetentionStatus builds it.
            /// </summary>
            string _instructionName = null;
            string _instructionText = null;
            string _calcDate = null;
            bool _current = false;

            /// <summary>
            /// calcDate may be null, as the final rows pass; isCurrent marks the row of the
            /// folder's present stage.
            /// </summary>
            internal Instruction(
                                string instructionName,
                                string instructionText,
                                string calcDate,
                                bool isCurrent
                )
            {
                this._instructionName = instructionName;
                this._instructionText = instructionText;
                this._calcDate = calcDate;
                this._current = isCurrent;
            }

            /// <summary> Name of the kind of instruction </summary>
            public string InstructionName { get { return _instructionName; } }

            /// <summary> How to construct the instruction </summary>
            public string InstructionText { get { return _instructionText; } }

            /// <summary> Date's to display in the UI </summary>
            public string CalcDate { get { return _calcDate; } }

            /// <summary> In the current instructions for a policy? </summary>
            public bool IsCurrent { get { return _current; } }
        }

        /// <summary> hold the data for displaying retention/disposition stuff in the UI </summary>
        public class DispositionStatus
        {
            /// <summary>
            /// All flags start false and the instruction rows stay null until GetRetentionStatus
            /// fills them.
            /// </summary>
            bool _isStatusValid = false;
            bool _folderDeleted = false;
            bool _onHold = false;
            List<string> _holdReasonCollection = null;
            bool _eventOverrideStatus = false;
            bool _eventOverrideDisposition = false;
            bool _finalPresent = false;

            Instruction _openInstruction = null;
            Instruction _closeInstruction = null;
            Instruction _cutoffInstruction = null;
            Instruction _finalInstruction = null;

            /// <summary> </summary>
            internal DispositionStatus( bool isStatusValid )
            {
                this._isStatusValid = isStatusValid;
                this._folderDeleted = false;
                this._onHold = false;
                // The hold reasons list is created here, so HoldReasons is never null, even for an
                // invalid status.
                this._holdReasonCollection = new List<string>();
                this._eventOverrideStatus = false;
                this._eventOverrideDisposition = false;
                this._finalPresent = false;
            }

            /// <summary> the UI is expecting to get disposition data back.  If you didn't get that it was because the folder wasn't in Records </summary>
            public bool IsStatusValid { get { return _isStatusValid; } }

            /// <summary> Folder already Destroyed </summary>
            public bool IsDeleted { get { return _folderDeleted; } internal set { _folderDeleted = value; } }

            /// <summary> Is the folder on hold? </summary>
            public bool IsOnHold { get { return _onHold; } internal set { _onHold = value; } }

            /// <summary> If the folder is on hold what are the reasons it is on hold? </summary>
            public List<string> HoldReasons { get { return _holdReasonCollection; } }

            /// <summary> Has an event overridden the interval for this folder </summary>
            public bool EventOverrideStatus { get { return _eventOverrideStatus; } internal set { _eventOverrideStatus = value; } }

            /// <summary> Has an event overridden the final disposition for this folder </summary>
            public bool EventOverrideDisposition { get { return _eventOverrideDisposition; } internal set { _eventOverrideDisposition = value; } }

            /// <summary> </summary>
            public Instruction OpenInstruction { get { return _openInstruction; } internal set { _openInstruction = value; } }

            /// <summary> </summary>
            public Instruction CloseInstruction { get { return _closeInstruction; } internal set { _closeInstruction = value; } }

            /// <summary> </summary>
            public Instruction CutOffInstruction { get { return _cutoffInstruction; } internal set { _cutoffInstruction = value; } }

            /// <summary> If the Disposition action is defined, then there will be a third disposition action to show.  Otherwise, only 2 actions. </summary>
            public bool IsFinalPresent { get { return _finalPresent; } }

            /// <summary> A third disposition action - the folder's disposition action </summary>
            public Instruction FinalInstruction { get { return _finalInstruction; } internal set { _finalPresent = true; _finalInstruction = value; } }
        };

        /// <summary> Enumeration used to specify logs to check status when performing Repair Database </summary>
        [Flags]
        public enum AuditLogFlags : long
        {
            /// <summary>
            /// Default Setting.
            /// </summary>
            NoFlags = 0,

            /// <summary>
            /// Users log.
            /// </summary>
            LogUsers = ( 1 << 0 ),

            /// <summary>
            /// Groups log.
            /// </summary>
            LogGroups = ( 1 << 1 ),

            /// <summary>
            /// Records log.
            /// </summary>
            LogRecords = ( 1 << 2 ),

            /// <summary>
            /// Metadata log.
            /// </summary>
            LogMetadata = ( 1 << 3 ),

            /// <summary>
            /// File Plan log.
            /// </summary>
            LogFileplans = ( 1 << 4 ),

            /// <summary>
            /// Categories log.
            /// </summary>
            LogCategories = ( 1 << 5 ),

            /// <summary>
            /// Folders log.
            /// </summary>
            LogFolders = ( 1 << 6 ),

            /// <summary>
            /// All logs flags.
            /// </summary>
            LogAllItems = ( 1 << 7 ) - 1
        };
    }
}
