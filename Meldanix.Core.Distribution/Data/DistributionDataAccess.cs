using System;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

using Meldanix.Types;
using Meldanix.Data.Legacy;
using System.Linq;

namespace Meldanix.Core.Distribution.Data
{
    /// <summary>
    /// Provides the methods that operate on a storage mechanism.
    /// </summary>
    public class DistributionDataAccess : DataAccessBase, IDistributionDataAccess
    {
        /// <summary>
        /// Creates a new instance of the distribution data access layer.
        /// </summary>
        /// <param name="dataSourceName">The data source to operate on.</param>
        public DistributionDataAccess ( string dataSourceName ) :
            base ( dataSourceName )
        {
            
        }
        /// <summary>
        /// Retrieve the current distribution service settings.
        /// </summary>
        /// <returns>
        /// A populated <see cref="DistributionServiceSettings"/> if found;
        /// Null otherwise.
        /// </returns>
        public DistributionServiceSettings GetDistributionServiceSettings()
        {
            // Settings and overrides are read through the same operation; the overrides are loaded
            // only when a settings row exists, so a null return never carries an override list.
            DataOperation dataOp = NewDataOperation();
            DistributionServiceSettings settings = _getSettings.ExecuteAs<DistributionServiceSettings>( dataOp );

            if ( settings != null )
            {
                settings.FileTypeOverrides = _getContentTypeOverrides.ExecuteListAs<EmailFileTypeOverrideList>( dataOp ).ToList();
            }
            return settings;
        }

