using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core;

using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    ///  Inherits from data access base for custom methods
    /// </summary>
    public class PlanReviewDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the Session constructor and null after the data-source-name constructor;
        /// every member that reads the user, the data source name or the session through this field
        /// needs it set, or it throws a NullReferenceException.
        /// </summary>
        Session _session;

        /// <summary>
        /// Hands the stored session to each session-state object the base class attaches; when this
        /// instance was built from a data source name alone, obj is left untouched.
        /// </summary>
        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        /// <summary>
        /// Leaves _session null, so only members that do not read it (the configuration, document,
        /// discipline, sheet type and location queries, for example) are usable from an instance
        /// built this way.
        /// </summary>
        public PlanReviewDataAccess(string datasourcename)
            :base(datasourcename)
        {
        }

        /// <summary>
        /// The base is given session.DataSourceName before the body runs, so a null session throws
        /// before _session is assigned.
        /// </summary>
        public PlanReviewDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Lets derived classes reach the session; GetPersonsRelatedToProject also uses it to stamp
        /// each returned person.
        /// </summary>
        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        #region Config

        /// <summary>
        /// Static and therefore built once per type and shared by every instance; it selects the
        /// rows of the eplanconfig table with no filter.
        /// </summary>
        static IQuery _configQuery = Select.From<eplanconfig>().EndQuery;

        /// <summary>
        /// Get the record from the config table
        /// </summary>
        /// <returns>config</returns>
        public PlanConfiguration GetConfiguration()
        {
            // Maps the query result into a PlanConfiguration;
            // UpdatePortletInstanceIDForConfiguration treats a null result as there being no
            // configuration row.
            return _configQuery.ExecuteAs<PlanConfiguration>(NewDataOperation());
        }

        /// <summary>
        /// Update the portlet instance ID for config
        /// </summary>
        /// <param name="portletInstID">portlet instance ID</param>
        public void UpdatePortletInstanceIDForConfiguration(long portletInstID)
        {
            // Reads the configuration first because its ID is needed for the WHERE clause; with no
            // configuration row nothing is written.
            PlanConfiguration config = this.GetConfiguration();
            if (config != null)
            {
                // Only the in-memory copy changes here; the database sees the new value through
                // the column-limited update below.
                config.PortletInstID = portletInstID;
                WhereClause where = new WhereClause();
                where.Add(eplanconfig.Columns.EPLANCONFIGNUM, config.ID);
                // The column list restricts the update to PORTLETINSTNUM, so the other
                // configuration columns keep their stored values even though the whole object is
                // passed.
                NewDataOperation().Update(config, where, eplanconfig.Columns.PORTLETINSTNUM);
            }
        }

        #endregion //Config

        #region Documents

        /// <summary>
        /// Positional values are the IN list of plan document numbers first, then the project
        /// number. The BeginScope and EndScope pair brackets the two type tests. Without it the OR
        /// would split the whole condition and delete Change documents from any project. Only
        /// Markup or Change documents with ISPUBLISHED equal to 0 qualify, so published reference
        /// documents survive.
        /// </summary>
        static IModifierQuery<eplandoc> _deleteUnPublishedReferenceDocuments = Meldanix.Data.Delete<eplandoc>.Where.Column(eplanreldoc.Columns.EPLANDOCNUM)
                                                                    .In.Values.And
                                                                    .Column(eplandoc.Columns.EPPROJECTNUM)
                                                                            .Equals.Value.And
                                                                    .BeginScope
                                                                    .Column(eplandoc.Columns.EPTYPEPLANDOC)
                                                                            .Equals
                                                                            .ConstantValue((long)PlanDoc.PlanDocumentTypes.Markup)
                                                                            .Or
                                                                     .Column(eplandoc.Columns.EPTYPEPLANDOC)
                                                                            .Equals
                                                                            .ConstantValue((long)PlanDoc.PlanDocumentTypes.Change)
                                                                    .EndScope.And
                                                                    .Column(eplandoc.Columns.ISPUBLISHED)
                                                                            .Equals
                                                                            .ConstantValue(0).EndQuery;

        /// <summary>
        /// Same filter as the unpublished delete but without the ISPUBLISHED test, so published
        /// Markup and Change documents in the list are removed too; Publish-type documents never
        /// match either query.
        /// </summary>
        static IModifierQuery<eplandoc> _deleteAllReferenceDocuments = Meldanix.Data.Delete<eplandoc>.Where.Column(eplanreldoc.Columns.EPLANDOCNUM)
                                                                    .In.Values.And
                                                                    .Column(eplandoc.Columns.EPPROJECTNUM)
                                                                            .Equals.Value.And
                                                                    .BeginScope
                                                                    .Column(eplandoc.Columns.EPTYPEPLANDOC)
                                                                            .Equals
                                                                            .ConstantValue((long)PlanDoc.PlanDocumentTypes.Markup)
                                                                            .Or
                                                                     .Column(eplandoc.Columns.EPTYPEPLANDOC)
                                                                            .Equals
                                                                            .ConstantValue((long)PlanDoc.PlanDocumentTypes.Change)
                                                                    .EndScope.EndQuery;

        /// <summary>
        /// Add a document to a project
        /// </summary>
        /// <param name="docID">Identifier of the document</param>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="disciplineID">Identifier of the discipline</param>
        /// <param name="sheetTypeID">Identifier of the sheet type</param>
        /// <param name="description">Description</param>
        /// <param name="fileIdentifier">File identifier</param>
        /// <param name="reviewCycleID">Review cycle identifier</param>
        /// <returns>The new plan document ID</returns>
        public long AddDocumentToProject(long docID, long projectID, long disciplineID, long sheetTypeID, string description, string fileIdentifier, long reviewCycleID, PlanDoc.PlanDocumentTypes planDocumentType)
        {
            // Builds the new row in memory; revision, flags and the deleted marker all start at 0,
            // and itemnum ties the plan document to the stored document docID.
            eplandoc doc = new eplandoc();

            doc.docrevnum = 0;
            doc.epprojectnum = projectID;
            doc.flags = 0;
            doc.deleteditem = 0;
            doc.itemnum = docID;
            doc.epdisciplinenum = disciplineID;
            doc.epsubtypenum = sheetTypeID;
            doc.epexternalidentifier = fileIdentifier;
            // Stores the enum as its numeric value, the same value the type filters in the queries
            // above compare against.
            doc.eptypeplandoc = (long)planDocumentType;
            doc.epreviewcyclenum = reviewCycleID;
            doc.epdescription = description;

            // Each call opens its own data operation, so this insert is not grouped with any other
            // write.
            bool success = NewDataOperation().Insert(doc);

            // A failed insert yields 0 instead of an ID, so callers must treat 0 as no document
            // created.
            if (!success)
                return 0;

            // Read after the insert, so the returned key is the one the insert placed on the
            // object.
            return doc.eplandocnum;

        }

        /// <summary>
        /// Remove a reference document from a project
        /// </summary>
        /// <param name="planDocumentIDs">Identifiers of the plan reference documents.  Revision ignored.</param>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="removePublishedReferenceDocuments"></param>
        /// <returns>The number of affected rows</returns>
        public long RemoveReferenceDocumentFromProject(IEnumerable<long> planDocumentIDs, long projectID, bool removePublishedReferenceDocuments)
        {
            //break it up into slices since ora and ms sql have a limit in the IN (a, b, c, ...)
            //https://support.oracle.com/knowledge/Middleware/421591_1.html
            //http://stackoverflow.com/questions/1869753/maximum-size-for-a-sql-server-query-in-clause-is-there-a-better-approach
            var slicedDeleteDocs = planDocumentIDs.Slice(512);

            // Total rows deleted across all slices, filled by the local function below.
            long count = 0;

            // Loops over the slices captured from the enclosing method and runs one delete per
            // slice, each on a fresh data operation. If Slice yields groups of at most 512, 1100
            // IDs give three deletes of 512, 512 and 76 IDs, and their row counts are added.
            Func<IEnumerable<long>, DataOperation, long> deleteDocsFunc = (IEnumerable<long> t, DataOperation dataOp) =>
            {
                long internalCount = 0;
                foreach (IEnumerable<long> docIDs in slicedDeleteDocs)
                {
                    InClauseList inClauseList = new InClauseList(docIDs);
                    // The flag picks the statement: false removes only unpublished Markup and
                    // Change documents, true removes them whatever their published state.
                    if (!removePublishedReferenceDocuments)
                    {
                        internalCount += _deleteUnPublishedReferenceDocuments.Execute(NewDataOperation(), inClauseList, projectID);
                    }
                    else
                    {
                        internalCount += _deleteAllReferenceDocuments.Execute(NewDataOperation(), inClauseList, projectID);
                    }
                }
                return internalCount;
            };

            count = deleteDocsFunc(planDocumentIDs, NewDataOperation() );
            return count;
        }

        /// <summary>
        /// Update the plan document external identifiers.
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="planDocList">List of plan documents containing IDs and external identifiers.</param>
        /// <returns>Number of affected documents</returns>
        public int UpdatePlanDocumentNames(long projectID, PlanDocumentList planDocList)
        {
            // Counts only documents whose stored name actually changes; skipped and unchanged
            // documents do not add to it.
            int updateCount = 0;
            foreach (PlanDocument doc in planDocList)
            {
                // Matching on project as well as ID means a document ID belonging to another
                // project finds no row and is skipped.
                var where = new WhereClause();
                where.Add(eplandoc.Columns.EPLANDOCNUM, doc.ID);
                where.Add(eplandoc.Columns.EPPROJECTNUM, projectID);

                eplandoc curEpDoc = NewDataOperation().Select<eplandoc>(where);
                if (curEpDoc == null)
                    continue;

                // trim whitespace from new name
                doc.ExternalIdentifier = doc.ExternalIdentifier.Trim();

                // Compares after trimming, so a stored "A-101" and an incoming " A-101 " are
                // equal: no update is issued and the count is not raised.
                if (curEpDoc.epexternalidentifier != doc.ExternalIdentifier)   //to avoid unnecessary updates
                {
                    curEpDoc.epexternalidentifier = doc.ExternalIdentifier;
                    updateCount++;

                    // Limits the update to the external identifier column, leaving the rest of the
                    // fetched row as stored.
                    var columns = new List<string>() { eplandoc.Columns.EPEXTERNALIDENTIFIER };
                    NewDataOperation().Update<eplandoc>(curEpDoc, where, columns.ToArray());
                }
            }
            return updateCount;
        }

        /// <summary>
        /// Update a document for a project
        /// </summary>
        /// <param name="planDocID">Identifier of the plan document</param>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="disciplineID">Identifier of the discipline</param>
        /// <param name="sheetTypeID">Identifier of the sheet type</param>
        /// <param name="description">Description</param>
        /// <param name="revision">Revision</param>
        /// <param name="sheetName">Sheet Name</param>
        /// <returns>The number of affected rows</returns>
        public long UpdateDocumentInProject(long planDocID, long projectID, long disciplineID, long sheetTypeID, string description, long? revision, string sheetName, out DocumentCount oldDisciplineAndSheetType)
        {
            // The document is looked up by both plan document number and project, and the same
            // clause is reused as the update's WHERE.
            WhereClause where = new WhereClause();
            where.Add(eplandoc.Columns.EPLANDOCNUM, planDocID);
            where.Add(eplandoc.Columns.EPPROJECTNUM, projectID);

            // The fetched row is dereferenced right away, so the document must exist in that
            // project or a NullReferenceException follows.
            eplandoc epDoc = NewDataOperation().Select<eplandoc>(where);
            // Captures the discipline and sheet type before they are overwritten and hands them
            // back through the out parameter; it is built with _session, which is null for an
            // instance built from a data source name.
            oldDisciplineAndSheetType = new DocumentCount(_session, projectID);
            oldDisciplineAndSheetType.DisciplineID = epDoc.epdisciplinenum;
            oldDisciplineAndSheetType.SheetTypeID = epDoc.epsubtypenum;

            if (revision != null && revision.HasValue)
                epDoc.docrevnum = revision.Value;
            epDoc.epdisciplinenum = disciplineID;
            epDoc.epsubtypenum = sheetTypeID;
            if (sheetName != null)
                epDoc.epexternalidentifier = sheetName;

            // Lists the columns the update may touch. Discipline and sheet type are always
            // written. Revision, sheet name and description are added only when supplied. With
            // revision null, sheetName "S-2" and description null the list is EPDISCIPLINENUM,
            // EPSUBTYPENUM, EPEXTERNALIDENTIFIER and DELETEDITEM.
            List<string> where00 = new List<string>() { eplandoc.Columns.EPDISCIPLINENUM, eplandoc.Columns.EPSUBTYPENUM };
            if (revision != null && revision.HasValue)
                where00.Add(eplandoc.Columns.DOCREVNUM);
            if (sheetName != null)
                where00.Add(eplandoc.Columns.EPEXTERNALIDENTIFIER);


            if (description != null)
            {
                epDoc.epdescription = description;
                where00.Add(eplandoc.Columns.EPDESCRIPTION);
            }

            // The deleted marker is always reset to 0 and written, so updating a document also
            // restores one that had been marked deleted.
            epDoc.deleteditem = 0;
            where00.Add(eplandoc.Columns.DELETEDITEM);

            // Returns the update's result as the affected row count; columns outside where00 keep
            // their stored values.
            return NewDataOperation().Update<eplandoc>(epDoc, where, where00.ToArray());
        }

        /// <summary>
        /// Get a plan document.
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="fileIdentifier">External identifier</param>
        /// <returns>Plan document</returns>
        public PlanDoc GetPlanDocumentByIdentifier(long projectID, string fileIdentifier)
        {
            // Only non-deleted Publish-type documents of the project whose identifier matches
            // exactly are found; Markup and Change documents with the same identifier are not
            // returned.
            WhereClause where = new WhereClause();
            where.Add(eplandoc.Columns.EPPROJECTNUM, projectID);
            where.Add(eplandoc.Columns.DELETEDITEM, 0);
            where.Add(eplandoc.Columns.EPEXTERNALIDENTIFIER, fileIdentifier);
            where.Add(eplandoc.Columns.EPTYPEPLANDOC, (long)PlanDoc.PlanDocumentTypes.Publish);

            return NewDataOperation().Select<PlanDoc>(where);
        }

        /// <summary>
        /// Get a plan document using plandoc identifier.
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="planDocID">Identifier of the plan document</param>
        /// <returns>Plan document</returns>
        public PlanDoc GetPlanDocumentByPlanDocID(long projectID, long planDocID)
        {
            // Requires the Publish type but has no deleted-item filter, so a deleted published
            // document is still returned.
            WhereClause where = new WhereClause();
            where.Add(eplandoc.Columns.EPPROJECTNUM, projectID);
            where.Add(eplandoc.Columns.EPLANDOCNUM, planDocID);
            where.Add(eplandoc.Columns.EPTYPEPLANDOC, (long)PlanDoc.PlanDocumentTypes.Publish);

            return NewDataOperation().Select<PlanDoc>(where);
        }

        /// <summary>
        /// Get the project identifier of the plan document for the given document.
        /// </summary>
        /// <param name="documentID">Identifier of the document</param>
        /// <param name="revisionID">Revision identifier</param>
        /// <returns>Project identifier, or 0 if there is no plan document for the document.</returns>
        public long GetProjectIDForPlanDocument(long documentID, long revisionID)
        {
            // Matches on the document's item number alone; the project of the row Select returns
            // is used, and 0 is returned when there is none.
            WhereClause where = new WhereClause();
            where.Add(eplandoc.Columns.ITEMNUM, documentID);
            eplandoc theDoc = NewDataOperation().Select<eplandoc>(where);
            if (theDoc != null)
                return theDoc.epprojectnum;
            return 0;
        }

        #endregion //Documents

        #region Disciplines

        /// <summary>
        /// Get all the disciplines.
        /// </summary>
        /// <returns>Discipline list</returns>
        public PlanDisciplineList GetAllDisciplineList()
        {
            // A null WHERE clause selects every discipline, sorted by name.
            var order = new OrderClause();
            order.Add(eplandiscipline.Columns.DISCIPLINENAME, Meldanix.Data.OrderType.Ascending);
            return NewDataOperation().SelectList<PlanDisciplineList>((WhereClause)null, order);
        }

        /// <summary>
        /// Positional value is the user number; it returns one row per discipline linked to that
        /// user, ordered by discipline name.
        /// </summary>
        static IQuery _sessionDisciplinesQuery = Select.Columns(eplanuserxdiscipline.Columns.USERNUM, eplandiscipline.Columns.EPDISCIPLINENUM)
                                                        .From<eplandiscipline>()
                                                            .InnerJoin<eplanuserxdiscipline>()
                                                            .On.Column(eplanuserxdiscipline.Columns.EPDISCIPLINENUM)
                                                                .Equals.Column(eplandiscipline.Columns.EPDISCIPLINENUM)
                                                        .Where.Column(eplanuserxdiscipline.Columns.USERNUM).Equals.Value
                                                        .OrderAscendingBy.Column(eplandiscipline.Columns.DISCIPLINENAME).EndQuery;

        /// <summary>
        /// Get plan disciplines for a session.
        /// </summary>
        /// <returns>Discipline list</returns>
        public PlanDisciplineList GetDisciplineListForSession(Session session, PlanDisciplineList allDisciplines)
        {
            PlanDisciplineList disclineList = new PlanDisciplineList();

            // Filled in query order, so the result keeps the discipline-name ordering.
            disclineList = new PlanDisciplineList();
            // Uses the session argument's user, not _session, so this works on an instance built
            // from a data source name.
            var userDisciplines = _sessionDisciplinesQuery.ExecuteList(NewDataOperation(), session.User.ID);
            foreach (var data in userDisciplines)
            {
                long discID = data.GetDataObject<eplandiscipline>().epdisciplinenum;
                // Resolves each ID against the caller's full list, so allDisciplines should hold
                // every discipline linked to the user; whatever Find returns is added as is.
                PlanDiscipline disc = allDisciplines.Find(discID);
                disclineList.Add(disc);
            }

            return disclineList;
        }

        #endregion //Disciplines

        #region Download

        /// <summary>
        /// Positional values are project number, then plan document number. The outer scope accepts
        /// a Publish-type document outright. It accepts any other type only when ISPUBLISHED equals
        /// 1, so unpublished markups and changes give no item number.
        /// </summary>
        static IQuery _getDocumentIdOfPlanDocForDownloadQuery = Select.Columns(eplandoc.Columns.ITEMNUM)
                                                        .From<eplandoc>()
                                                        .Where.Column(eplandoc.Columns.EPPROJECTNUM).Equals.Value.And
                                                                .Column(eplandoc.Columns.EPLANDOCNUM).Equals.Value.And
                                                                .BeginScope
                                                                    .BeginScope
                                                                        .Column(eplandoc.Columns.EPTYPEPLANDOC).Equals.ConstantValue((int)PlanDoc.PlanDocumentTypes.Publish).EndScope
                                                                    .Or
                                                                    .BeginScope
                                                                        .Column(eplandoc.Columns.EPTYPEPLANDOC).NotEquals.ConstantValue((int)PlanDoc.PlanDocumentTypes.Publish)
                                                                            .And
                                                                        .Column(eplandoc.Columns.ISPUBLISHED).Equals.ConstantValue(1)
                                                                    .EndScope
                                                                .EndScope
                                                        .EndQuery;

        /// <summary>
        /// Get the latest itemNumber of a published physical plandoc for downloadin the file from OnBase
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="planDocID"></param>
        /// <returns></returns>
        public long GetDocumentIdOfPlanDocForDownload(long projectId, long planDocID)
        {
            // The argument order must match the placeholder order of the query: project first,
            // then plan document.
            PlanDoc planDoc = _getDocumentIdOfPlanDocForDownloadQuery.ExecuteAs<PlanDoc>(NewDataOperation(), projectId, planDocID);
            // A missing or unpublished document yields 0 instead of an item number.
            return planDoc != null ? planDoc.ItemNum : 0;
        }

        #endregion

        #region Departments

        /// <summary>
        /// Get all the departments.
        /// </summary>
        /// <returns>Department list</returns>
        public PlanDepartmentList GetAllDepartmentsList()
        {
            // No filter or ordering, so the list comes back in whatever order the database returns
            // it.
            return NewDataOperation().SelectList<PlanDepartmentList>();
        }

        #endregion //Departments

        #region Sheet Types

        /// <summary>
        /// Get all the sheet types.
        /// </summary>
        /// <returns>Sheet type list</returns>
        public PlanSheetTypeList GetAllSheetTypesList()
        {
            // Every sheet type is returned, sorted by sheet type name.
            var order = new OrderClause();
            order.Add(eplansubtype.Columns.EPSUBTYPENAME, Meldanix.Data.OrderType.Ascending);
            return NewDataOperation().SelectList<PlanSheetTypeList>((WhereClause)null, order);
        }

        /// <summary>
        /// Positional value is the user number. The discipline-to-sheet-type mapping is joined to
        /// the user's disciplines and to the sheet type details, and ordered by sheet type name. A
        /// sheet type mapped to two of the user's disciplines gives two rows that differ only in
        /// discipline number.
        /// </summary>
        static IQuery _sheetTypesForSessionDisciplinesQuery = Select.Columns(eplanuserxdiscipline.Columns.USERNUM,
                                                                             eplandiscxsubtype.Columns.EPSUBTYPENUM,
                                                                             eplandiscxsubtype.Columns.EPDISCIPLINENUM,
                                                                             eplansubtype.Columns.EPSUBTYPENAME, eplansubtype.Columns.EPSUBTYPETAG)
                                                                    .From<eplandiscxsubtype>()
                                                                        .InnerJoin<eplanuserxdiscipline>()
                                                                        .On.Column(eplanuserxdiscipline.Columns.EPDISCIPLINENUM)
                                                                            .Equals.Column(eplandiscxsubtype.Columns.EPDISCIPLINENUM)
                                                                        .InnerJoin<eplansubtype>()
                                                                        .On.Column(eplansubtype.Columns.EPSUBTYPENUM)
                                                                            .Equals.Column(eplandiscxsubtype.Columns.EPSUBTYPENUM)
                                                                    .Where.Column(eplanuserxdiscipline.Columns.USERNUM).Equals.Value
                                                                    .OrderAscendingBy.Column(eplansubtype.Columns.EPSUBTYPENAME).EndQuery;

        /// <summary>
        /// Get sheet types for session user.
        /// </summary>
        /// <returns>Sheet type list</returns>
        public PlanSheetTypeList GetSheetTypesForSessionDisciplineList(Session session)
        {
            // Reads _sheetTypesForSessionDisciplinesQuery with the user of the session argument,
            // not of _session.
            var userSheetTypes = _sheetTypesForSessionDisciplinesQuery.ExecuteList(NewDataOperation(), session.User.ID);
            PlanSheetTypeList sheetTypeList = new PlanSheetTypeList();
            foreach (var data in userSheetTypes)
            {
                // Each row becomes its own PlanSheetType: ID and DisciplineID come from the
                // mapping table, Name and Tag from the sheet type table.
                var sheetType = new PlanSheetType();
                sheetType.ID = data.GetDataObject<eplandiscxsubtype>().epsubtypenum;
                sheetType.Name = data.GetDataObject<eplansubtype>().epsubtypename;
                sheetType.DisciplineID = data.GetDataObject<eplandiscxsubtype>().epdisciplinenum;
                sheetType.Tag = data.GetDataObject<eplansubtype>().epsubtypetag;
                sheetTypeList.Add(sheetType);
            }
            return sheetTypeList;
        }

        #endregion //Sheet Types

        #region Review Cycle

        #region Review Cycle Creation

        /// <summary>
        /// Function for create new review cycle for project
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="dueDate">Due date for the review process</param>
        /// <returns>New review cycle identifier or 0 for invalid review cycle</returns>
        public long CreateNewReviewCycleForProject(long projectID, DateTime dueDate)
        {
            PlanProjectDataAccess projDA = new PlanProjectDataAccess(_session);
            PlanProject proj = projDA.GetProject(projectID);
            // The project read above is not used in building the cycle; only projectID is copied
            // into it.
            PlanReviewCycle planReviewCycle = new PlanReviewCycle();
            planReviewCycle.ProjectID = projectID;
            // Uses the data source's clock, not the local one, so the start date is comparable
            // with the other dates stored in the database.
            planReviewCycle.StartDate = DataSource.GetDataSourceTime(_session.DataSourceName);
            // BelviZaEmptyTime.Value marks a cycle with no end; CloseCurrentReviewCycle checks for
            // it with IsBelviZaNull before closing.
            planReviewCycle.EndDate = BelviZaEmptyTime.Value;
            planReviewCycle.DueDate = dueDate;
            planReviewCycle.Status = PlanReviewCycle.ReviewCycleStatus.Open;
            // The insert's success flag is not read; the returned value is whatever ID the insert
            // left on the object.
            NewDataOperation().Insert(planReviewCycle);

            return planReviewCycle.ID;
        }

        #endregion // Review Cycle Creation

        #region Review Cycle Select

        /// <summary>
        /// Function returns review cycle instance (ID, StartDate, EndDate, Status, DueDate)
        /// Returns null if there is no cycle started
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <returns>Current review cycle</returns>
        public PlanReviewCycle GetCurrentReviewCycleForProject(long projectID, bool getReviewCycleNumber = false)
        {
            // Stays null when the project has no cycles at all.
            PlanReviewCycle retVal = null;

            WhereClause where = new WhereClause();
            where.Add(eplanreviewcycle.Columns.EPPROJECTNUM, projectID);

            OrderClause order = new OrderClause();
            // Sorting by start date descending and taking one row makes the most recently started
            // cycle current, whatever its status, so a closed or cancelled latest cycle is still
            // the one returned.
            order.Add(eplanreviewcycle.Columns.EPDATESTART, Meldanix.Data.OrderType.Descending);

            // The trailing 1 limits the result to a single row.
            PlanReviewCycleList list = NewDataOperation().SelectList<PlanReviewCycleList>(where, order, 1);

            if (list.Count > 0)
            {
                retVal = list[0];

                if (getReviewCycleNumber)
                {
                    // The cycle number is the count of all the project's cycles, so with three
                    // cycles the latest is number 3; the extra count query runs only when asked
                    // for.
                    retVal.ReviewCycleNumber = NewDataOperation().SelectCount<eplanreviewcycle>(where);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get project review cycles.
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <returns>Review cycle list</returns>
        public PlanReviewCycleList GetProjectReviewCycles(long projectID)
        {
            WhereClause where = new WhereClause();
            where.Add(eplanreviewcycle.Columns.EPPROJECTNUM, projectID);

            OrderClause order = new OrderClause();
            order.Add(eplanreviewcycle.Columns.EPDATESTART, Meldanix.Data.OrderType.Ascending);

            // Sorted ascending by start date so the numbering below follows the order in which the
            // cycles started.
            PlanReviewCycleList list = NewDataOperation().SelectList<PlanReviewCycleList>(where, order);

            // Numbers start at 1: cycles started on the 1st, 5th and 9th get 1, 2 and 3, which
            // matches the count GetCurrentReviewCycleForProject gives the latest.
            long start = 1;
            foreach (var cycle in list)
            {
                cycle.ReviewCycleNumber = start++;
            }
            return list;
        }

        #endregion //Review Cycle Select

        #region Review Cycle Update

        /// <summary>
        /// Function sets end date for current review cycle, both for canceling or closing current cycle
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="cancelReviewCycle">Identifies the review cycle as canceled</param>
        public void CloseCurrentReviewCycle(long projectID, bool cancelReviewCycle)
        {
            // Acts only when a current cycle exists and still holds the empty end marker, so a
            // second call on an already ended cycle changes nothing.
            PlanReviewCycle currCycle = this.GetCurrentReviewCycleForProject(projectID);
            if (currCycle != null && BelviZaEmptyTime.IsBelviZaNull(currCycle.EndDate))
            {
                // Both closing and cancelling stamp the end with data source time; only the status
                // differs.
                currCycle.EndDate = DataSource.GetDataSourceTime(_session.DataSourceName);
                currCycle.Status = cancelReviewCycle ? PlanReviewCycle.ReviewCycleStatus.Cancelled : PlanReviewCycle.ReviewCycleStatus.Closed;

                WhereClause where = new WhereClause();
                where.Add(eplanreviewcycle.Columns.EPREVIEWCYCLENUM, currCycle.ID);
                // Writes the whole cycle object, matched by its cycle number.
                NewDataOperation().Update<PlanReviewCycle>(currCycle, where);
            }
        }       

        /// <summary>
        /// Function returns project review cycle status and review cycle numbler
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        /// <param name="reviewCycleNumber">Review Cycle Number. Return 0 if no cycles for project.</param>
        /// <returns>Review cycle status</returns>
        public PlanReviewCycle.ReviewCycleStatus GetProjectReviewCycleStatus(long projectID, out long reviewCycleNumber)
        {
            // Passes true so the current cycle also carries its cycle number.
            PlanReviewCycle currCycle = this.GetCurrentReviewCycleForProject(projectID, true);
            if (currCycle != null)
            {
                reviewCycleNumber = currCycle.ReviewCycleNumber;
                return currCycle.Status;
            }
            else
            {
                // No cycles means status None and number 0.
                reviewCycleNumber = 0;
                return PlanReviewCycle.ReviewCycleStatus.None;
            }
        }

        #endregion //Review Cycle Update

        #endregion // Review Cycle

        #region Comments

        /// <summary>
        /// Positional value is the IN list of plan document numbers. A markup counts only when the
        /// item's MAXDOCREV lies within the markup's MINDOCREV to MAXDOCREV range and the item is
        /// Online. An item at revision 3 with a markup for revisions 1 to 2 is excluded. A markup
        /// for 2 to 5 is included.
        /// </summary>
        static IQuery _docsWithMarkupsQuery = Select.From<eplandoc>()
                                                            .InnerJoin<itemdata>()
                                                                .On.Column(eplandoc.Columns.ITEMNUM)
                                                                    .Equals.Column(itemdata.Columns.ITEMNUM)
                                                            .InnerJoin<markupitem>()
                                                                .On.Column(itemdata.Columns.ITEMNUM)
                                                                    .Equals.Column(markupitem.Columns.ITEMNUM)
                                                                .And.Column(itemdata.Columns.MAXDOCREV)
                                                                        .GreaterThanEquals.Column(markupitem.Columns.MINDOCREV)
                                                                .And.Column(itemdata.Columns.MAXDOCREV)
                                                                    .LessThanEquals.Column(markupitem.Columns.MAXDOCREV)
                                                            .Where.Column(eplandoc.Columns.EPLANDOCNUM).In.Values
                                                                .And.Column(itemdata.Columns.STATUS).Equals.ConstantValue(DocumentStatus.Online).EndQuery;

        /// <summary>
        /// Get the plan documents from the provided identifiers that have markups.
        /// </summary>
        /// <param name="planDocIDs">Plan document identifiers</param>
        /// <returns>Identifiers of the plan documents with markups</returns>
        public List<long> GetDocsWithMarkups(IEnumerable<long> planDocIDs)
        {
            var docList = new List<long>();

            // Cuts the IDs into slices of 512 so each IN list stays bounded.
            var slicedPlanDocIDs = planDocIDs.Slice(512);
            foreach (var docIDs in slicedPlanDocIDs)
            {
                // Each slice runs its own query on a fresh data operation and the results are
                // merged into one list.
                foreach (var data in _docsWithMarkupsQuery.ExecuteList(NewDataOperation(), new InClauseList(docIDs)))
                {
                    // The PlanDoc is built from the joined row only to read its ID; one entry is
                    // added per returned row.
                    PlanDoc doc = new PlanDoc(_session, data);
                    docList.Add(doc.ID);
                }
            }

            return docList;
        }

        #endregion //Comments

        #region Approval of plan set
        /// <summary>
        /// Positional value is the IN list of plan document numbers. A relation of type 1 matches
        /// when its related plan document's item has a revision dated after the relation was
        /// created. It is the same type _approvedRelDocs selects.
        /// </summary>
        static IQuery _noLongerApprovedRelDocs = Select.From<eplanreldoc>()
                                                        .InnerJoin<eplandoc>()
                                                        .On.Column(eplandoc.Columns.EPLANDOCNUM)
                                                                    .Equals.Column(eplanreldoc.Columns.EPLANRELDOCNUM)
                                                        .InnerJoin<revnotetable>()
                                                            .On.Column(eplandoc.Columns.ITEMNUM)
                                                            .Equals.Column(revnotetable.Columns.ITEMNUM)
                                                            .And.Column(eplanreldoc.Columns.DATECREATED)
                                                                .LessThan.Column(revnotetable.Columns.DOCREVDATE)
                                                        .Where.Column(eplanreldoc.Columns.EPRELTYPE)
                                                                .Equals.ConstantValue(1L)
                                                                    .And.Column(eplandoc.Columns.EPLANDOCNUM)
                                                                        .In.Values
                                                                .EndQuery;

        /// <summary>
        /// Positional value is the IN list of plan document numbers; it returns every type 1
        /// relation whose related plan document is in the list.
        /// </summary>
        static IQuery _approvedRelDocs = Select.From<eplanreldoc>()
                                                .InnerJoin<eplandoc>()
                                                .On.Column(eplandoc.Columns.EPLANDOCNUM)
                                                            .Equals.Column(eplanreldoc.Columns.EPLANRELDOCNUM)
                                                .Where.Column(eplanreldoc.Columns.EPRELTYPE)
                                                        .Equals.ConstantValue(1L)
                                                            .And.Column(eplandoc.Columns.EPLANDOCNUM)
                                                                .In.Values
                                                .EndQuery;

        /// <summary>
        /// Takes no values and is not limited to the requested IDs. It returns every relation whose
        /// plan document's item is no longer Online or whose plan document is marked deleted.
        /// </summary>
        static IQuery _deletedRelDocs = Select.From<eplanreldoc>()
                                                .InnerJoin<eplandoc>()
                                                .On.Column(eplanreldoc.Columns.EPLANDOCNUM)
                                                            .Equals.Column(eplandoc.Columns.EPLANDOCNUM)
                                                .InnerJoin<itemdata>()
                                                    .On.Column(eplandoc.Columns.ITEMNUM)
                                                    .Equals.Column(itemdata.Columns.ITEMNUM)
                                                .Where.Column(itemdata.Columns.STATUS)
                                                        .NotEquals.ConstantValue(DocumentStatus.Online)
                                                            .Or.Column(eplandoc.Columns.DELETEDITEM)
                                                                .NotEquals.ConstantValue(0)
                                                .EndQuery;

        /// <summary>
        /// Get all approved items from a plan document list if there are no markups or reference documents added after approval.
        /// </summary>
        /// <param name="planDocIDs">Plan document identifiers</param>
        /// <returns></returns>
        public List<long> GetApprovedDocs(IEnumerable<long> planDocIDs)
        {
            //get published reference documents
            var docList = new PlanRelatedDocList();

            // Works slice by slice, but docList is shared across slices, so relations added from
            // earlier slices are also exposed to the removal checks of later ones.
            var slicedApprovedRelDocIDs = planDocIDs.Slice(512);
            foreach (var approvedRelDocIDs in slicedApprovedRelDocIDs)
            {
                var approvedRelDocIDsInClause = new InClauseList(approvedRelDocIDs);
                // Each type 1 relation found for the slice is added as a candidate approval.
                foreach (var data in _approvedRelDocs.ExecuteList(NewDataOperation(), approvedRelDocIDsInClause))
                {
                    PlanRelatedDoc doc = new PlanRelatedDoc(data.GetDataObject<eplanreldoc>());
                    docList.Add(doc);
                }

                //check for published relevant documents newer than the approval date
                if (docList.Count > 0)
                {
                    // Removes candidates whose related document was revised after the relation was
                    // created. With plan documents 10 and 11 both related, and 11's item revised
                    // later, only 10 stays.
                    foreach (var data in _noLongerApprovedRelDocs.ExecuteList(NewDataOperation(), approvedRelDocIDsInClause))
                    {
                        PlanRelatedDoc doc = new PlanRelatedDoc(data.GetDataObject<eplanreldoc>());
                        // TryRemove is called for every row, including relations that were never
                        // added, so rows absent from the list cost nothing.
                        docList.TryRemove(doc);
                    }

                    //check for deleted items
                    if (docList.Count > 0)
                    {
                        foreach (var data in _deletedRelDocs.ExecuteList(NewDataOperation()))
                        {
                            PlanRelatedDoc doc = new PlanRelatedDoc(data.GetDataObject<eplanreldoc>());
                            docList.TryRemove(doc);
                        }
                    }
                }
            }

            List<long> approvedDocIDs = new List<long>();
            // Only the related plan document number of each surviving relation is returned, in
            // list order.
            foreach (PlanRelatedDoc doc in docList)
            {
                approvedDocIDs.Add(doc.RelatedPlanDocID);
            }
            return approvedDocIDs;
        }
        #endregion //Approval of plan set

        #region Review Status

        /// <summary>
        /// Positional values are the user number, then the IN list of plan document numbers; the
        /// review cycle is not part of the SQL and is filtered afterwards.
        /// </summary>
        static IQuery _reviewStatusDocs = Select.From<eplanreviewstatus>()
                                                    .InnerJoin<eplandoc>()
                                                    .On.Column(eplandoc.Columns.EPLANDOCNUM)
                                                        .Equals.Column(eplanreviewstatus.Columns.EPLANDOCNUM)
                                                    .Where.Column(eplanreviewstatus.Columns.USERNUM).Equals.Value
                                                            .And.Column(eplandoc.Columns.EPLANDOCNUM).In.Values
                                                    .EndQuery;

        /// <summary>
        /// Get the plan documents from the provided plan document list that have been or have not yet been reviewed.
        /// </summary>
        /// <param name="planDocIDs">The complete plan document identifier list.</param>
        /// <param name="reviewCycleID">Review cycle ID.</param>
        /// <param name="onlyReviewed">Whether to return only the plan documents that have been reviewed, or all those with a review status.</param>
        /// <returns>A list of the plan document IDs that have the provided review status in the provided document list.</returns>
        public List<long> GetReviewStatusDocs(IEnumerable<long> planDocIDs, long reviewCycleID, bool onlyReviewed = false)
        {
            var docList = new List<long>();

            var slicedAllReviewStatusPlanDocIDs = planDocIDs.Slice(512);
            foreach (var allReviewStatusPlanDocIDs in slicedAllReviewStatusPlanDocIDs)
            {
                var allReviewStatusPlanDocIDsInClause = new InClauseList(allReviewStatusPlanDocIDs);
                // The reviewer is always the session user, whatever planDocIDs holds.
                foreach (var data in _reviewStatusDocs.ExecuteList(NewDataOperation(), _session.User.ID, allReviewStatusPlanDocIDsInClause))
                {
                    PlanReviewStatus status = new PlanReviewStatus(data.GetDataObject<eplanreviewstatus>());
                    // Rows from other review cycles are dropped here instead of in the query.
                    if (status.ReviewCycleNum == reviewCycleID)
                    {
                        // With onlyReviewed false any status row in the cycle counts, including
                        // rows cleared to status 0 by ClearReviewStatusPlanDocs; with true only
                        // Reviewed rows are kept.
                        if (onlyReviewed)
                        {
                            if (status.Status == (long)ReviewStatus.Reviewed)
                            {
                                docList.Add(status.PlanDocID);
                            }
                        }
                        else
                        {
                            docList.Add(status.PlanDocID);
                        }
                    }
                }
            }

            return docList;
        }

        /// <summary>
        /// Mark the plan documents as reviewed by the session user in the review cycle.
        /// </summary>
        /// <param name="planDocList">Plan document list</param>
        /// <param name="reviewCycleID">Review cycle ID</param>
        public void SetReviewStatusPlanDocs(PlanDocList planDocList, long reviewCycleID)
        {
            // Projects the plan documents to their IDs for the status lookup below.
            var planDocIDs = EnumerableUtils.Convert<PlanDoc, long>(planDocList, d =>
            {
                return d.ID;
            });

            // An empty list does no database work at all.
            if (planDocList.Count > 0)
            {
                // Finds which documents already have a status row for this user and cycle; those
                // get an update and the rest an insert, so one row per document, cycle and user is
                // kept.
                List<long> existingStatusDocIDs = GetReviewStatusDocs(planDocIDs, reviewCycleID);
                // One data operation is shared by every write in the loop, unlike most methods
                // here, which open one per call.
                DataOperation dataOp = NewDataOperation();
                foreach (PlanDoc doc in planDocList)
                {
                    // Deleted documents are skipped and keep whatever status they had.
                    if (!doc.IsDeleted)
                    {
                        PlanReviewStatus status = new PlanReviewStatus();
                        status.PlanDocID = doc.ID;
                        status.ReviewCycleNum = reviewCycleID;
                        status.UserNum = _session.User.ID;
                        status.Status = (long)ReviewStatus.Reviewed;

                        // Because the existing list counts any status row in the cycle, a
                        // previously cleared row is updated back to Reviewed instead of being
                        // inserted again.
                        if (existingStatusDocIDs.Contains(doc.ID))
                        {
                            WhereClause where = new WhereClause();
                            where.Add(eplanreviewstatus.Columns.EPLANDOCNUM, doc.ID);
                            where.Add(eplanreviewstatus.Columns.EPREVIEWCYCLENUM, reviewCycleID);
                            where.Add(eplanreviewstatus.Columns.USERNUM, _session.User.ID);
                            // The update is matched on document, cycle and user, the same key
                            // GetReviewStatusDocs filters on.
                            dataOp.Update(status, where);
                        }
                        else
                        {
                            dataOp.Insert(status);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clear the review status of the session user for the plan documents in the review cycle.
        /// </summary>
        /// <param name="planDocList">Plan document list</param>
        /// <param name="reviewCycleID">Review cycle ID</param>
        public void ClearReviewStatusPlanDocs(PlanDocList planDocList, long reviewCycleID)
        {
            // Only updates are issued: documents without a status row for this user and cycle get
            // none, and existing rows are set to status 0, not deleted.
            DataOperation dataOp = NewDataOperation();
            foreach (PlanDoc doc in planDocList)
            {
                // Deleted documents are left as they are.
                if (!doc.IsDeleted)
                {
                    PlanReviewStatus status = new PlanReviewStatus();
                    status.PlanDocID = doc.ID;
                    status.ReviewCycleNum = reviewCycleID;
                    status.UserNum = _session.User.ID;
                    status.Status = 0;

                    WhereClause where = new WhereClause();
                    where.Add(eplanreviewstatus.Columns.EPLANDOCNUM, doc.ID);
                    where.Add(eplanreviewstatus.Columns.EPREVIEWCYCLENUM, reviewCycleID);
                    where.Add(eplanreviewstatus.Columns.USERNUM, _session.User.ID);
                    dataOp.Update(status, where);
                }
            }
        }

        #endregion //Review Status

        #region Predefined Comments

        /// <summary>
        /// Add predefined comments
        /// </summary>
        /// <param name="comments"></param>
        public void AddPredefinedComments(PlanPredefinedCommentList comments)
        {
            // Each comment is inserted on its own data operation, so an earlier insert stays if a
            // later one fails.
            foreach (PlanPredefinedComment comment in comments)
            {
                NewDataOperation().Insert(comment);
            }
        }

        /// <summary>
        /// Add a predefined comment
        /// </summary>
        /// <param name="commentTag"></param>
        /// <param name="commentText"></param>
        /// <param name="flags"></param>
        public void AddPredefinedComment(string commentTag, string commentText, long flags)
        {
            PlanPredefinedComment comment = new PlanPredefinedComment()
            {
                Tag = commentTag,
                Text = commentText,
                Flags = flags,
                DateCreated = DataSource.GetDataSourceTime(_session.DataSourceName)
            };
            NewDataOperation().Insert(comment);
        }

        /// <summary>
        /// Update the tag, text and flags of a predefined comment
        /// </summary>
        /// <param name="commentID"></param>
        /// <param name="commentTag"></param>
        /// <param name="commentText"></param>
        /// <param name="flags"></param>
        public void UpdatePredefinedComment(long commentID, string commentTag, string commentText, long flags)
        {
            // Only the three listed columns are written, so the stored creation date stays as it
            // is even though this object never sets it.
            PlanPredefinedComment comment = new PlanPredefinedComment()
            {
                Tag = commentTag,
                Text = commentText,
                Flags = flags
            };
            WhereClause where = new WhereClause();
            where.Add(eplandefcomment.Columns.EPDEFCOMMENTNUM, commentID);
            NewDataOperation().Update(comment, where, new string[] { eplandefcomment.Columns.EPTAG, eplandefcomment.Columns.EPTEXT, eplandefcomment.Columns.FLAGS });
        }

        /// <summary>
        /// Delete predefined comments
        /// </summary>
        /// <param name="commentIDs"></param>
        public void DeletePredefinedComments(IEnumerable<long> commentIDs)
        {
            // Builds a chain of equality tests where the first condition uses And and every later
            // one Or. IDs 4 and 7 give EPDEFCOMMENTNUM = 4 OR EPDEFCOMMENTNUM = 7, so every listed
            // comment goes in one delete.
            WhereClause where = new WhereClause();
            Connector connector = Connector.And;
            foreach (long commentID in commentIDs)
            {
                where.Add(eplandefcomment.Columns.EPDEFCOMMENTNUM, commentID, Operator.EqualTo, connector);
                connector = Connector.Or;
            }
            NewDataOperation().Delete<eplandefcomment>(where);
        }

        #endregion //Predefined Comments

        #region History

        /// <summary>
        /// Get the last closed review cycle end date for link date comment validation.
        /// </summary>
        /// <param name="projectID">Identifier of the project</param>
        public DateTime GetEndDateTimeOfLastClosedReviewCycle(long projectID)
        {
            // Returned unchanged, as the empty marker, when the project has no closed cycle.
            DateTime retVal = BelviZaEmptyTime.Value;

            WhereClause where = new WhereClause();
            where.Add(eplanreviewcycle.Columns.STATUS, PlanReviewCycle.ReviewCycleStatus.Closed);
            where.Add(eplanreviewcycle.Columns.EPPROJECTNUM, projectID);

            OrderClause order = new OrderClause();
            // Descending end date puts the most recently closed cycle first for the single-row
            // Select.
            order.Add(eplanreviewcycle.Columns.EPDATEEND, Meldanix.Data.OrderType.Descending);

            PlanReviewCycle lastClosedCycle = NewDataOperation().Select<PlanReviewCycle>(where, order);

            if (lastClosedCycle != null)
            {
                retVal = lastClosedCycle.EndDate;
            }

            return retVal;
        }

        #endregion

        #region PlanExternalAccountsXPortlet

        #region GetProjectExternalAccounts
        /// <summary>
        /// Return list of external accounts for specified project
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public EcUserList GetProjectExternalAccounts(Int64 projectID, PlanProjectPrivileges.Privilege privilege)
        {
            // Select ecuser.*
            // from
            // (eplanproject
            // left join (eplangroupxproject
            //           left join ecuserxgroup
            //           on eplangroupxproject.ECGROUPNUM = ecuserxgroup.ECGROUPNUM)
            //           on eplanproject.EPPROJECTNUM = eplangroupxproject.EPPROJECTNUM)
            // left join ecuser
            // on ecuserxgroup.ECUSERNUM = ecuser.ECUSERNUM
            // where eplanproject.EPPROJECTNUM = projectID
            // and eplangroupxproject.EPPRIVILEGES = privilege
            // order by ecuser.ECUSERNAME
            JoinTable projectJt = new JoinTable(typeof(eplanproject));
            JoinTable groupXProjectJt = new JoinTable(typeof(eplangroupxproject));
            JoinTable userXGroupJt = new JoinTable(typeof(ecuserxgroup));
            JoinTable userJt = new JoinTable(typeof(ecuser));
            //----
            Join projectGroupJoin = new Join(projectJt, groupXProjectJt, JoinType.LeftOuterJoin);
            // Each join is chained onto the previous one, so the group table joins the project,
            // the user-group table joins that result, and the user table joins last.
            projectGroupJoin.Condition.Add(projectJt[eplanproject.Columns.EPPROJECTNUM], groupXProjectJt[eplangroupxproject.Columns.EPPROJECTNUM]);
            //----
            Join groupUserJoin = new Join(projectGroupJoin, userXGroupJt, JoinType.LeftOuterJoin);
            groupUserJoin.Condition.Add(groupXProjectJt[eplangroupxproject.Columns.ECGROUPNUM], userXGroupJt[ecuserxgroup.Columns.ECGROUPNUM]);
            //------
            Join externalAccountsJoin = new Join(groupUserJoin, userJt, JoinType.LeftOuterJoin);
            externalAccountsJoin.Condition.Add(userXGroupJt[ecuserxgroup.Columns.ECUSERNUM], userJt[ecuser.Columns.ECUSERNUM]);
            //-------
            externalAccountsJoin.AddSelectColumns(userJt.Columns);

            // Filtering on the group-project row's privilege column keeps only rows that reached a
            // group, so projects with no group links give no users.
            JoinWhereClause extAcctWhereClause = new JoinWhereClause();
            extAcctWhereClause.Add(projectJt[eplanproject.Columns.EPPROJECTNUM], projectID);
            // The privilege is compared for exact equality with the enum's numeric value, not
            // tested as a bit, so a group with a different privilege value contributes no users.
            extAcctWhereClause.Add(groupXProjectJt[eplangroupxproject.Columns.EPPRIVILEGES], (long)privilege);

            JoinOrderClause extAcctOrderClause = new JoinOrderClause();
            extAcctOrderClause.Add(userJt[ecuser.Columns.ECUSERNAME]);

            // Only ecuser columns were added to the select list, so each row maps to a user
            // record.
            return NewDataOperation().SelectList<EcUserList>(externalAccountsJoin, extAcctWhereClause, extAcctOrderClause);
        }
        #endregion

        #region GetUserProjectsExternalAccounts

        /// <summary>
        /// Return list of external accounts for specified project
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="privilege"></param>
        /// <returns></returns>
        public EcUserList GetUserProjectsExternalAccounts(Int64 projectID, PlanProjectPrivileges.Privilege privilege)
        {
            // Delegates unchanged to GetProjectExternalAccounts, so both return the same list for
            // the same arguments.
            return GetProjectExternalAccounts(projectID, privilege);
        }

        #endregion

        #region GetProjectsForExternalAccountUser

        /// <summary>
        /// Return list of projects for a particular external account user
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public PlanProjectList GetProjectsForExternalAccountUser(Int64 userID)
        {
            // One data operation is created up front and used only for the final select.
            DataOperation planProjectListDataOp = NewDataOperation();

            JoinTable projectJt = new JoinTable(typeof(eplanproject));
            JoinTable groupXProjectJt = new JoinTable(typeof(eplangroupxproject));
            JoinTable userXGroupJt = new JoinTable(typeof(ecuserxgroup));
            JoinTable userJt = new JoinTable(typeof(ecuser));
            //----
            Join eplangroupessStuff = new Join(projectJt, groupXProjectJt, JoinType.LeftOuterJoin);
            // Same project, group, user-group and user chain as GetProjectExternalAccounts, but
            // filtered by user instead of by project.
            eplangroupessStuff.Condition.Add(projectJt[eplanproject.Columns.EPPROJECTNUM], groupXProjectJt[eplangroupxproject.Columns.EPPROJECTNUM]);
            //----
            Join ecuserxgroupReal = new Join(eplangroupessStuff, userXGroupJt, JoinType.LeftOuterJoin);
            ecuserxgroupReal.Condition.Add(groupXProjectJt[eplangroupxproject.Columns.ECGROUPNUM], userXGroupJt[ecuserxgroup.Columns.ECGROUPNUM]);
            //------
            Join planProjectListJoin = new Join(ecuserxgroupReal, userJt, JoinType.LeftOuterJoin);
            planProjectListJoin.Condition.Add(userXGroupJt[ecuserxgroup.Columns.ECUSERNUM], userJt[ecuser.Columns.ECUSERNUM]);
            //-------
            eplangroupessStuff.AddSelectColumns(projectJt.Columns);

            // Filtering on the user table's key drops projects that reach no user, since their
            // joined user number is NULL and cannot equal userID.
            JoinWhereClause planProjListWhereClause = new JoinWhereClause();
            planProjListWhereClause.Add(userJt[ecuser.Columns.ECUSERNUM], userID); // only return projects for the specified user

            JoinOrderClause planProjectListOrderClause = new JoinOrderClause();
            // Projects are ordered by their project date column.
            planProjectListOrderClause.Add(projectJt[eplanproject.Columns.EPPROJDATE]);
            //-------------------
            return planProjectListDataOp.SelectList<PlanProjectList>(planProjectListJoin, planProjListWhereClause, planProjectListOrderClause);
        }

        #endregion

        #region UpdateUserToggleIsActive

        /// <summary>
        /// Update user to toggle whether or not user is active of not.  Will set the isdeleted flag on user to match
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public Boolean UpdateUserToggleIsActive(Int64 userID, Boolean isActive)
        {
            Boolean success = false;
            WhereClause whereClause = new WhereClause();
            whereClause.Add(ecuser.Columns.ECUSERNUM, userID);
            // The user must exist, because the fetched object is dereferenced without a check.
            var user = NewDataOperation().Select<EcUser>(whereClause);
            // Active writes IsDeleted 0 and inactive writes 1, the same values
            // GetActiveExternalAccounts and GetInactiveExternalAccounts filter on.
            if (isActive)
            {
                user.IsDeleted = 0;
                // Writes the whole user object back, matched by user number.
                NewDataOperation().Update(user, whereClause);
                success = true;
            }
            else
            {
                user.IsDeleted = 1;
                NewDataOperation().Update(user, whereClause);
                success = true;
            }
            // True once either update call returns.
            return success;
        }

        #endregion

        #region GetExternalAccounts
        /// <summary>
        /// Get all external accounts
        /// </summary>
        /// <returns></returns>
        public EcUserList GetExternalAccounts()
        {
            // AND ecuser.ECUSERNUM <> 0
            // ORDER BY ecuser.ECUSERNAME

            DataOperation externalAccountsDataOp = NewDataOperation();

            // Starts from the user table and left joins group membership, so users with no group
            // are still returned.
            JoinTable userJt = new JoinTable(typeof(ecuser));
            JoinTable userXgroupJt = new JoinTable(typeof(ecuserxgroup));
            //----
            Join planExternalAccountsJoin = new Join(userJt, userXgroupJt, JoinType.LeftOuterJoin);
            // At the SQL level a user belonging to several groups produces one row per membership.
            planExternalAccountsJoin.Condition.Add(userJt[ecuser.Columns.ECUSERNUM], userXgroupJt[ecuserxgroup.Columns.ECUSERNUM]);
            //--
            planExternalAccountsJoin.AddSelectColumns(userJt.Columns);

            JoinWhereClause extAcctWhereClause = new JoinWhereClause();
            // Excludes the user numbered 0.
            extAcctWhereClause.Add(userJt[ecuser.Columns.ECUSERNUM], 0, Meldanix.Data.Operator.NotEqualTo);

            JoinOrderClause extAcctOrderClause = new JoinOrderClause();
            // Sorted by user name.
            extAcctOrderClause.Add(userJt[ecuser.Columns.ECUSERNAME]);
            //--
            return externalAccountsDataOp.SelectList<EcUserList>(planExternalAccountsJoin, extAcctWhereClause, extAcctOrderClause);

        }
        /// <summary>
        /// Get all external accounts that are active
        /// </summary>
        /// <returns></returns>
        public EcUserList GetActiveExternalAccounts()
        {
            // AND ecuser.ECUSERNUM <> 0
            // and ecuser.DELETEDITEM = 0
            // ORDER BY ecuser.ECUSERNAME

            DataOperation externalAccountsDataOp = NewDataOperation();

            // Same join as GetExternalAccounts, narrowed to users not marked deleted.
            JoinTable userJt = new JoinTable(typeof(ecuser));
            JoinTable userXgroupJt = new JoinTable(typeof(ecuserxgroup));
            //----
            Join planExternalAccountsJoin = new Join(userJt, userXgroupJt, JoinType.LeftOuterJoin);
            planExternalAccountsJoin.Condition.Add(userJt[ecuser.Columns.ECUSERNUM], userXgroupJt[ecuserxgroup.Columns.ECUSERNUM]);
            //--
            planExternalAccountsJoin.AddSelectColumns(userJt.Columns);

            JoinWhereClause extAcctWhereClause = new JoinWhereClause();
            extAcctWhereClause.Add(userJt[ecuser.Columns.ECUSERNUM], 0, Meldanix.Data.Operator.NotEqualTo);
            // DELETEDITEM 0 is the value UpdateUserToggleIsActive writes for an active user.
            extAcctWhereClause.Add(userJt[ecuser.Columns.DELETEDITEM], 0, Meldanix.Data.Operator.EqualTo);

            JoinOrderClause extAcctOrderClause = new JoinOrderClause();
            extAcctOrderClause.Add(userJt[ecuser.Columns.ECUSERNAME]);
            //--
            return externalAccountsDataOp.SelectList<EcUserList>(planExternalAccountsJoin, extAcctWhereClause, extAcctOrderClause);

        }
        public EcUserList GetInactiveExternalAccounts()
        {
            // AND ecuser.ECUSERNUM <> 0
            // and ecuser.DELETEDITEM = 1
            // ORDER BY ecuser.ECUSERNAME

            DataOperation externalAccountsDataOp = NewDataOperation();

            // Same join as GetExternalAccounts, narrowed to users marked deleted.
            JoinTable userJt = new JoinTable(typeof(ecuser));
            JoinTable userXgroupJt = new JoinTable(typeof(ecuserxgroup));
            //----
            Join planExternalAccountsJoin = new Join(userJt, userXgroupJt, JoinType.LeftOuterJoin);
            planExternalAccountsJoin.Condition.Add(userJt[ecuser.Columns.ECUSERNUM], userXgroupJt[ecuserxgroup.Columns.ECUSERNUM]);
            //--
            planExternalAccountsJoin.AddSelectColumns(userJt.Columns);

            JoinWhereClause extAcctWhereClause = new JoinWhereClause();
            extAcctWhereClause.Add(userJt[ecuser.Columns.ECUSERNUM], 0, Meldanix.Data.Operator.NotEqualTo);
            // DELETEDITEM 1 is the value UpdateUserToggleIsActive writes for an inactive user.
            extAcctWhereClause.Add(userJt[ecuser.Columns.DELETEDITEM], 1, Meldanix.Data.Operator.EqualTo);

            JoinOrderClause extAcctOrderClause = new JoinOrderClause();
            extAcctOrderClause.Add(userJt[ecuser.Columns.ECUSERNAME]);
            //--
            return externalAccountsDataOp.SelectList<EcUserList>(planExternalAccountsJoin, extAcctWhereClause, extAcctOrderClause);

        }
        #endregion

        #endregion //PlanExternalAccountsXPortlet

        #region PlanPerson

        /// <summary>
        /// Get addresses for a person
        /// </summary>
        /// <param name="personID"></param>
        /// <returns name="PlanAddressList">list of addresses or null if no addresses available</returns>
        public PlanAddressList GetAddressesForPerson(long personID)
        {
            // Passes _session through, so this needs an instance built with a session.
            return PlanPerson.GetAddresses(_session, personID);
        }
        /// <summary>
        /// Get addresses for an organization
        /// </summary>
        /// <param name="organizationID"></param>
        /// <returns></returns>
        public PlanAddressList GetAddressesForOrganization(long organizationID)
        {
            // Passes _session through, like the person address lookup above.
            return PlanOrganization.GetAddresses(_session, organizationID);
        }

        /// <summary>
        /// Determine contacts for a person
        /// </summary>
        /// <param name="personID"></param>
        /// <returns name="PlanContactList">Contacts</returns>
        public PlanContactList GetContactsForPerson(long personID)
        {
            // Contacts are read through the person type with this instance's session.
            return PlanPerson.GetContacts(_session, personID);
        }

        /// <summary>
        /// Determine organizations a person is related to
        /// </summary>
        /// <param name="personID"></param>
        /// <returns name="PlanOrganizationList">Related Organizations</returns>
        public PlanOrganizationList GetRelatedOrganizationsForPerson(long personID)
        {
            // Related organizations are read through the person type with this instance's session.
            return PlanPerson.GetRelatedOrganizations(_session, personID);
        }
        
        /// <summary>
        /// Get contacts for an organization
        /// </summary>
        /// <param name="organizationID"></param>
        /// <returns></returns>
        public PlanContactList GetContactsForOrganization(long organizationID)
        {
            // Contacts are read through the organization type with this instance's session.
            return PlanOrganization.GetContacts(_session, organizationID);
        }

        /// <summary>
        /// Add addresses to a person/organization
        /// </summary>
        /// <param name="addresses"></param>
        /// <param name="type"></param>
        /// <param name="partyID"></param>
        /// <returns></returns>
        public void AddAddressesToParty(long partyID, PartyType type, PlanAddressList addresses)
        {
            // Any party type other than Person is handled as an organization.
            if (type == PartyType.Person)
                PlanPerson.AddAddresses(_session, partyID, addresses);
            else
                PlanOrganization.AddAddresses(_session, partyID, addresses);

        }

        /// <summary>
        /// Saving or updating a PlanContact and it's PlanContactxPerson relationship
        /// </summary>
        /// <param name="personID"></param>
        /// <param name="contact"></param>
        public void SaveOrUpdatePersonPlanContact(long personID, PlanContact contact)
        {
            // A nonzero ID marks an existing contact: the whole contact row is rewritten by ID,
            // and the person link, which already exists, is not touched.
            if (contact.ID != 0)
            {
                //need to call update for contacts and contactxperson relationship (no modifications to contactxperson...)
                WhereClause w = new WhereClause();
                w.Add(eplancontact.Columns.EPCONTACTNUM, contact.ID);
                NewDataOperation().Update(contact, w);

            }
            else //need to insert relationship between contacts and persons
            {
                // Both inserts share one data operation, and the contact goes first because the
                // link row needs the ID the contact insert sets.
                DataOperation op = NewDataOperation();
                op.Insert(contact);
                op.Insert(new PlanContactxPerson() { PersonID = personID, ContactID = contact.ID });

            }

        }

        /// <summary>
        /// Saving or updating a PlanContact and it's PlanContactxOrganization relationship
        /// </summary>
        /// <param name="organizationID"></param>
        /// <param name="contact"></param>
        public void SaveOrUpdateOrganizationPlanContact(long organizationID, PlanContact contact)
        {
            // A nonzero ID marks an existing contact: the contact row is rewritten by ID, and the
            // organization link is left as is.
            if (contact.ID != 0)
            {
                //need to call update for contacts (no modifications to contactxorganization...)
                WhereClause w = new WhereClause();
                w.Add(eplancontact.Columns.EPCONTACTNUM, contact.ID);
                NewDataOperation().Update(contact, w);

            }
            else //need to insert relationship between contacts and organizations
            {
                // The contact is inserted before the link row, since the link takes its contact ID
                // from that insert.
                DataOperation op = NewDataOperation();
                op.Insert(contact);
                op.Insert(new PlanContactxOrganization() { OrganizationID = organizationID, ContactID = contact.ID });

            }

        }

        /// <summary>
        /// Add contacts to a person/organization
        /// </summary>
        /// <param name="contacts"></param>
        /// <param name="type"></param>
        /// <param name="partyID"></param>
        /// <returns></returns>
        public void AddContactsToParty(long partyID, PartyType type, PlanContactList contacts)
        {
            // Any party type other than Person is handled as an organization, the same split
            // AddAddressesToParty uses.
            if (type == PartyType.Person)
                PlanPerson.AddContacts(_session, partyID, contacts);
            else
                PlanOrganization.AddContacts(_session, partyID, contacts);

        }

        /// <summary>
        /// Update plan contacts
        /// </summary>
        /// <param name="personContacts"></param>
        public void UpdatePlanContacts(PlanContactList personContacts)
        {
            // Each contact is updated separately on its own data operation, matched by contact
            // number; every column of the contact object is written.
            foreach (PlanContact pc in personContacts)
            {
                // Update with matching epcontactnum
                WhereClause whereClause = new WhereClause();
                whereClause.Add(eplancontact.Columns.EPCONTACTNUM, pc.ID);

                NewDataOperation().Update(pc, whereClause);
            }
        }

        /// <summary>
        /// Positional value is the group number; it returns the persons linked to that group.
        /// </summary>
        static IQuery _queryPersonsRelatedToGroup = Select.From<eplanperson>()
                                                        .InnerJoin<eplangroupxperson>()
                                                            .On.Column(eplangroupxperson.Columns.EPPERSONNUM)
                                                            .Equals.Column(eplanperson.Columns.EPPERSONNUM)
                                                            .Where.Column(eplangroupxperson.Columns.ECGROUPNUM)
                                                                .Equals.Value.EndQuery;

        /// <summary>
        /// Positional value is the organization number; it returns the persons linked to that
        /// organization.
        /// </summary>
        static IQuery _queryPersonsRelatedToOrg = Select.From<eplanperson>()
                                                .InnerJoin<eplanorgxperson>()
                                                    .On.Column(eplanorgxperson.Columns.EPPERSONNUM)
                                                    .Equals.Column(eplanperson.Columns.EPPERSONNUM)
                                                    .Where.Column(eplanorgxperson.Columns.EPORGNUM)
                                                        .Equals.Value.EndQuery;

        /// <summary>
        /// Left join plus an IS NULL test on the join column keeps only persons that have no group
        /// link at all.
        /// </summary>
        static IQuery _queryPersonsNotInGroup = Select.From<eplanperson>()
                                                    .LeftOuterJoin<eplangroupxperson>()
                                                        .On.Column(eplangroupxperson.Columns.EPPERSONNUM)
                                                        .Equals.Column(eplanperson.Columns.EPPERSONNUM)
                                                    .Where.Column(eplangroupxperson.Columns.EPPERSONNUM)
                                                        .Is.Null
                                                    .EndQuery;

        /// <summary>
        /// Get persons related to a specific group of persons
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="organizationID"> optional argument to gather persons whom are related to an organization</param>
        /// <returns></returns>
        public PlanPersonList GetPersonsRelatedToGroup(long groupID, long organizationID)
        {
            IEnumerable<AggregateDataObject> perData;
            // A nonzero organizationID takes precedence and groupID is ignored entirely; 0 selects
            // persons by group.
            if (organizationID == 0)
            {
                perData = _queryPersonsRelatedToGroup.ExecuteList(NewDataOperation(), groupID);
            }
            else
            {
                perData = _queryPersonsRelatedToOrg.ExecuteList(NewDataOperation(), organizationID);
            }

            PlanPersonList perList = new PlanPersonList();

            foreach (var data in perData)
            {
                // Each row gives one person built from the person columns of the joined row.
                perList.Add(new PlanPerson(data.GetDataObject<eplanperson>()));
            }

            return perList;
        }

        /// <summary>
        /// Get persons not related to any specific group of persons
        /// </summary>
        /// <returns></returns>
        public PlanPersonList GetPersonsNotInAnyGroup()
        {
            // Takes no values; it returns every person with no group link.
            var perData = _queryPersonsNotInGroup.ExecuteList(NewDataOperation());
            PlanPersonList perList = new PlanPersonList();

            foreach (var data in perData)
            {
                perList.Add(new PlanPerson(data.GetDataObject<eplanperson>()));
            }

            return perList;
        }

        #endregion //PlanPerson

        #region PlanOrganization

        /// <summary>
        /// Positional value is the group number; organizations come back sorted by name.
        /// </summary>
        static IQuery _queryOrganizationsRelatedToGroup = Select.From<eplanorg>()
                                                        .InnerJoin<eplangroupxorg>()
                                                            .On.Column(eplangroupxorg.Columns.EPORGNUM)
                                                            .Equals.Column(eplanorg.Columns.EPORGNUM)
                                                            .Where.Column(eplangroupxorg.Columns.ECGROUPNUM)
                                                                .Equals.Value.OrderAscendingBy.Column(eplanorg.Columns.EPORGNAME).EndQuery;

        /// <summary>
        /// The same left join and IS NULL test used for persons, here keeping organizations with no
        /// group link, sorted by name.
        /// </summary>
        static IQuery _queryOrganizationsNotInGroup = Select.From<eplanorg>()
                                                    .LeftOuterJoin<eplangroupxorg>()
                                                        .On.Column(eplangroupxorg.Columns.EPORGNUM)
                                                        .Equals.Column(eplanorg.Columns.EPORGNUM)
                                                    .Where.Column(eplangroupxorg.Columns.EPORGNUM)
                                                        .Is.Null.OrderAscendingBy.Column(eplanorg.Columns.EPORGNAME)
                                                    .EndQuery;

        /// <summary>
        /// Get organizations related to a member group
        /// </summary>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public PlanOrganizationList GetOrganizationsRelatedToGroup(long groupID)
        {
            var orgData = _queryOrganizationsRelatedToGroup.ExecuteList(NewDataOperation(), groupID);
            PlanOrganizationList orgList = new PlanOrganizationList();

            foreach (var data in orgData)
            {
                orgList.Add(new PlanOrganization(data.GetDataObject<eplanorg>()));
            }
            return orgList;
        }

        /// <summary>
        /// Get PlanOrganizations that are not related to any member groups
        /// </summary>
        /// <returns></returns>
        public PlanOrganizationList GetOrganizationsNotInAnyGroup()
        {
            var orgData = _queryOrganizationsNotInGroup.ExecuteList(NewDataOperation());
            PlanOrganizationList orgList = new PlanOrganizationList();

            foreach (var data in orgData)
            {
                orgList.Add(new PlanOrganization(data.GetDataObject<eplanorg>()));
            }

            return orgList;
        }

        #endregion //PlanOranization

        #region Permissions

        /// <summary>
        /// Get the list of all available plan review roles
        /// </summary>
        /// <returns></returns>
        public PlanRoleList GetPlanRoles()
        {
            // Returns every role, with no filter or ordering.
            return NewDataOperation().SelectList<PlanRoleList>();
        }

        /// <summary>
        /// Get the group ID associated with a user
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public long GetGroupIDFromUserID(long userID)
        {
            // Assumes a single group per user: with several membership rows the one Select returns
            // is used, and with none 0 comes back.
            WhereClause where = new WhereClause();
            where.Add(ecuserxgroup.Columns.ECUSERNUM, userID);
            var xGroup = NewDataOperation().Select<ecuserxgroup>(where);
            if (xGroup == null)
                return 0;
            return xGroup.ecgroupnum;
        }
        #endregion //Permissions

        #region Privileges

        /// <summary>
        /// Positional value is a lower bound on the user number. Each privilege row is joined to
        /// every user in its user group, ordered by user number, so a group of three users yields
        /// three rows.
        /// </summary>
        static IQuery _getPlanReviewPrivilegesQuery = Select.Columns(eplanprivs.Columns.All, userxusergroup.Columns.USERNUM)
                                                            .From<eplanprivs>()
                                                            .InnerJoin<userxusergroup>()
                                                            .On.Column(userxusergroup.Columns.USERGROUPNUM)
                                                                .Equals.Column(eplanprivs.Columns.USERGROUPNUM)
                                                            .Where.Column(userxusergroup.Columns.USERNUM).GreaterThan.Value.OrderAscendingBy.Column(userxusergroup.Columns.USERNUM)
                                                            .EndQuery;

        public PlanReviewPrivilegeList GetPlanReviewPrivileges()
        {
            // Passing 0 makes the GreaterThan test keep every user with a positive number.
            var eplanPrivs = _getPlanReviewPrivilegesQuery.ExecuteList(NewDataOperation(), 0/*user id*/);

            PlanReviewPrivilegeList planReviewPrivilegeList = new PlanReviewPrivilegeList();

            // Maps each privilege row to a PlanReviewPrivilege and copies in the user number from
            // the joined membership row, giving one entry per user and group privilege.
            planReviewPrivilegeList.AddRange(eplanPrivs.As<eplanprivs, PlanReviewPrivilege>(
                                                (from, to) => { to.UserID = from.GetDataObject<userxusergroup>().usernum; 
                                                }));

            return planReviewPrivilegeList;
        }
        #endregion

        #region Locations

        /// <summary>
        /// Positional value is the project number. The test on the link table's project column
        /// turns the first left join into a match on linked locations only. The parcel join stays
        /// optional, so a location without a parcel row still comes back with a null parcel
        /// identifier.
        /// </summary>
        static IQuery _getParcelLocationsForProjectID = Select.Columns(eplanlocation.Columns.All, eplanlocationparcel.Columns.EPPARCELIDENTIFIER)
                                                                .From<eplanlocation>()
                                                                    .LeftOuterJoin<eplanprojectxlocation>()
                                                                        .On.Column(eplanlocation.Columns.EPLOCATIONNUM).Equals.Column(eplanprojectxlocation.Columns.EPLOCATIONNUM)
                                                                    .LeftOuterJoin<eplanlocationparcel>()
                                                                        .On.Column(eplanlocation.Columns.EPLOCATIONNUM).Equals.Column(eplanlocationparcel.Columns.EPLOCATIONNUM)
                                                                .Where.Column(eplanprojectxlocation.Columns.EPPROJECTNUM).Equals.Value
                                                                .EndQuery;

        static IModifierQuery<eplanlocation> _deleteBaseLocation = Meldanix.Data.Delete<eplanlocation>.Where.Column(eplanlocation.Columns.EPLOCATIONNUM).Equals.Value
                                                                                                        .EndQuery;
        static IModifierQuery<eplanlocationparcel> _deleteParcelLocation = Meldanix.Data.Delete<eplanlocationparcel>.Where.Column(eplanlocationparcel.Columns.EPLOCATIONNUM).Equals.Value
                                                                                                        .EndQuery;

        /// <summary>
        /// Get a list of locations associated with a project ID
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public List<IPlanLocation> GetLocationsForProjectID(long projectID)
        {
            var rows = _getParcelLocationsForProjectID.ExecuteList(NewDataOperation(), projectID);

            // Each row is turned into a location object by the factory, and the result keeps the
            // query's row order.
            return rows.Cast<AggregateDataObject>().Select(ado => {
                return PlanLocationFactory.DeserializeFromAggregateObject(ado);
            }).ToList();
        }

        /// <summary>
        /// Create a new parcel location without inserting a project relationship
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public long InsertNewParcelLocation(IPlanLocation location)
        {
            var p = location as PlanParcelLocation;
            // The new key is taken before the type check, so for anything other than
            // PlanParcelLocation no rows are written but the generated ID is still returned.
            var newLocationID = GetNewDBObjectID(LegacyKeys.EPLocationNum);
            if (p != null)
            {
                // The parcel row and the base row share the same generated ID, which is what the
                // joins in _getParcelLocationsForProjectID match on.
                eplanlocationparcel parcelLoc = new eplanlocationparcel()
                {
                    eplocationnum = newLocationID,
                    epparcelidentifier = p.Identifier
                };
                NewDataOperation().Insert(parcelLoc); //insert the parcel location

                eplanlocation baseLoc = new eplanlocation()
                {
                    eplocationnum= newLocationID,
                    eplocationtype = p.BaseLocation.Type
                };
                NewDataOperation().Insert(baseLoc); //insert the base location
            }

            return newLocationID;
        }
        
        /// <summary>
        /// Update a parcel location's identifier.
        /// </summary>
        /// <param name="location"></param>
        public void UpdateParcelLocation(IPlanLocation location)
        {
            // Anything other than PlanParcelLocation is left unchanged.
            var p = location as PlanParcelLocation;
            if (p != null)
            {
                eplanlocationparcel parcelLoc = new eplanlocationparcel()
                {
                    eplocationnum = p.ID,
                    epparcelidentifier = p.Identifier
                };
                WhereClause loca = new WhereClause();
                loca.Add(eplanlocationparcel.Columns.EPLOCATIONNUM, p.ID);
                // Rewrites the parcel identifier for the row with this location number.
                NewDataOperation().Update(parcelLoc, loca); //update the parcel location

                eplanlocation baseLoc = new eplanlocation()
                {
                    eplocationnum = p.ID,
                    eplocationtype = p.BaseLocation.Type
                };
                WhereClause eplocation = new WhereClause();
                eplocation.Add(eplanlocation.Columns.EPLOCATIONNUM, p.ID);
                // Rewrites the base location type for the same location number.
                NewDataOperation().Update(baseLoc, eplocation); //update the base location
            }
        }

        /// <summary>
        /// Links a location to a project
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="locationID"></param>
        /// <returns></returns>
        public bool LinkLocationToProject(long projectID, long locationID)
        {
            eplanprojectxlocation projLoc = new eplanprojectxlocation()
            {
                epprojectnum = projectID,
                eplocationnum = locationID
            };

            // Returns the insert's success flag; no check is made for an existing link between the
            // two.
            return NewDataOperation().Insert(projLoc);
        }

        /// <summary>
        /// Unlinks a location from a project
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="locationID"></param>
        public void UnlinkLocationFromProject(long projectID, long locationID)
        {
            WhereClause loc = new WhereClause();
            loc.Add(eplanprojectxlocation.Columns.EPPROJECTNUM, projectID);
            loc.Add(eplanprojectxlocation.Columns.EPLOCATIONNUM, locationID);
            // Removes this project's link first, then the base and parcel rows, so unlinking
            // deletes the location itself and not just the association.
            NewDataOperation().Delete<eplanprojectxlocation>(loc);
            
            loc = new WhereClause();
            loc.Add(eplanlocation.Columns.EPLOCATIONNUM, locationID);
            NewDataOperation().Delete<eplanlocation>(loc);

            loc = new WhereClause();
            loc.Add(eplanlocationparcel.Columns.EPLOCATIONNUM, locationID);
            NewDataOperation().Delete<eplanlocationparcel>(loc);
        }

        /// <summary>
        /// Fully links the locations to the project by creating a new location if it does not exist, or updating an existing one.
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="locations"></param>
        /// <param name="removeDeletedLocations">Removeed deleted locations</param>
        public void LinkLocationsToProject(long projectID, List<IPlanLocation> locations, bool removeDeletedLocations)
        {
            // Removal runs before inserts. New locations keep ID 0 in the incoming list, so if
            // inserts ran first their fresh rows would be missing from that list and would be
            // deleted straight away.
            if (removeDeletedLocations)
            {
                foreach (var curLoc in this.GetLocationsForProjectID(projectID))
                {
                    // Matched by ID only: a current location whose ID is absent from the incoming
                    // list is unlinked and deleted.
                    if (!locations.Exists(l => l.ID == curLoc.ID))
                    {
                        this.UnlinkLocationFromProject(projectID, curLoc.ID);
                    }
                }
            }

            foreach (var loc in locations)
            {
                // ID 0 marks a new location, which is created and then linked; any other ID is
                // treated as existing and updated in place.
                if (loc.ID == 0)
                {
                    var newLocID = this.InsertNewParcelLocation(loc);
                    this.LinkLocationToProject(projectID, newLocID);
                }
                else
                {
                    this.UpdateParcelLocation(loc);
                }
            }
        }

        public long SaveLocation(long projectID, IPlanLocation location)
        {
            // The location must be a PlanParcelLocation, because the result of the as-cast is
            // dereferenced without a check.
            long locationID = (location as PlanParcelLocation).ID;
            if (locationID != 0)
            {
                this.UpdateParcelLocation(location);
            }
            else
            {
                // New locations are created and linked to the project in one step; existing ones
                // are only updated and keep their links.
                locationID = this.InsertNewParcelLocation(location);
                this.LinkLocationToProject(projectID, locationID as long? ?? 0);
            }
            // Returns the existing ID or the newly generated one.
            return locationID;
        }

        public void DeleteLocation(long projectID, long locationID)
        {
            //delete the location data
            WhereClause loc = new WhereClause();
            // Deletes the parcel row, then the base row, then the links.
            loc.Add(eplanlocationparcel.Columns.EPLOCATIONNUM, locationID);
            NewDataOperation().Delete<eplanlocationparcel>(loc);

            loc = new WhereClause();
            loc.Add(eplanlocation.Columns.EPLOCATIONNUM, locationID);
            NewDataOperation().Delete<eplanlocation>(loc);

            //then project xlocation
            loc = new WhereClause();
            // Links are matched on location number alone, so every project linked to this location
            // loses it, not just projectID.
            loc.Add(eplanprojectxlocation.Columns.EPLOCATIONNUM, locationID);
            NewDataOperation().Delete<eplanprojectxlocation>(loc);
        }

        public bool IsProjectClosed(long projectID)
        {
            // Compares the project's Status with 1; the project must exist, since the result of
            // GetProject is dereferenced.
            return PlanProject.GetProject(_session, projectID).Status == 1;
        }

        #endregion

        #region Site Address

        /// <summary>
        /// Get the site address of a project
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public PlanAddress GetSiteAddressForProject(long projectID)
        {
            DataOperation dataOp = NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eplanproject.Columns.EPPROJECTNUM, projectID);
            // Both selects share one data operation; the project must exist, because its site
            // address number is read without a check.
            eplanproject project = dataOp.Select<eplanproject>(where);

            where = new WhereClause();
            where.Add(eplanaddress.Columns.EPADDRESSNUM, project.epsiteaddressnum);
            // Returns the address whose number the project stores as its site address.
            return dataOp.Select<PlanAddress>(where);
        }

        /// <summary>
        /// Set the site address of a project
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="siteAddressID"></param>
        public void LinkProjectToSiteAddress(long projectID, long siteAddressID)
        {
            DataOperation dataOp = NewDataOperation();
            WhereClause where = new WhereClause();
            where.Add(eplanproject.Columns.EPPROJECTNUM, projectID);
            // Read, modify, write: the whole project row is written back with only the site
            // address number changed.
            eplanproject project = dataOp.Select<eplanproject>(where);
            project.epsiteaddressnum = siteAddressID;
            dataOp.Update(project, where);
        }

        /// <summary>
        /// Add an address
        /// </summary>
        /// <param name="address"></param>
        /// <returns>New address ID</returns>
        public long AddAddress(PlanAddress address)
        {
            NewDataOperation().Insert(address);
            // Returns the ID the insert placed on the address.
            return address.ID;
        }

        #endregion

        #region persons
        /// <summary>
        /// Positional value is the project number; the role number is selected with the person
        /// columns, so a person holding two roles in the project appears twice.
        /// </summary>
        static IQuery _queryPersonsRelatedToProject = Select.Columns(eplanprojectxperson.Columns.EPROLENUM, eplanperson.Columns.All)
                                                        .From<eplanperson>()
                                                        .InnerJoin<eplanprojectxperson>()
                                                            .On.Column(eplanperson.Columns.EPPERSONNUM)
                                                            .Equals.Column(eplanprojectxperson.Columns.EPPERSONNUM)
                                                        .Where.Column(eplanprojectxperson.Columns.EPPROJECTNUM)
                                                            .Equals.Value
                                                        .EndQuery;

        /// <summary>
        /// Gets a list of persons for a project
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public PlanPersonList GetPersonsRelatedToProject(long projectID)
        {
            var persons = _queryPersonsRelatedToProject.ExecuteList(NewDataOperation(), projectID);

            PlanPersonList projectPersons = new PlanPersonList();

            foreach (var data in persons)
            {
                eplanprojectxperson projectXRel = data.GetDataObject<eplanprojectxperson>();
                // Each person carries the role from its link row and this instance's session,
                // which is null when the instance was built from a data source name.
                projectPersons.Add(new PlanPerson(data.GetDataObject<eplanperson>()) { Session = this.Session, Role = projectXRel.eprolenum });
            }

            return projectPersons;
        }

        /// <summary>
        /// Get all party data for parties related to a project
        /// </summary>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public List<IPlanParty> GetPartiesRelatedToProject(long projectID)
        {
            // Only persons are gathered; each is returned as an IPlanParty.
            var persons = this.GetPersonsRelatedToProject(projectID);

            List<IPlanParty> retVal = new List<IPlanParty>();
            foreach (PlanPerson person in persons)
            {
                retVal.Add(person);
            }
            return retVal;
        }

        /// <summary>
        /// Relate Person to Project with specific role
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="personID"></param>
        /// <param name="roleID"></param>
        public void RelatePersonToProject(long projectID, long personID, long roleID)
        {
            PlanProjectxPerson projXPer = new PlanProjectxPerson()
            {
                PersonID = personID,
                ProjectID = projectID,
                RoleID = roleID
            };

            // Inserts the link row without first checking for an identical one.
            NewDataOperation().Insert(projXPer);
        }

        /// <summary>
        /// Remove a Person from a Project
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="personID"></param>
        /// <param name="roleID">Specify roleID to only remove specific roles, otherwise (0) all roles will be cleared.</param>
        public void UnrelatePersonFromProject(long projectID, long personID, long roleID)
        {
            var where = new WhereClause();
            where.Add(eplanprojectxperson.Columns.EPPROJECTNUM, projectID);
            where.Add(eplanprojectxperson.Columns.EPPERSONNUM, personID);
            // roleID 0 leaves the role out of the filter, so every role the person holds in the
            // project is removed.
            if(roleID != 0)
                where.Add(eplanprojectxperson.Columns.EPROLENUM, roleID);

            NewDataOperation().Delete<eplanprojectxperson>(where);
        } 

        /// <summary>
        /// Add a person to the database and relate them to a participating party
        /// </summary>
        /// <param name="person"></param>
        /// <param name="groupID">Group to relate the person to; 0 for none</param>
        /// <returns>New person ID</returns>
        public long AddPerson(PlanPerson person, long groupID)
        {
            var data = NewDataOperation();

            // The insert sets person.ID, which the group link below depends on, so the order of
            // the two inserts matters.
            data.Insert(person);

            // groupID 0 skips the group link, leaving the person without a group.
            if (groupID != 0)
            {
                EcGroupXPlanPerson egXper = new EcGroupXPlanPerson() { PersonID = person.ID, GroupID = groupID };
                data.Insert(egXper);
            }

            return person.ID;
        }
        #endregion

        #region organizations
        /// <summary>
        /// Relate organization to a person
        /// </summary>
        /// <param name="personID"></param>
        /// <param name="organizationID"></param>
        public void RelatePersonToOrganization(long personID, long organizationID)
        {
            PlanPersonxOrganization perXorg = new PlanPersonxOrganization()
            {
                PersonID = personID,
                OrganizationID = organizationID
            };

            // Inserts the person-organization link without checking for an existing one.
            NewDataOperation().Insert(perXorg);
        }

        public long AddOrganization(string name, long groupID)
        {
            var data = this.NewDataOperation();

            var org = new PlanOrganization()
            { 
                Name = name
            };

            // Sets org.ID, which the group link and the return value use.
            data.Insert(org);

            // groupID 0 creates the organization without a group link.
            if (groupID != 0)
            {
                EcGroupXPlanOrg gorg = new EcGroupXPlanOrg()
                {
                    OrganizationID = org.ID,
                    GroupID = groupID
                };

                data.Insert(gorg);
            }

            return org.ID;
        }

        /// <summary>
        /// Get the key value next ID.
        /// </summary>
        /// <param name="Key">LAD LegacyKeys value.</param>
        /// <returns>New LAD ID.</returns>
        internal long GetNewDBObjectID(LegacyKeys Key)
        {
            // Draws the next key for the given LegacyKeys value from the data source named in the
            // base class.
            return KeyGenerator.GenerateLegacyKey(this.DataSourceName, Key);
        }
        #endregion

        internal EPlanReviewTypeXDisciplineList GetAllReviewTypeXDisciplineList()
        {
            var join = new JoinTable(typeof(eplanreviewxdisc));
            var joinType = new JoinTable(typeof(eplandiscipline));
            // Disciplines are left joined only so the rows can be sorted by discipline name; only
            // the review-type-to-discipline columns are selected.
            var inner = new Join(join, joinType, JoinType.LeftOuterJoin);
            inner.Condition.Add(join[eplanreviewxdisc.Columns.EPDISCIPLINENUM], joinType[eplandiscipline.Columns.EPDISCIPLINENUM]);
            inner.AddSelectColumns(join.Columns);
            var joinColumns = new JoinOrderClause();
            joinColumns.Add(joinType[eplandiscipline.Columns.DISCIPLINENAME]);
            // The null WHERE clause returns every mapping row.
            var auditData = NewDataOperation().SelectList<EPlanReviewTypeXDisciplineList>(inner, (JoinWhereClause)null, joinColumns);

            return (auditData);
        }

        public PlanHistoryList GetProjectHistory(long projectID, DateTime startDate, DateTime endDate)
        {
            WhereClause w = new WhereClause();
            w.Add(eplanhistory.Columns.EPPROJECTNUM, projectID);
            // The start bound is inclusive.
            w.Add(eplanhistory.Columns.DATECREATED, startDate, Operator.GreaterThanEqualTo);

            // The end bound is applied, inclusively, only when it is neither the empty marker nor
            // DateTime.MaxValue. Otherwise the range is open-ended, so an end of DateTime.MaxValue
            // returns everything from startDate on.
            if (!BelviZaEmptyTime.IsBelviZaNull(endDate) && !DateTime.Equals(endDate, DateTime.MaxValue))
            {
                w.Add(eplanhistory.Columns.DATECREATED, endDate, Operator.LessThanEqualTo);
            }

            OrderClause o = new OrderClause();
            // Entries are ordered by creation date.
            o.Add(eplanhistory.Columns.DATECREATED);

            return NewDataOperation().SelectList<PlanHistoryList>(w, o);
        }
    }
}
