/*
 * Reads and deletes rows of the transactionxlog audit table for one session. Execute stores a
 * search detail in a field. executeSearch then turns that detail's flags into one where clause:
 * date and user limits, plus a content group built by addDocumentFilters and addFolderFilters,
 * ordered oldest first. ExecutePS880 skips that path and runs a static joined query for the
 * session's own user over the last seven calendar days, newest first.
 * DeleteTransactionEntriesForFolder reuses addFolderFilters, so the search and the delete both
 * read folder conditions from the same _searchDetail field. That field must be set before any
 * helper runs.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;
using Select = Meldanix.Data.StaticQuery.Select;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access object over transactionxlog. The session passed in supplies the data source name
    /// for the base class and the user for ExecutePS880.
    /// </summary>
    internal class TransactionLogHistoryDataAccess : DataAccessBase
    {
        /// <summary>
        /// Kept for ExecutePS880, which reads the data source time and the user ID, and for
        /// OnSessionAttach, which hands it to attached state objects.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Per-call state read by every private helper. Execute and
        /// DeleteTransactionEntriesForFolder each overwrite it before building a clause, so the
        /// helpers see the detail of the latest call.
        /// </summary>
        private TransactionLogHistorySearchDetail _searchDetail;

        /// <summary>
        /// The session must not be null, because its DataSourceName is read for the base
        /// constructor before the field is assigned.
        /// </summary>
        internal TransactionLogHistoryDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        internal TransactionLogHistoryResults Execute(TransactionLogHistorySearchDetail searchDetail)
        {
            // Rejects a null detail up front, since every helper dereferences _searchDetail
            // without checking it.
            Meldanix.Common.Guard.VerifyArgumentNotNull(searchDetail, nameof(TransactionLogHistorySearchDetail));
            // Must be stored before executeSearch runs, because that method takes no argument and
            // reads the field instead.
            _searchDetail = searchDetail;
            return executeSearch();
        }

        /// <summary>
        /// Returns Create and Copy entries logged by the session's user in the last seven calendar
        /// days whose joined itemdata row has STATUS equal to zero. It does not use any search
        /// detail set earlier.
        /// </summary>
        internal TransactionLogHistoryResults ExecutePS880()
        {
            // Uses the data source clock rather than the local clock, so the day boundaries follow
            // the database's idea of today.
            DateTime currentTime = DataSource.GetDataSourceTime(_session.DataSourceName);

            // Despite its name, this is the upper bound: the last instant of today, 23:59:59 plus
            // 997 milliseconds.
            DateTime fromDate = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 23, 59, 59).AddMilliseconds(997);
            DateTime toDate = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
            // Despite its name, this is the lower bound: midnight six days back, so together with
            // today the window covers seven calendar days. If the clock reads any time on a
            // Thursday, the window runs from the previous Friday at 00:00:00 to Thursday at
            // 23:59:59.997.
            toDate = toDate.AddDays(-6);

            // The six arguments fill the query's six Value slots in order: the two ACTION values
            // inside the scoped Or, the itemdata STATUS, the LOGDATE lower bound, the LOGDATE
            // upper bound and USERNUM. That is why toDate is passed before fromDate.
            TransactionLogHistoryResults results = _PS880HistoryQuery.ExecuteResultsAs<TransactionLogHistoryResults>(NewDataOperation(),
                (long)FenteLor.audittrans.ActionTypes.Create, (long)FenteLor.audittrans.ActionTypes.Copy, 0L, toDate, fromDate, _session.User.ID);

            // Criteria are built by hand because no search detail exists on this path. Marking
            // Document and User tells consumers of the results which kind of search produced them.
            TransactionLogHistorySearchDetail.DetailCriteria criteria = TransactionLogHistorySearchDetail.DetailCriteria.Uninitialized;
            criteria = Meldanix.Common.FlagUtility.SetFlag(criteria, TransactionLogHistorySearchDetail.DetailCriteria.Document);
            criteria = Meldanix.Common.FlagUtility.SetFlag(criteria, TransactionLogHistorySearchDetail.DetailCriteria.User);
            results.SearchCriteria = criteria;

            return results;
        }

        #region DAL calls

        /// <summary>
        /// Removes the transactionxlog rows selected by the same folder conditions the search uses,
        /// through a detail built from the folder.
        /// </summary>
        internal void DeleteTransactionEntriesForFolder(Folder folder)
        {
            // Replaces any earlier search detail. addFolderFilters reads its filters and
            // SearchFolder from this field, so this assignment must come first.
            this._searchDetail = new TransactionLogHistorySearchDetail(folder);
            WhereClause whereClause = new WhereClause();
            // The clause starts empty, so the folder group becomes its only content whichever
            // connector addFolderFilters picks.
            addFolderFilters(ref whereClause);
            NewDataOperation().Delete<transactionxlog>(whereClause);
        }
        #endregion DAL calls
        #region Overloaded methods
        /// <summary>
        /// Gives an attached state object this instance's session. A null session raises
        /// InvalidOperationException instead of being attached.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session == null)
            {
                throw new InvalidOperationException(@"Failed to attach session to data object, session is null");
            }
            obj.SessionObject = _session;
        }

        #endregion Overloaded methods

        #region Private methods and supporting functions

        /// <summary>
        /// Builds the master clause from the date, user and document flags in _searchDetail and
        /// adds a content group of action filters. It then runs one query ordered by LOGDATE and
        /// then TRANSACTIONNUM, both ascending.
        /// </summary>
        private TransactionLogHistoryResults executeSearch()
        {
            //master clause, content results
            WhereClause masterClause = new WhereClause();
            // Collects the document and folder action groups. It is attached to the master clause
            // as one And group at the end, even when neither group was added.
            WhereClause contentClause = new WhereClause();

            // Each limit applies only if its flag is set, so a detail with no flags leaves out the
            // date, user and document limits entirely.
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.Criteria, TransactionLogHistorySearchDetail.DetailCriteria.FromDate))
            {
                // Both date bounds are inclusive: GreaterThanEqualTo here and LessThanEqualTo
                // below.
                masterClause.Add(transactionxlog.Columns.LOGDATE, _searchDetail.FromDate, Operator.GreaterThanEqualTo);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.Criteria, TransactionLogHistorySearchDetail.DetailCriteria.ToDate))
            {
                masterClause.Add(transactionxlog.Columns.LOGDATE, _searchDetail.ToDate, Operator.LessThanEqualTo);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.Criteria, TransactionLogHistorySearchDetail.DetailCriteria.User))
            {
                masterClause.Add(transactionxlog.Columns.USERNUM, _searchDetail.UserId);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.Criteria, TransactionLogHistorySearchDetail.DetailCriteria.Document))
            {
                // Restricts NUM to the chosen document's ID when one is given. Without a document,
                // the Document flag only adds action filters.
                if (_searchDetail.SearchDocument != null)
                {
                    masterClause.Add(transactionxlog.Columns.NUM, _searchDetail.SearchDocument.ID);
                }
                // Adds the document group when document filters are chosen or when no folder
                // filters are chosen. If DocumentFilter is zero and FolderFilter is nonzero, the
                // group is skipped.
                if (!isNoDocumentFilters() || isNoFolderFilters())
                {
                    addDocumentFilters(ref contentClause);
                }
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.Criteria, TransactionLogHistorySearchDetail.DetailCriteria.Folder))
            {
                // Mirrors the document rule: if FolderFilter is zero and DocumentFilter is
                // nonzero, the folder group is skipped. When both filter words are zero and both
                // flags are set, both groups are added, each with its full default set.
                if (!isNoFolderFilters() || isNoDocumentFilters())
                {
                    addFolderFilters(ref contentClause);
                }
            }
            //Add the the content clause to the master clause
            masterClause.Add(contentClause, Connector.And);

            //Set up the order operator
            OrderClause orderOperator = new OrderClause();
            // Oldest first, with TRANSACTIONNUM breaking ties between entries logged at the same
            // time.
            orderOperator.Add(transactionxlog.Columns.LOGDATE, OrderType.Ascending);
            orderOperator.Add(transactionxlog.Columns.TRANSACTIONNUM, OrderType.Ascending);

            //Do the search
            TransactionLogHistoryResults results = NewDataOperation().CreateResults<TransactionLogHistoryResults>(masterClause, orderOperator);
            // Copies the flags onto the results so callers can tell which criteria were applied.
            results.SearchCriteria = this._searchDetail.Criteria;
            return results;
        }

        /// <summary>
        /// True only when both filter words are zero. In that case the helpers fall back to their
        /// default action sets instead of the chosen ones.
        /// </summary>
        private bool isNoFiltersSet()
        {
            return (_searchDetail.DocumentFilter == 0 && _searchDetail.FolderFilter == 0);
        }

        /// <summary>
        /// Adds to whereClause one group of ACTION alternatives, each joined with Or. With no
        /// filters set, the group holds a default set; otherwise it holds only the actions of the
        /// chosen DocumentFilters flags.
        /// </summary>
        private void addDocumentFilters(ref WhereClause whereClause)
        {
            WhereClause clause = new WhereClause();

            // Create is part of the default set and is also added when CreateDocument is chosen.
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.CreateDocument))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Create, Operator.EqualTo, Connector.Or);
            }
            // The Notes flag brings in all four notes-related actions together.
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.Notes))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.DocumentNotes, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.ViewNotes, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.EditNotes, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.DeleteNotes, Operator.EqualTo, Connector.Or);
            }
            // These four actions have no filter flag of their own and appear only in the default
            // set.
            if (isNoFiltersSet())
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Delete, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Undelete, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.PendingActionChanged, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Lock, Operator.EqualTo, Connector.Or);
            }
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.Redaction))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Redaction, Operator.EqualTo, Connector.Or);
                // Soft_Page_Delete_New joins Redaction only when Redaction is chosen explicitly;
                // the default set holds Redaction alone.
                if (!isNoFiltersSet())
                {
                    clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Soft_Page_Delete_New, Operator.EqualTo, Connector.Or);
                }
            }
            // Either of two flags selects Copy, and Copy is also in the default set.
            if (isNoFiltersSet() ||
                Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.SendToFromDoc) ||
                Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.CreatedFromExisting))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Copy, Operator.EqualTo, Connector.Or);
                // Add_Column_To_Row_New is added only for SendToFromDoc, not for
                // CreatedFromExisting or the default set.
                if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.SendToFromDoc))
                {
                    clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Add_Column_To_Row_New, Operator.EqualTo, Connector.Or);
                }
            }
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.View))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.View, Operator.EqualTo, Connector.Or);
            }
            // From here through Signatures, each group is added only when its flag is chosen, and
            // none of them is in the default set.
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.Print))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Print, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Print_New, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.Mail))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Email, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.Export))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Export, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.ModifyKeywords))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Reindex, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.AddPage))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.AddPage, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.AddPage_New, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.RemovePage))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.RemovePage, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.DeleteKeyword))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.DeleteKeyword, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.AddKeyword))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.AddKeyword, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.Reindex))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Index, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.VerityAndFullText))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Full_Text, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Full_Text_Delete, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Full_Text_Failure, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.RotationSaved))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.Save_Rotation, Operator.EqualTo, Connector.Or);
            }
            // This group and the ones after it use transactionxlog.ActionTypes rather than
            // audittrans.ActionTypes.
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.EdmStatus))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.Checkout, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.TakeSnapshot, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.Release, Operator.EqualTo, Connector.Or);
            }
            if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.Signatures))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.SignatureDeleted, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.SignatureDeletionFailed, Operator.EqualTo, Connector.Or);
            }
            // Annotation, highlight and permission actions have no flag and appear only in the
            // default set.
            if (isNoFiltersSet())
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.AnnotationEdited, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.AnnotationDeleted, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.HighlightEdited, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.HighlightDeleted, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.XournalPermissionsCreate, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.XournalPermissionsDelete, Operator.EqualTo, Connector.Or);
            }
            // Retention and storage-transfer actions are in the default set and are also selected
            // by DocumentRetention.
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.DocumentFilter, TransactionLogHistorySearchDetail.DocumentFilters.DocumentRetention))
            {
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.ChangeRetention, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.ChangePlatter, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.ChangePlatterOnly, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.ChangePlatterAndStorage, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.TransferStorage, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.TransferCancel, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.TransferComplete, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.ChangeForeignStorageRetention, Operator.EqualTo, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTION, (long)transactionxlog.ActionTypes.RemoveForeignStorage, Operator.EqualTo, Connector.Or);
            }
            // The default set also takes every ACTION from 1024 to 2302 inclusive, plus every row
            // whose ACTIONNUM is null.
            if (isNoFiltersSet())
            {
                WhereClause insertClause = new WhereClause();

                // The two bounds are joined with And inside their own group. Once that group is
                // Or-ed into the outer clause, they act as one range test instead of two loose
                // alternatives.
                insertClause.Add(transactionxlog.Columns.ACTION, 1024L, Operator.GreaterThanEqualTo, Connector.And);
                insertClause.Add(transactionxlog.Columns.ACTION, 2302L, Operator.LessThanEqualTo, Connector.And);
                clause.Add(insertClause, Connector.Or);
                clause.Add(transactionxlog.Columns.ACTIONNUM, 0, Operator.IsNull, Connector.Or);
            }

            // Without a chosen document, the group is Or-ed onto whereClause. With one, it is
            // And-ed, which narrows the rows already limited to that document's NUM.
            if (_searchDetail.SearchDocument == null)
            {
                whereClause.Add(clause, Connector.Or);
            }
            else
            {
                whereClause.Add(clause, Connector.And);
            }
        }

        /// <summary>
        /// True when no DocumentFilters flag is chosen. executeSearch uses it to decide whether to
        /// add the folder or document group.
        /// </summary>
        private bool isNoDocumentFilters()
        {
            return (_searchDetail.DocumentFilter == 0);
        }

        /// <summary>
        /// Builds up to three folder groups and adds their combination to whereClause. The first
        /// holds ACTIONNUM 2 rows filtered by SUBACTIONNUM; the second holds ACTIONNUM 2 rows with
        /// SUBACTIONNUM 5, 6 or 7, tied to the folder through EXTRAINFO1; the third holds rows
        /// whose ACTION is a folder action, tied through NUM.
        /// </summary>
        private void addFolderFilters(ref WhereClause whereClause)
        {
            // Holds SUBACTIONNUM values and is filled only by explicitly chosen FolderFilters
            // flags, never by the default set.
            WhereClause additionalAuditClause = new WhereClause();
            // Holds SUBACTIONNUM 5, 6 and 7, which are matched against EXTRAINFO1 instead of NUM
            // below.
            WhereClause informationClause = new WhereClause();
            // Holds folder ACTION values, which are matched against NUM below.
            WhereClause warehouseClause = new WhereClause();

            // Set only when AddRemoveItems is chosen explicitly. It is read when deciding whether
            // to add the ACTIONNUM 2 group.
            bool isInformationFilterCheckPerformed = false;

            // ViewFolder is added under the defaults or when View is chosen, but its two
            // sub-actions only when View is chosen. Delete, ViewKeywords and Other below follow
            // the same pattern.
            if (isNoFiltersSet() ||
                Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.View))
            {
                warehouseClause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.ViewFolder, Connector.Or);
                if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.View))
                {
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.Opened, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.TaskOpenedManual, Connector.Or);
                }
            }
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.Delete))
            {
                warehouseClause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.DeleteFolder, Connector.Or);
                if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.Delete))
                {
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.Deleted, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.TaskClosedManual, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.TaskClosedAuto, Connector.Or);
                }
            }
            // AddRemoveItems puts the values 5, 6 and 7 into the information group in both cases.
            // The three automatic sub-actions are added only when the flag is chosen.
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.AddRemoveItems))
            {
                informationClause.Add(transactionxlog.Columns.SUBACTIONNUM, 5L, Connector.Or);
                informationClause.Add(transactionxlog.Columns.SUBACTIONNUM, 6L, Connector.Or);
                informationClause.Add(transactionxlog.Columns.SUBACTIONNUM, 7L, Connector.Or);
                // Only an explicit choice adds the automatic sub-actions and sets the flag read
                // further down.
                if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.AddRemoveItems))
                {
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.AutoAdd, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.AutoIndex, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.AutoMove, Connector.Or);
                    isInformationFilterCheckPerformed = true;
                }
            }
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(
                    _searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.ViewKeywords))
            {
                warehouseClause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.ViewFolderAttributes, Connector.Or);
                if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.ViewKeywords))
                {
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.KeywordView, Connector.Or);
                }
            }
            // ModifyKeywords adds nothing to the default set. Its six sub-actions appear only when
            // it is chosen.
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.ModifyKeywords))
            {
                if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.ModifyKeywords))
                {
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.KeywordEdited, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.Reindexed, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.ReassignedKeyword, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.KeywordEditedFromDocumentList, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.ReassignedKeywordFromDocList, Connector.Or);
                    additionalAuditClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.HistoricalKeyEdited, Connector.Or);
                }
            }
            // ModifyFolder is added for the defaults or for Other. Other also matches any
            // SUBACTIONNUM outside the list below.
            if (isNoFiltersSet() || Meldanix.Common.FlagUtility.IsFlagSet(
                _searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.Other))
            {
                warehouseClause.Add(transactionxlog.Columns.ACTION, (long)audittrans.ActionTypes.ModifyFolder, Connector.Or);
                if (Meldanix.Common.FlagUtility.IsFlagSet(_searchDetail.FolderFilter, TransactionLogHistorySearchDetail.FolderFilters.Other))
                {
                    // Every condition is NotEqualTo joined with And, so a row passes only if its
                    // SUBACTIONNUM differs from all sixteen listed values.
                    WhereClause others = new WhereClause();
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.TaskOpenedManual, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.Opened, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.TaskClosedManual, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.KeywordView, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.KeywordEdited, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, 5L, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, 6L, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, 7L, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.AutoAdd, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.AutoIndex, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.AutoMove, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.ReassignedKeyword, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.Reindexed, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.Deleted, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.HistoricalKeyEdited, Operator.NotEqualTo, Connector.And);
                    others.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.TaskClosedAuto, Operator.NotEqualTo, Connector.And);
                    // If other flags already filled the sub-action group, the exclusion list
                    // becomes one more Or alternative. Otherwise it becomes the whole group, which
                    // avoids a leading Or on an empty clause.
                    if (!additionalAuditClause.IsEmpty)
                    {
                        additionalAuditClause.Add(others, Connector.Or);
                    }
                    else
                    {
                        additionalAuditClause = others;
                    }
                }
            }

            // Collects the groups below. The first group added starts it with And, and each later
            // group is Or-ed on.
            WhereClause finalClause = new WhereClause();

            // Adds the ACTIONNUM 2 group, tied to the folder through NUM.
            if (!additionalAuditClause.IsEmpty || !isInformationFilterCheckPerformed)
            {
                WhereClause warehouseusercodeClause = new WhereClause();
                // Without a SearchFolder, this group is not tied to any one folder.
                if (_searchDetail.SearchFolder != null)
                {
                    warehouseusercodeClause.Add(transactionxlog.Columns.NUM, _searchDetail.SearchFolder.ID, Connector.And);
                }
                warehouseusercodeClause.Add(transactionxlog.Columns.ACTIONNUM, 2L, Connector.And);
                // With no chosen sub-actions, this branch takes every ACTIONNUM 2 row except those
                // with SUBACTIONNUM 5, 6, 7 or Checkin.
                if (additionalAuditClause.IsEmpty)
                {
                    //we have to filter the item's idx, create, remove, move instances or else we would be re-presenting item actions
                    warehouseusercodeClause.Add(transactionxlog.Columns.SUBACTIONNUM, 5L, Operator.NotEqualTo, Connector.And);
                    warehouseusercodeClause.Add(transactionxlog.Columns.SUBACTIONNUM, 6L, Operator.NotEqualTo, Connector.And);
                    warehouseusercodeClause.Add(transactionxlog.Columns.SUBACTIONNUM, 7L, Operator.NotEqualTo, Connector.And);
                    warehouseusercodeClause.Add(transactionxlog.Columns.SUBACTIONNUM, (long)audittrans.SubActionTypes.Checkin, Operator.NotEqualTo, Connector.And);
                }
                else
                {
                    // Otherwise only the chosen sub-actions qualify.
                    warehouseusercodeClause.Add(additionalAuditClause, Connector.And);
                }
                finalClause.Add(warehouseusercodeClause, Connector.And);
            }

            // Empty only when filters are set and AddRemoveItems is not among them.
            if (!informationClause.IsEmpty)
            {
                //Or the Information clause specifically. The Information is the folder's contents, folder's metadata, etc.
                //additionally we are connecting all of the information types in the parentheses. Setting this all up left to right.
                WhereClause masterInformationClause = new WhereClause();

                if (_searchDetail.SearchFolder != null)
                {
                    // Here the folder ID is matched against EXTRAINFO1 rather than NUM.
                    masterInformationClause.Add(transactionxlog.Columns.EXTRAINFO1, _searchDetail.SearchFolder.ID, Connector.And);
                }
                masterInformationClause.Add(transactionxlog.Columns.ACTIONNUM, 2L, Connector.And);
                masterInformationClause.Add(informationClause, Connector.And);
                // Or-ed on, so rows matching the information group qualify even when they fail the
                // NUM-based groups.
                finalClause.Add(masterInformationClause, Connector.Or);
            }

            // Empty only when filters are set and none of View, Delete, ViewKeywords or Other is
            // among them.
            if (!warehouseClause.IsEmpty)
            {
                WhereClause operationsClause = new WhereClause();
                if (_searchDetail.SearchFolder != null)
                {
                    operationsClause.Add(transactionxlog.Columns.NUM, _searchDetail.SearchFolder.ID, Connector.And);
                }
                // The folder ACTION alternatives sit in their own group, so the NUM test applies
                // to all of them at once.
                operationsClause.Add(warehouseClause, Connector.And);
                finalClause.Add(operationsClause, Connector.Or);
            }

            // Same connector rule as the document group: Or without a folder, And with one.
            if (_searchDetail.SearchFolder == null)
            {
                whereClause.Add(finalClause, Connector.Or);
            }
            else
            {
                whereClause.Add(finalClause, Connector.And);
            }
        }

        /// <summary>
        /// True when no FolderFilters flag is chosen. executeSearch pairs it with
        /// isNoDocumentFilters.
        /// </summary>
        private bool isNoFolderFilters()
        {
            return (_searchDetail.FolderFilter == 0);
        }

        #endregion Private methods and supporting functions

        #region Scalar Query Objects
        /// <summary>
        /// A generated data access IQuery object for the oprpt_pseaudit880HistoryQuery static query.
        /// </summary>
        private static IQuery _PS880HistoryQuery = (IQuery)((IEndOfQuery)((ISortOrder)((ISortOrder)((IWhereConnector)((IWhereConnector)((IWhereConnector)((IWhereConnector)((IWhereEndScopedConstraint)((IWhereConnector)((IWhereColumn<IWhereOperator>)((IWhereBeginScopedConstraint)((IWhere)((IJoinColumn<IPostRHSJoin>)((IJoinColumn<IJoinOperator>)Select.From<transactionxlog>((string)null).InnerJoin<itemdata>((string)null).
                On).Column(itemdata.Columns.ITEMNUM).
                Equals).Column(transactionxlog.Columns.ITEMNUM)).
                Where).BeginScope).Column(transactionxlog.Columns.ACTION).Equals.Value).Or.Column(transactionxlog.Columns.ACTION).Equals.Value).EndScope).
                And.Column(itemdata.Columns.STATUS).Equals.Value).
                And.Column(transactionxlog.Columns.LOGDATE).GreaterThanEquals.Value).
                And.Column(transactionxlog.Columns.LOGDATE).LessThanEquals.Value).
                And.Column(transactionxlog.Columns.USERNUM).Equals.Value).
                OrderDescendingBy.Column(transactionxlog.Columns.LOGDATE)).OrderDescendingBy.Column(transactionxlog.Columns.TRANSACTIONNUM)).EndQuery;
        #endregion Scalar Query Objects
    }
}