        /// <summary>
        /// Update distribution service settings.
        /// </summary>
        /// <param name="settings">
        /// A populated <see cref="DistributionServiceSettings"/> object
        /// to update into the data layer.
        /// </param>
        public void UpdateDistributionServiceSettings ( DistributionServiceSettings settings )
        {
            // The settings update, the wipe of all overrides and their re-insertion share one
            // transaction, so a failure partway leaves the old overrides in place instead of an
            // empty table.
            using ( TransactionScope scope = ObtainTransactionScope() )
            {
                DataOperation dataOp = NewDataOperation();
                dataOp.Update( settings );

                // Overrides are replaced wholesale: every existing row is deleted and the supplied
                // list is inserted again, so a null or empty list leaves no overrides at all.
                _deleteAllContentTypeOverrides.Execute(dataOp);
                if ( settings.FileTypeOverrides != null &&
                    settings.FileTypeOverrides.Count > 0 )
                {
                    foreach ( EmailFileTypeOverride ft in settings.FileTypeOverrides )
                    {
                        dataOp.Insert( ft );
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Store the initial distribution service
        /// settings with information needed for the installer.
        /// </summary>
        /// <param name="settings">
        /// A populated <see cref="DistributionServiceSettings"/> object
        /// to store into the data layer.
        /// </param>
        public void StoreDistributionServiceSettings ( DistributionServiceSettings settings )
        {
            // Unlike the update path, nothing is deleted here, so any override rows already stored
            // stay alongside the inserted ones.
            using ( TransactionScope scope = ObtainTransactionScope() )
            {
                DataOperation dataOp = NewDataOperation();
                dataOp.Insert( settings );

                if ( settings.FileTypeOverrides != null &&
                    settings.FileTypeOverrides.Count > 0 )
                {
                    foreach ( EmailFileTypeOverride ft in settings.FileTypeOverrides )
                    {
                        dataOp.Insert( ft );
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Gets and secures any distribution requests
        /// for a given processing task.
        /// </summary>
        /// <param name="taskID">
        /// The identifier for the task to update the requests for
        /// and retrieve the information on those requests.
        /// </param>
        /// <returns>A list of all distribution requests to process.</returns>
        public DistributionInfoList GetDistributionInformationWithLock ( long taskID )
        {
            // Claiming runs before reading, so requests marked with this task ID include any that
            // were unclaimed (processing ID 0) a moment earlier; the claim also sets them to
            // InProgress.
            DataOperation dataOp = NewDataOperation();
            // The update takes every row whose processing ID is 0, not a limited batch, so one
            // call can claim the whole unassigned backlog for this task.
            _assignAndUpdateUnassignedRequests.Execute( dataOp, taskID ); // Update any "unclaimed" requests.
            return _getRequestsForTask.ExecuteListAs<DistributionInfoList>( dataOp, taskID ); // Get the requests for this task ID.
        }

        /// <summary>
        /// Stores the result of distributing the <see cref="DistributionInfo"/>
        /// into the legacy <see cref="distributionhist"/> table.
        /// </summary>
        /// <param name="info">
        /// The distribution info to store.
        /// </param>
        public void DistributionComplete ( DistributionInfo info )
        {
            // Removing the queue row, writing the history row and settling recipient status happen
            // together, so a request is never both queued and in history.
            using ( TransactionScope scope = ObtainTransactionScope() )
            {
                DataOperation dataOp = NewDataOperation();
                // The history row is built from the info before the queue row is deleted.
                DistributionHistory history = new DistributionHistory( info );

                dataOp.Delete( info );
                dataOp.Insert( history );

                //send status is successful or failed
                RecipientStatus status = RecipientStatus.Sent;
                // Any request status other than Complete marks the still-pending recipients as
                // FailedToSend.
                if ( info.DistRequestStatus != RequestStatus.Complete )
                    status = RecipientStatus.FailedToSend;
                // Only recipients still in PendingSend are changed, so statuses already recorded
                // per recipient are kept.
                _updateRecipientsStatus.Execute( dataOp, status, info.RequestId );

                scope.Commit();
            }

            // Cache removal runs after the commit and outside the transaction; a BlobID of zero or
            // less means there is nothing cached to remove.
            if ( info.BlobID > 0 )
            {
                // Clean it up just in case...
                TemporaryCache.RemoveFileFromCache( info.DatasourceName, info.BlobID );
            }
        }

        /// <summary>
        /// Updates the list of recipients in the DB retaining
        /// their send status.
        /// </summary>
        /// <param name="recipients">A list of recipients to update.</param>
        public void UpdateRecipientsStatus ( EmailRecipientList recipients )
        {
            using ( TransactionScope scope = ObtainTransactionScope() )
            {
                DataOperation dataOp = NewDataOperation();

                foreach ( EmailRecipient recipient in recipients )
                {
                    dataOp.Update( recipient );
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Attachments and recipients come back in sequence order, so the list order follows
        /// SEQUENCEID.
        /// </summary>
        private static IQuery _getAttachmentsForRequest =
            Select.From<emailqueueattach>().Where.Column( emailqueueattach.Columns.DISTREQUESTNUM ).Equals.Value.OrderAscendingBy.Column( emailqueueattach.Columns.SEQUENCEID ).EndQuery;

        private static IQuery _getRecipientsForRequest =
            Select.From<emailqueuerecip>().Where.Column( emailqueuerecip.Columns.DISTREQUESTNUM ).Equals.Value.OrderAscendingBy.Column( emailqueuerecip.Columns.SEQUENCEID ).EndQuery;

        private static IQuery _getPendingToSendRecipientsForRequest =
            Select.From<emailqueuerecip>()
                .Where.Column(emailqueuerecip.Columns.DISTREQUESTNUM).Equals.Value
                .And.Column(emailqueuerecip.Columns.STATUS).Equals.ConstantValue(RecipientStatus.PendingSend)
                .OrderAscendingBy.Column(emailqueuerecip.Columns.SEQUENCEID).EndQuery;

        private static IQuery _getDistributionInfo =
            Select.From<emailqueue>().Where.Column( emailqueue.Columns.DISTREQUESTNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Requests with fewer retries come first, then lower request numbers, so fresh requests go
        /// before ones that have failed before.
        /// </summary>
        private static IQuery _getRequestsForTask =
            Select.From<distributionqueue>().Where.Column( distributionqueue.Columns.PROCESSINGID ).Equals.Value.OrderAscendingBy.Column( distributionqueue.Columns.RETRIES ).OrderAscendingBy.Column( distributionqueue.Columns.DISTREQUESTNUM ).EndQuery;

        private static IModifierQuery<distributionqueue> _assignAndUpdateUnassignedRequests =
            Meldanix.Data.Update<distributionqueue>.Set.Column( distributionqueue.Columns.PROCESSINGID ).Equals.Value.Column( distributionqueue.Columns.REQUESTSTATUS ).Equals.ConstantValue( RequestStatus.InProgress ).Where.Column( distributionqueue.Columns.PROCESSINGID ).Equals.ConstantValue( 0 ).EndQuery;

        private static IModifierQuery<emailqueuerecip> _updateRecipientsStatus =
            Meldanix.Data.Update<emailqueuerecip>.Set.Column( emailqueuerecip.Columns.STATUS ).Equals.Value.Where.
                BeginScope.Column( emailqueuerecip.Columns.DISTREQUESTNUM ).Equals.Value.And.Column( emailqueuerecip.Columns.STATUS ).Equals.ConstantValue( RecipientStatus.PendingSend ).EndScope.EndQuery;

        /// <summary>
        /// Only the settings row with ID 0 is read.
        /// </summary>
        private static IQuery _getSettings =
            Select.From<distributionsvcsettings>().Where.BeginScope.Column( distributionsvcsettings.Columns.SETTINGID ).Equals.ConstantValue( 0 ).EndScope.EndQuery;

        private static IQuery _getContentTypeOverrides =
            Select.From<contenttypeoverride>().EndQuery;

        private static IModifierQuery<distributionqueue> _deleteDistributionQueue =
            Meldanix.Data.Delete<distributionqueue>.Where.BeginScope.Column( distributionqueue.Columns.DISTREQUESTNUM ).Equals.Value.EndScope.EndQuery;

        private static IModifierQuery<emailqueue> _deleteEmailQueue =
            Meldanix.Data.Delete<emailqueue>.Where.BeginScope.Column( emailqueue.Columns.DISTREQUESTNUM ).Equals.Value.EndScope.EndQuery;

        private static IModifierQuery<emailqueuerecip> _deleteRecipientQueue =
            Meldanix.Data.Delete<emailqueuerecip>.Where.BeginScope.Column( emailqueuerecip.Columns.DISTREQUESTNUM ).Equals.Value.EndScope.EndQuery;

        private static IModifierQuery<emailqueueattach> _deleteAttachmentQueue =
            Meldanix.Data.Delete<emailqueueattach>.Where.BeginScope.Column( emailqueueattach.Columns.DISTREQUESTNUM ).Equals.Value.EndScope.EndQuery;

        /// <summary>
        /// A request counts as complete once its number appears in the history table, whatever its
        /// outcome.
        /// </summary>
        private static IQuery _checkNotificaitonsComplete =
            Select.Columns( distributionhist.Columns.DISTREQUESTNUM ).From<distributionhist>().Where.BeginScope.Column( distributionhist.Columns.DISTREQUESTNUM ).In.Values.EndScope.EndQuery;

        /// <summary>
        /// Only the user part, domain and status columns are read; other recipient fields stay
        /// unpopulated.
        /// </summary>
        private static IQuery _getRecipientByStatus =
            Select.Columns( emailqueuerecip.Columns.EMAILUSERPART, emailqueuerecip.Columns.DOMAIN, emailqueuerecip.Columns.STATUS ).From<emailqueuerecip>().Where.BeginScope.Column( emailqueuerecip.Columns.DISTREQUESTNUM ).Equals.Value.And.Column(emailqueuerecip.Columns.STATUS).Equals.Value.EndScope.EndQuery;

        private static IModifierQuery<contenttypeoverride> _deleteAllContentTypeOverrides =
            Meldanix.Data.Delete<contenttypeoverride>.EndQuery;

        /// <summary>
        /// Gets distribution information for an email request so that the recipients, subject,
        /// attachments, and sender information can be obtained.
        /// </summary>
        /// <param name="info">The distribution info to use to lookup information.</param>
        /// <returns>A populated <see cref="EmailDistributionInfo"/> object if found; Null otherwise.</returns>
        public EmailDistributionInfo GetEmailDistributionInfo( DistributionInfo info )
        {
            // Only the request ID of the supplied info is used for the lookup.
            return GetEmailDistributionInfo( info.RequestId );
        }

        /// <summary>
        /// Gets distribution information for an email request so that the recipients, subject,
        /// attachments, and sender information can be obtained.
        /// </summary>
        /// <param name="requestid">The request ID to use to lookup information.</param>
        /// <returns>A populated <see cref="EmailDistributionInfo"/> object if found; Null otherwise.</returns>
        public EmailDistributionInfo GetEmailDistributionInfo( long requestid )
        {
            DataOperation dataOp = NewDataOperation();
            return _getDistributionInfo.ExecuteAs<EmailDistributionInfo>( dataOp, requestid );
        }

        /// <summary>
        /// Cleans up the distribution requests that were "claimed" for processing by
        /// a certain task, but could not be processed into a recipient list
        /// for various reasons.
        /// </summary>
        /// <param name="generatedRequestIDs">A list of request IDs that were generated.</param>
        public void CleanupInvalidRequests( List<long> generatedRequestIDs )
        {
            // All four deletes for every ID run in one transaction, so either every listed request
            // is removed from all queue tables or none is.
            using( TransactionScope scope = ObtainTransactionScope() )
            {
                DataOperation dataOp = NewDataOperation();

                foreach ( long requestid in generatedRequestIDs )
                {
                    _deleteEmailQueue.Execute( dataOp, requestid );
                    _deleteRecipientQueue.Execute( dataOp, requestid );
                    _deleteAttachmentQueue.Execute( dataOp, requestid );
                    _deleteDistributionQueue.Execute( dataOp, requestid );
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Gets a list of intended recipients for the request.
        /// </summary>
        /// <param name="requestid">The ID of the request to get the recipients for.</param>
        /// <returns>
        /// An <see cref="EmailRecipientList"/> of intended recipients.
        /// </returns>
        public EmailRecipientList GetRecipientsForEmailRequest( long requestid )
        {
            DataOperation dataOp = NewDataOperation();
            return _getRecipientsForRequest.ExecuteListAs<EmailRecipientList>( dataOp, requestid );
        }

        /// <summary>
        /// Gets a list of intended recipients that are pending to be sent for the request.
        /// </summary>
        /// <param name="requestid">The ID of the request to get the recipients for.</param>
        /// <returns>
        /// An <see cref="EmailRecipientList"/> of intended recipients.
        /// </returns>
        public EmailRecipientList GetPendingToSendRecipientsForEmailRequest( long requestid )
        {
            DataOperation dataOp = NewDataOperation();
            return _getPendingToSendRecipientsForRequest.ExecuteListAs<EmailRecipientList>( dataOp, requestid );
        }

        /// <summary>
        /// Gets a list of intended attachments for the request.
        /// </summary>
        /// <param name="requestid">The ID of the request to get the attachments for.</param>
        /// <returns>
        /// An <see cref="EmailAttachmentList"/> of intended attachments.
        /// </returns>
        public EmailAttachmentList GetAttachmentsForEmailRequest( long requestid )
        {
            DataOperation dataOp = NewDataOperation();
            return _getAttachmentsForRequest.ExecuteListAs<EmailAttachmentList>( dataOp, requestid );
        }

        /// <summary>
        /// Stores information on a distribution request to send an email.
        /// </summary>
        /// <param name="info">The email distribution information to send.</param>
        public void StoreEmailInfo( EmailDistributionInfo info )
        {
            // A nonzero ID means the info was already stored; a new key is generated only for a
            // fresh request, which prevents a second insert under a new key.
            if ( info.RequestId != 0 )
                throw new InvalidOperationException( "Email distribution information already stored." );

            info.RequestId = KeyGenerator.GenerateLegacyKey( DataSourceName, LegacyKeys.EMAILQUEUE );

            DataOperation op = NewDataOperation();
            op.Insert( info );
        }

        /// <summary>
        /// Stores information on a distribution request to send/import a document.
        /// </summary>
        /// <param name="info">The distribution info to store.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if the information's requestID isn't generated by higher up
        /// before it gets here.
        /// </exception>
        public void StoreDistributionInfo( DistributionInfo info )
        {
            // Here the caller must assign the ID first; this is the reverse of StoreEmailInfo,
            // which generates its own key.
            if ( info.RequestId == 0 )
                throw new InvalidOperationException( "Request not created properly and cannot be stored into the DB" );

            DataOperation op = NewDataOperation();
            op.Insert( info );
        }

        /// <summary>
        /// Stores a single email recipient with the specific request ID.
        /// </summary>
        /// <param name="recipient">The recipient to store.</param>
        public void StoreEmailRecipient( EmailRecipient recipient )
        {
            // A zero request ID means the parent request was never created, so the recipient would
            // have no request to belong to.
            if ( recipient.RequestId == 0 )
                throw new InvalidRecipientException( "Request not created properly and cannot be stored into the DB" );

            DataOperation op = NewDataOperation();
            op.Insert( recipient );
        }

        /// <summary>
        /// Stores a single email attachment with the specific request ID.
        /// </summary>
        /// <param name="attachment">The attachment to store.</param>
        public void StoreEmailAttachment( EmailAttachment attachment )
        {
            if ( attachment.RequestId == 0 )
                throw new InvalidAttachmentException( "Request not created properly and cannot be stored into the DB" );

            DataOperation op = NewDataOperation();
            op.Insert( attachment );
        }

        /// <summary>
        /// Updates an individual distribution info row.
        /// </summary>
        /// <param name="dist">The distribution info to update.</param>
        public void UpdateDistributionInfo( DistributionInfo dist )
        {
            NewDataOperation().Update( dist );
        }

        /// <summary>
        /// Gets the list of recipients for a distribution request with a specific
        /// send status.
        /// </summary>
        /// <param name="distributionRequestID">The ID of the distribution request.</param>
        /// <param name="status">The status of the recipients to filter on.</param>
        /// <returns>An <see cref="EmailRecipientList"/> if found; empty list otherwise.</returns>
        public EmailRecipientList GetRecipientsByStatus( long distributionRequestID, RecipientStatus status )
        {
            DataOperation op = NewDataOperation();

            // The status is passed as its numeric value to match the stored column.
            return _getRecipientByStatus.ExecuteListAs<EmailRecipientList>( op, distributionRequestID, (long)status );
        }

        /// <summary>
        /// Returns one result per distinct requested ID: a success for each found in history and a
        /// failure for each left over. Duplicate input IDs give a single result.
        /// </summary>
        public IEnumerable<RequestCompletionResult> AreRequestsComplete(IEnumerable<long> requestIDs)
        {
            List<RequestCompletionResult> results = new List<RequestCompletionResult>();
            HashSet<long> resultNotFoundList = new HashSet<long>(requestIDs);
            DataOperation op = NewDataOperation();


            // IDs are queried in chunks of 60 so each IN clause stays bounded; 150 IDs, for
            // example, take three queries of 60, 60 and 30.
            IEnumerable<IEnumerable<long>> chunkedRequestIDs = EnumerableUtils.Slice2(requestIDs, 60);
            foreach (IEnumerable<long> idChunk in chunkedRequestIDs)
            {
                var completeRequestRecords = _checkNotificaitonsComplete.ExecuteList<distributionhist>(op, new InClauseList(idChunk));

                foreach (distributionhist completedRequest in completeRequestRecords)
                {
                    results.Add(RequestCompletionResult.SuccessfulCompleteionResult(completedRequest.distrequestnum));
                    // Whatever is left in the set after all chunks were never found in history.
                    resultNotFoundList.Remove(completedRequest.distrequestnum);
                }
            }
            foreach (var notFoundRequestID in resultNotFoundList)
            {
                results.Add(RequestCompletionResult.UnsuccessfulCompleteionResult(notFoundRequestID));
            }

            return results;
        }
    }
}
