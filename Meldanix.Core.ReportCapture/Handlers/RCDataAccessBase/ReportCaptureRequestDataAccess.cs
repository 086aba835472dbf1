/*
 * Reads and writes report-capture request rows, plus their parameter, error and chart rows,
 * through one DatabaseContext opened on the session's data source, using static queries built once
 * at the bottom of the class. Read methods run a query and wrap each returned data object in a
 * request, parameter or error object that carries the same session. Save and the two bulk cancel
 * methods change rows first and then run an audit step, which re-reads the affected requests and
 * inserts a copy of each into the audit table. Save stamps the request through StampRequest before
 * writing, and Delete hands its write to the request's own Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core.ReportCapture;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase
{
    /// <summary>
    /// DataAccess class repsonsible for performing CRUD access to the repcap_request table.
    /// </summary>
    internal class ReportCaptureRequestDataAccess
    {
        /// <summary>
        /// Supplies the user ID written into modifier columns and is passed into every wrapper
        /// object this class creates.
        /// </summary>
        private readonly Session       _session;
        /// <summary>
        /// Created once per instance from the session's DataSourceName, so every query and write in
        /// this class goes to that one data source.
        /// </summary>
        private readonly DatabaseContext          _dbContext;

        public ReportCaptureRequestDataAccess(Session session)
        {
            // The null check has to come first because the next lines read session.DataSourceName.
            Guard.VerifyArgumentNotNull(session, "session");

            _session = session;
            _dbContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// Update all requests in a batch to Canceling. Requests in Processing will later go to Canceled
        /// after the timeout or on completion. Requests later in the Canceling task will go to Canceled
        /// immediately.
        /// </summary>
        /// <param name="batchID">The batch id.</param>
        /// <param name="externalSystem"></param>
        /// <returns>The number of rows updated.</returns>
        internal long UpdateRequestsToCanceling(long batchID, ExternalSystem externalSystem, string reason)
        {
            // we'll cancel any batch request that hasn't finished success, error, or canceled.

            if (externalSystem == null)
            {
                throw new ArgumentNullException(nameof(externalSystem));
            }
            // Unset is rejected here, while UpdateRequestsToCanceled treats a null or Unset system
            // as "the whole batch"; this method never cancels across all systems.
            if (externalSystem.SystemType == ExternalSystemType.Unset)
            {
                throw new ArgumentException($"{nameof(externalSystem)} must not be \"{nameof(ExternalSystemType.Unset)}\"", nameof(externalSystem));
            }

            // Arguments bind to the query's Value placeholders in the order they appear: time,
            // user, reason, batch, system. A null reason is stored as an empty string, and the
            // returned count is the number of rows the update changed.
            long result = this._dbContext.Execute(_setBatchRequestCancelingForExternalSystem, DateTime.Now, this._session.User.ID, reason ?? string.Empty, batchID, externalSystem.ID);
            // The audit runs after the update so that the changed rows carry a newer LASTMODIFIED
            // than their last audit and are picked up by the audit query.
            CaptureAuditRows(batchID, externalSystem);

            return result;
        }

        /// <summary>
        /// Cancels every request in the batch that the chosen query still matches, and optionally
        /// limits this to one external system; a null or Unset system widens it to the whole batch
        /// rather than throwing.
        /// </summary>
        internal long UpdateRequestsToCanceled(long batchID, ExternalSystem externalSystem, string reason)
        {
            long result = 0;
                       
            // The same null-or-Unset test is repeated for the audit call below, so the update and
            // the audit always cover the same set of rows.
            if (externalSystem == null || externalSystem.SystemType == ExternalSystemType.Unset)
            {
                // The reason is passed as given, without the null-to-empty step that
                // UpdateRequestsToCanceling applies.
                result = this._dbContext.Execute(_setBatchRequestsToCanceled, DateTime.Now, this._session.User.ID, reason, batchID);
            }
            else
            {
                result = this._dbContext.Execute(_setBatchRequestsToCanceledForExternalSystem, DateTime.Now, this._session.User.ID, reason, batchID, externalSystem.ID);
            }
            // When externalSystem is null or Unset, the audit runs over the whole batch, which
            // matches the batch-wide update above.
            CaptureAuditRows(batchID, (externalSystem == null || externalSystem.SystemType == ExternalSystemType.Unset) ? null : externalSystem);
            return result;
        }

        /// <summary>
        /// Get a list of request records from the database.
        /// </summary>
        /// <param name="batchID">The ID of the batch that the Report Capture requests will be filtered by.</param>
        /// <param name="externalInstanceIDs">List of external system IDs that the Report Capture requests will be filtered by.</param>
        /// <returns></returns>
        internal ReportCaptureRequestList GetRequests(long batchID, System.Collections.Generic.List<long> externalInstanceIDs = null)
        {
            // An empty list is returned, not null, when the batch has no matching requests.
            var rcRequestList = new ReportCaptureRequestList();

            // A null or empty ID list means no system filter, so the result is every request in
            // the batch, ordered by RCREQUESTNUM.
            if (externalInstanceIDs == null || externalInstanceIDs.Count == 0)
            {
                var results = _dbContext.Execute(_getRequestForBatchID, batchID);

                rcRequestList.AddRange(results.Select(r => new ReportCaptureRequest(_session, r.GetDataObject<repcaprequest>())));
            }
            else
            {
                // The IDs go into an IN clause; this query has no ORDER BY, so unlike the
                // unfiltered branch the order of the results is not fixed.
                var results = _dbContext.Execute(_getRequestForBatchID_ExternalSystemIDs, batchID, new Meldanix.Data.InClauseList(externalInstanceIDs));

                rcRequestList.AddRange(results.Select(r => new ReportCaptureRequest(_session, r.GetDataObject<repcaprequest>())));
            }

            return rcRequestList;
        }

        /// <summary>
        /// Filters to exactly one external system; a null externalSystem throws
        /// NullReferenceException when its ID is read.
        /// </summary>
        internal ReportCaptureRequestList GetRequests(long batchID, ExternalSystem externalSystem)
        {
            var rcRequestList = new ReportCaptureRequestList();

            var results = _dbContext.Execute(_getRequestForBatchID_ExternalSystemID, batchID, externalSystem.ID);

            rcRequestList.AddRange(results.Select(r => new ReportCaptureRequest(_session, r.GetDataObject<repcaprequest>())));

            return rcRequestList;
        }



        /// <summary>
        /// Gets a single Request record from the database.
        /// </summary>
        /// <param name="RequestID">The ID of the Report Capture request to retrieve from the database.</param>
        /// <returns></returns>
        internal ReportCaptureRequest GetRequest(long RequestID)
        {
            // retrieve the request
            var aag = _dbContext.Execute(_getRequestForRequestID, RequestID).FirstOrDefault();
            // Stays null when no row matches, so callers must check the result before using it.
            ReportCaptureRequest retVal = null;
            if (aag != null) // null if the request doesn't exist
            {
                repcaprequest req = aag.GetDataObject<repcaprequest>();
                retVal = new ReportCaptureRequest(_session, req);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the request number, not a request object, or -1 when no request in the batch and
        /// system has both an MRN parameter equal to mrn and an ACCT parameter equal to acct.
        /// </summary>
        internal long GetRequest(long batchID, ExternalSystem externalSystem, string mrn, string acct)
        {
            var aag = _dbContext.Execute(_getRequestIDForPatient, batchID, externalSystem.ID, mrn, acct).FirstOrDefault(); // this will only find the first request with this combination of mrn/acct.
            long retVal = -1;
            if (aag != null) // null if the request doesn't exist
            {
                repcaprequest request = aag.GetDataObject<repcaprequest>();
                retVal = request.rcrequestnum;
            }
            return retVal;
        }

        /// <summary>
        /// Looks up a request by its SEQNUM within a batch; a null or Unset system drops the system
        /// filter, so the first row from any system with that sequence number is returned.
        /// </summary>
        internal ReportCaptureRequest GetRequestByBatchIDandSequenceOrder(long BatchId, long SequenceOrder, ExternalSystem externalSystem)
        {
            System.Collections.Generic.IEnumerable<AggregateDataObject> aadoEnumerable;
            if (externalSystem == null || externalSystem.SystemType == ExternalSystemType.Unset)
            {
                aadoEnumerable = _dbContext.Execute(_getRequestByBatchIDandSequenceOrder, BatchId, SequenceOrder);
            }
            else
            {
                aadoEnumerable = _dbContext.Execute(_getRequestByBatchIDandSequenceOrderExSys, BatchId, SequenceOrder, externalSystem.ID);
            }
            // An empty result returns null before any row is read, so the GetDataObject call below
            // always has a row to work on.
            if (!aadoEnumerable.Any())
            {
                return null;
            }
            var aag = aadoEnumerable.FirstOrDefault();  //Get first object in the collection since now we know there is alteast one record in the collection.
            return new ReportCaptureRequest(_session, aag.GetDataObject<repcaprequest>());
        }


        /// <summary>
        /// Returns every parameter row stored for the request, wrapped with the session; with no
        /// rows the list is empty.
        /// </summary>
        internal ReportCaptureRequestParametersList GetRequestParameters(long requestID)
        {
            var results = _dbContext.Execute(_getRequestParamsByRequestID, requestID)
                                    .Select(r => new ReportCaptureRequestParameter(_session, r.GetDataObject<repcaprequestparam>()));
            return new ReportCaptureRequestParametersList(results);
        }

        /// <summary>
        /// Matches on both request number and parameter name; null is returned both when no row
        /// comes back and when the row holds no repcaprequestparam object.
        /// </summary>
        internal ReportCaptureRequestParameter GetRequestParameter(long requestID, string parameterName)
        {
            var results = _dbContext.Execute(_getRequestParamsByRequestIDAndParamName, requestID, parameterName).FirstOrDefault(); 
            if (results == null) // null if the request doesn't exist
            {                
                return null;
            }
            repcaprequestparam requestParameter = results.GetDataObject<repcaprequestparam>();
            if (requestParameter == null)
            {
                return null;
            }
            return new ReportCaptureRequestParameter(_session, requestParameter);
        }

        /// <summary>
        /// Errors come back ordered by RCERRORNUM through the query, so the list keeps the order in
        /// which they were numbered.
        /// </summary>
        internal ReportCaptureRequestErrorList GetRequestErrors(long requestID)
        {            
            var results = _dbContext.Execute(_getRequestErrorsByRequestID, requestID)
                                    .Select(r => new ReportCaptureError(_session, r.GetDataObject<repcaperror>()));
            return new ReportCaptureRequestErrorList(results);
        }

        /// <summary>
        /// Get the chart of the patient on the Report Capture request.
        /// </summary>
        /// <returns>The chart of the patient on the report capture request.</returns>
        internal chart GetPatientChart(long chartNum)
        {
            // Looks up by chart number; zero rows yields null, and more than one row throws
            // instead of picking one.
            IEnumerable<chart> results = _dbContext.Execute(_getChartbyNum, chartNum)
                                                    .Select(r => r.GetDataObject<chart>());
            if (results == null || results.Count() == 0)
            {
                return null;
            }
            //There can only be one record since the there is a primary key for chart number in chart table.
            //In theory this is an impossible case, but we're being thorough.
            if (results.Count() > 1) { throw new Exception("Chart lookup returned multiple charts."); }
            return results.First();
        }

        /// <summary>
        /// A facilityID of 0, the default, drops the facility filter; any other value adds it to
        /// the match on chart ID number.
        /// </summary>
        internal chart GetPatientChart(string chartID, long facilityID = 0)
        {
            IEnumerable<chart> results;
            // With the filter dropped, a chart ID that matches rows in two facilities reaches the
            // multiple-chart exception below.
            if (facilityID == 0)
            {
                results = _dbContext.Execute(_getChartbyID, chartID)
                                                .Select(r => r.GetDataObject<chart>());
            }
            else
            {
                results = _dbContext.Execute(_getChartbyIDandFacilityID, chartID, facilityID)
                                                .Select(r => r.GetDataObject<chart>());
            }
            if (results == null || results.Count() == 0)
            {
                return null;
            }
            //There can only be one record since the chart id is a Primary key in Chart table.
            //But if we get to this point we want to make sure things are working correctly.            
            if (results.Count() > 1) { throw new Exception("Chart lookup returned multiple charts"); }
            return results.First();
        }

        /// <summary>
        /// Inserts or updates the request's backing row and audits it, and returns false when
        /// nothing needed saving or the write failed.
        /// </summary>
        public bool Save(ReportCaptureRequest request)
        {
            var success = false;

            // A request that is neither new nor dirty is skipped; nothing is stamped, written or
            // audited.
            if (!request.IsDirty && !request.IsNew)
            {
                return success;
            }

            // IsNew is captured before stamping and writing so that the choice between insert and
            // update, and the later clear of dirty columns, both use the state the request arrived
            // in.
            var isNew = request.IsNew;

            // StampRequest acts only on dirty requests, so a new request with no dirty columns is
            // inserted without being stamped.
            this.StampRequest(request);

            if (isNew)
            {
                // Success for an insert is the boolean the context returns.
                success = this._dbContext.Insert(request.BackingItem, false);               
            }
            else
            {
                // An update counts as a success only if at least one row was changed.
                success = this._dbContext.Update(request.BackingItem) > 0;
            }

            // On a failed write no audit row is added and dirty columns stay set, so the caller
            // can try again.
            if (!success)
            {
                return success;
            }

            // The audit re-reads the row by RequestID, so it copies what the database now holds
            // rather than the in-memory object.
            this.CaptureAuditRow(request.RequestID);

            if (isNew)
            {
                //AFTER audit inserted
                request.ClearDirtyColumns();
            }

            return success;
        }

        /// <summary>
        /// Issues no database delete; it sets Deleted, stamps the request and leaves the write to
        /// request.Save().
        /// </summary>
        public bool Delete(ReportCaptureRequest request)
        {
            request.Deleted = true;
            this.StampRequest(request);
            request.Save();

            return true;
        }

        /// <summary>
        /// Sets modifier, time and creation date and resets per-save fields before a write, acting
        /// only on a dirty request.
        /// </summary>
        private void StampRequest(ReportCaptureRequest request)
        {
            if (!request.IsDirty)
            {
                return;
            }

            // The dirty-column snapshot is taken before this method sets any property, so the
            // checks below see only what the caller changed.
            var dirtyCols = request.GetDirtyColumns();

            // LastModified and LastModifiedBy are set on every stamped save; the bulk cancel
            // queries set the same two columns through their own placeholders.
            request.LastModifiedBy = this._session.User.ID;

            var now = DateTime.Now;
            request.LastModified = now;

            // A creation date earlier than the cutoff in the code, such as DateTime.MinValue, is
            // treated as unset and replaced with the same now used for LastModified; a real
            // earlier date is kept.
            if (request.IsNew && request.Created < new DateTime(1965, 1, 1))
            {
                request.Created = now;
            }

            // On an update the reason lasts for one save only: if the caller did not set
            // CHANGEREASON this time, it is cleared instead of carrying over the previous reason.
            if (!request.IsNew && !dirtyCols.Contains(repcaprequest.Columns.CHANGEREASON))
            {
                request.Reason = string.Empty;
            }

            // In the same way, the action is reset to Unset on an update unless the USERACTIONID
            // column name is among the dirty columns.
            if (!request.IsNew && !dirtyCols.Contains(repcapbatch.Columns.USERACTIONID))
            {
                request.Action = ReportCaptureAction.Unset;
            }
        }

        /// <summary>
        /// Writes one audit copy of a single request; it does nothing when the row or its data
        /// object can't be read back.
        /// </summary>
        private void CaptureAuditRow(long requestID)
        {
            // Reads by RCREQUESTNUM, so the audit holds values as stored, including any the
            // database set on insert.
            var result =
                this._dbContext.Execute(ReportCaptureRequestDataAccess._captureAuditRow, requestID).
                FirstOrDefault();

            if (result == null)
            {
                return;
            }

            var request = result.GetDataObject<repcaprequest>();
            if (request == null)
            {
                return;
            }
            // The audit insert's result is not checked, so a failed audit write does not change
            // what Save returns.
            var requestAudit = this.RequestToRequestAudit(request);
            this._dbContext.Insert(requestAudit, false);
        }

        /// <summary>
        /// Writes one audit row for each request in the batch that the audit query selects; a null
        /// externalSystem audits across every system in the batch.
        /// </summary>
        private void CaptureAuditRows(long batchID, ExternalSystem externalSystem)
        {
            System.Collections.Generic.IEnumerable<AggregateDataObject> results;
            // Callers pass null for "whole batch"; an Unset system object reaching this method
            // would still go to the system-filtered query.
            if (externalSystem == null)
            {
                results = this._dbContext.Execute(_captureAuditRowsBatch, batchID);
            }
            else
            {
                results = this._dbContext.Execute(_captureAuditRowsBatchExternalSystem, batchID, externalSystem.ID);
            }
            foreach (var resultSet in results)
            {
                // Each result row is expected to hold a single data object, the request selected
                // under alias "r", which is cast to repcaprequest.
                var dataObject = resultSet.GetDataObjects().First().Value;
                var request = dataObject as repcaprequest;
                var requestAudit = this.RequestToRequestAudit(request);
                this._dbContext.Insert(requestAudit, false);
            }
        }

        /// <summary>
        /// Copies each request column into a new audit object one field to one field; a column
        /// added to both tables has to be added here as well, or its audit value is left at the
        /// default.
        /// </summary>
        private repcaprequestaudit RequestToRequestAudit(repcaprequest request)
        {
            var requestAudit = new repcaprequestaudit
            {
                availabilityid    = request.availabilityid,
                changereason      = request.changereason,
                createdusernum    = request.createdusernum,
                datecreated       = request.datecreated,
                extdoccount       = request.extdoccount,
                extsystemnum      = request.extsystemnum,
                facilitynum       = request.facilitynum,
                lastmodified      = request.lastmodified,
                lastmodifiedusernum = request.lastmodifiedusernum,
                rcbatchnum        = request.rcbatchnum,
                rcdeleted         = request.rcdeleted,
                rcextuser         = request.rcextuser,
                rcimportername    = request.rcimportername,
                rcrequestnum      = request.rcrequestnum,
                rcstate           = request.rcstate,
                seqnum            = request.seqnum,
                status            = request.status,
                useractionid      = request.useractionid,
            };

            return requestAudit;
        }

        /// <summary>
        /// Ordered by RCREQUESTNUM so that an unfiltered batch listing comes back in request-number
        /// order.
        /// </summary>
        private static readonly IQuery _getRequestForBatchID =
            Select.From<repcaprequest>()
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
                    .OrderAscendingBy.Column(repcaprequest.Columns.RCREQUESTNUM)
                    .EndQuery;

        /// <summary>
        /// Placeholders: batch number, then one external system ID.
        /// </summary>
        private static readonly IQuery _getRequestForBatchID_ExternalSystemID =
            Select.From<repcaprequest>()
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value.
                        And.Column(repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// The second placeholder takes a list of system IDs for an IN clause.
        /// </summary>
        private static readonly IQuery _getRequestForBatchID_ExternalSystemIDs =
            Select.From<repcaprequest>()
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value.
                        And.Column(repcaprequest.Columns.EXTSYSTEMNUM).In.Values
                    .EndQuery;

        /// <summary>
        /// Matches at most the one request with this number; GetRequest takes the first row.
        /// </summary>
        private static readonly IQuery _getRequestForRequestID =
            Select.From<repcaprequest>()
                    .Where.Column(repcaprequest.Columns.RCREQUESTNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Placeholders in order: batch number, sequence number, external system ID.
        /// </summary>
        private static readonly IQuery _getRequestByBatchIDandSequenceOrderExSys =
            Select.From<repcaprequest>()
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value.
                        And.Column(repcaprequest.Columns.SEQNUM).Equals.Value.
                        And.Column(repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Same lookup without the system filter, so several systems' requests can match one
        /// sequence number.
        /// </summary>
        private static readonly IQuery _getRequestByBatchIDandSequenceOrder =
            Select.From<repcaprequest>()
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value.
                        And.Column(repcaprequest.Columns.SEQNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Selects every parameter row belonging to one request number.
        /// </summary>
        private static readonly IQuery _getRequestParamsByRequestID =
            Select.From<repcaprequestparam>()
                    .Where.Column(repcaprequestparam.Columns.RCREQUESTNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Placeholders: request number, then parameter name.
        /// </summary>
        private static readonly IQuery _getRequestParamsByRequestIDAndParamName =
            Select.From<repcaprequestparam>()
                    .Where.Column(repcaprequestparam.Columns.RCREQUESTNUM).Equals.Value
                            .And.Column(repcaprequestparam.Columns.RCNAME).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Sorted ascending by error number for GetRequestErrors.
        /// </summary>
        private static readonly IQuery _getRequestErrorsByRequestID =
            Select.From<repcaperror>()
                    .Where.Column(repcaperror.Columns.RCREQUESTNUM).Equals.Value
                    .OrderAscendingBy.Column(repcaperror.Columns.RCERRORNUM)
                    .EndQuery;

        /// <summary>
        /// Writes the constant 3 to both AVAILABILITYID and USERACTIONID, and skips rows whose
        /// RCSTATE is 40 or whose AVAILABILITYID is already 3 or 4, so running it twice changes no
        /// row the second time.
        /// </summary>
        private static readonly IModifierQuery _setBatchRequestCancelingForExternalSystem =
           Update<repcaprequest>.Set.Column(repcaprequest.Columns.AVAILABILITYID).Equals.ConstantValue(3L)
                    .Column(repcaprequest.Columns.USERACTIONID).Equals.ConstantValue(3L)
                    .Column(repcaprequest.Columns.LASTMODIFIED).Equals.Value
                    .Column(repcaprequest.Columns.LASTMODIFIEDUSERNUM).Equals.Value
                    .Column(repcaprequest.Columns.CHANGEREASON).Equals.Value
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
                        .And.Column(repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value
                        .And.Column(repcaprequest.Columns.RCSTATE).NotEquals.ConstantValue(40L)
                        .And.Column(repcaprequest.Columns.AVAILABILITYID).NotEquals.ConstantValue(3L)
                        .And.Column(repcaprequest.Columns.AVAILABILITYID).NotEquals.ConstantValue(4L)
                    .EndQuery;

        /// <summary>
        /// Writes the constant 4 to AVAILABILITYID and 3 to USERACTIONID across a whole batch. Only
        /// rows with AVAILABILITYID already 4 or RCSTATE 40 are skipped, so rows that the query
        /// above set to 3 are updated again here.
        /// </summary>
        private static readonly IModifierQuery _setBatchRequestsToCanceled =
            Update<repcaprequest>.Set.Column(repcaprequest.Columns.AVAILABILITYID).Equals.ConstantValue(4L)
                    .Column(repcaprequest.Columns.LASTMODIFIED).Equals.Value
                    .Column(repcaprequest.Columns.LASTMODIFIEDUSERNUM).Equals.Value
                    .Column(repcaprequest.Columns.USERACTIONID).Equals.ConstantValue(3)
                    .Column(repcaprequest.Columns.CHANGEREASON).Equals.Value
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
                        .And.Column(repcaprequest.Columns.RCSTATE).NotEquals.ConstantValue(40L)
                        .And.Column(repcaprequest.Columns.AVAILABILITYID).NotEquals.ConstantValue(4L)
                    .EndQuery;


         /// <summary>
         /// Same update limited to one system; placeholder order is time, user, reason, batch,
         /// system, which matches the Execute call.
         /// </summary>
         private static readonly IModifierQuery _setBatchRequestsToCanceledForExternalSystem =
            Update<repcaprequest>.Set.Column(repcaprequest.Columns.LASTMODIFIED).Equals.Value
                    .Column(repcaprequest.Columns.LASTMODIFIEDUSERNUM).Equals.Value
                    .Column(repcaprequest.Columns.AVAILABILITYID).Equals.ConstantValue(4L)
                    .Column(repcaprequest.Columns.USERACTIONID).Equals.ConstantValue(3)
                    .Column(repcaprequest.Columns.CHANGEREASON).Equals.Value
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
                        .And.Column(repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value
                        .And.Column(repcaprequest.Columns.RCSTATE).NotEquals.ConstantValue(40L)
                        .And.Column(repcaprequest.Columns.AVAILABILITYID).NotEquals.ConstantValue(4L)
                    .EndQuery;

        /// <summary>
        /// Joins the parameter table twice, under aliases "mrn" and "acct", each held to its
        /// parameter name, so one request row must have both parameters. Placeholders: batch,
        /// system, MRN value, ACCT value; with the ascending order and row cap of one, the lowest
        /// matching request number wins.
        /// </summary>
        private static readonly IQuery _getRequestIDForPatient =
            Select.From<repcaprequest>()
                    .InnerJoin<repcaprequestparam>("mrn")
                            .On.Column(repcaprequest.Columns.RCREQUESTNUM).Equals
                                .Column("mrn", repcaprequestparam.Columns.RCREQUESTNUM).And
                                .Column("mrn", repcaprequestparam.Columns.RCNAME).Equals.ConstantValue("MRN")
                    .InnerJoin<repcaprequestparam>("acct")
                            .On.Column(repcaprequest.Columns.RCREQUESTNUM).Equals
                                .Column("acct", repcaprequestparam.Columns.RCREQUESTNUM).And
                                .Column("acct", repcaprequestparam.Columns.RCNAME).Equals.ConstantValue("ACCT")
                    .Where.Column(repcaprequest.Columns.RCBATCHNUM).Equals.Value
                            .And.Column(repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value            
                            .And.Column("mrn", repcaprequestparam.Columns.RCVALUE).Equals.Value
                            .And.Column("acct", repcaprequestparam.Columns.RCVALUE).Equals.Value
                            .And
                    .MAXROWCOUNT(1) // only the first record in the list
                    .OrderAscendingBy.Column(repcaprequest.Columns.RCREQUESTNUM)
                    .EndQuery;

        /// <summary>
        /// Same filter as the single-request lookup; it is kept separate for the audit step.
        /// </summary>
        private static readonly IQuery _captureAuditRow =
            Select.From<repcaprequest>()
                    .Where.Column(repcaprequest.Columns.RCREQUESTNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Selects every column of request "r" in the batch and system where no row in the derived
        /// table "ra" matches, or where r's LASTMODIFIED is later than ra's. The derived table
        /// reads RCREQUESTNUM and LASTMODIFIED from the audit table, newest first, capped at one
        /// row. An equal timestamp does not count as later, so the row is not selected.
        /// </summary>
        private static readonly IQuery _captureAuditRowsBatchExternalSystem =
            Select.Columns(DatabaseColumn.Create("r", repcaprequest.Columns.All))
                  .From<repcaprequest>("r")
                  .LeftOuterJoin(
                      Select.Columns(
                                repcaprequestaudit.Columns.RCREQUESTNUM,
                                repcaprequestaudit.Columns.LASTMODIFIED)
                            .From<repcaprequestaudit>()
                            .Where
                            .MAXROWCOUNT(1)
                            .OrderDescendingBy.Column(
                                repcaprequestaudit.Columns.LASTMODIFIED)
                            .EndQuery, "ra")
                  .On.Column("r", repcaprequest.Columns.RCREQUESTNUM)
                     .Equals.Column("ra", repcaprequestaudit.Columns.RCREQUESTNUM)
                  .Where
                      .BeginScope
                          .Column("ra", repcaprequestaudit.Columns.RCREQUESTNUM).Is.Null
                          .Or.Column("r", repcaprequest.Columns.LASTMODIFIED).GreaterThan
                              .Column("ra", repcaprequestaudit.Columns.LASTMODIFIED)
                      .EndScope
                          .And.Column("r", repcaprequest.Columns.RCBATCHNUM).Equals.Value
                          .And.Column("r", repcaprequest.Columns.EXTSYSTEMNUM).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Same audit selection as above without the system filter, used when the whole batch is
        /// audited.
        /// </summary>
        private static readonly IQuery _captureAuditRowsBatch =
          Select.Columns(DatabaseColumn.Create("r", repcaprequest.Columns.All))
                .From<repcaprequest>("r")
                .LeftOuterJoin(
                    Select.Columns(
                              repcaprequestaudit.Columns.RCREQUESTNUM,
                              repcaprequestaudit.Columns.LASTMODIFIED)
                          .From<repcaprequestaudit>()
                          .Where
                          .MAXROWCOUNT(1)
                          .OrderDescendingBy.Column(
                              repcaprequestaudit.Columns.LASTMODIFIED)
                          .EndQuery, "ra")
                .On.Column("r", repcaprequest.Columns.RCREQUESTNUM)
                    .Equals.Column("ra", repcaprequestaudit.Columns.RCREQUESTNUM)
                .Where
                    .BeginScope
                        .Column("ra", repcaprequestaudit.Columns.RCREQUESTNUM).Is.Null
                        .Or.Column("r", repcaprequest.Columns.LASTMODIFIED).GreaterThan
                            .Column("ra", repcaprequestaudit.Columns.LASTMODIFIED)
                    .EndScope
                        .And.Column("r", repcaprequest.Columns.RCBATCHNUM).Equals.Value
                .EndQuery;


        /// <summary>
        /// Matches on the chart number column, which GetPatientChart(long) expects to return at
        /// most one row.
        /// </summary>
        private static readonly IQuery _getChartbyNum =
            Select.From<chart>()
                    .Where
                    .Column(chart.Columns.CHTNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Placeholders: chart ID number, then facility number.
        /// </summary>
        private static readonly IQuery _getChartbyIDandFacilityID =
            Select.From<chart>()
                    .Where
                    .Column(chart.Columns.CHTIDNUMBER).Equals.Value
                    .And.Column(chart.Columns.FACILITYNUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Matches on chart ID number alone, across all facilities.
        /// </summary>
        private static readonly IQuery _getChartbyID =
            Select.From<chart>()
                    .Where
                    .Column(chart.Columns.CHTIDNUMBER).Equals.Value
                    .EndQuery;

        private static readonly IQuery _getFacilityIDbyFacilityName =
            Select.From<medfacility>()
                   .Where
                   .Column(medfacility.Columns.FACILITYNAME).Equals.Value
                   .Or
                   .Column(medfacility.Columns.FACILITYNAMEHL7).Equals.Value
                   .EndQuery;
    }
}
