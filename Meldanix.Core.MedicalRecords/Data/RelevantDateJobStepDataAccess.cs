/*
 * Reads, saves, deletes and cancels the steps of a relevant-date job, and builds one SQL MERGE
 * that writes a relevant date into dranerel.clinicalmetadata for a range of documents. The step
 * lookups run prebuilt static queries whose Value placeholders are bound, in order, from the
 * arguments passed to Execute. GetNextRelevantDateJobSteps and GetNextStep look at Processing
 * steps first and fall back to Waiting ones, returning null when neither exists.
 * UpdateClinicalMetaData asks GetQueryColumns for a COALESCE argument list plus keyword joins, and
 * GetQueryColumns asks GetKeywordQuery for each keyword step's SQL text. All SQL is built for the
 * configured database provider, with PostgreSQL getting CTEs, no trailing semicolon and a separate
 * row count.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

#endregion

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Data access for mrrelevantdatejobstep rows. Every method opens its own data operation
    /// through NewDataOperation, except the save path, which wraps its saves in one transaction
    /// scope.
    /// </summary>
    internal class RelevantDateJobStepDataAccess : DataAccessBase
    {
        internal RelevantDateJobStepDataAccess(string dataSourceName) : base(dataSourceName) { }

        #region Public Queries and Properties

        /// <summary>
        /// The single placeholder is bound to the job number. Rows come back in ascending
        /// step-number order.
        /// </summary>
        private static IQuery _getRelevantJobStepListByJobID = Meldanix.Data.StaticQuery.Select.From<mrrelevantdatejobstep>().Where
            .Column(mrrelevantdatejobstep.Columns.RELDATEJOBNUM).Equals.Value
            .OrderAscendingBy.Column(mrrelevantdatejobstep.Columns.RELDATEJOBSTEPNUM)
            .EndQuery;

        /// <summary>
        /// Always returns a new list object, which is empty when the job has no steps.
        /// GetNextRelevantDateJobSteps returns null in that case instead.
        /// </summary>
        internal RelevantDateJobStepList GetRelevantDateJobStepList(long jobID)
        {
            var relevantDateJobList = new RelevantDateJobStepList(DataSourceName);
            relevantDateJobList.AddRange(_getRelevantJobStepListByJobID
                .ExecuteList(NewDataOperation(), jobID)
                .Convert(ado => new RelevantDateJobStep(DataSourceName, ado.GetDataObject<mrrelevantdatejobstep>())));

            return relevantDateJobList;
        }

        #endregion

        /// <summary>
        /// Placeholders are bound as job number, then status. GetNextRelevantDateJobSteps runs this
        /// query once with Processing and, if needed, again with Waiting.
        /// </summary>
        private static IQuery _getNextRelevantJobStepsByJobIDAndStatus = Meldanix.Data.StaticQuery.Select.From<mrrelevantdatejobstep>().Where
            .Column(mrrelevantdatejobstep.Columns.RELDATEJOBNUM).Equals.Value
                .And.Column(mrrelevantdatejobstep.Columns.STATUS).Equals.Value
            .OrderAscendingBy.Column(mrrelevantdatejobstep.Columns.RELDATEJOBSTEPNUM)
                .EndQuery;

        /// <summary>
        /// The single-row variant used by GetNextStep. It binds job number, then status, and takes
        /// the lowest step number.
        /// </summary>
        private static IQuery _getNextStepByJobIDAndStatus = Meldanix.Data.StaticQuery.Select.From<mrrelevantdatejobstep>().Where
                .MAXROWCOUNT(1)
            .And.Column(mrrelevantdatejobstep.Columns.RELDATEJOBNUM).Equals.Value
                .And.Column(mrrelevantdatejobstep.Columns.STATUS).Equals.Value
            .OrderAscendingBy.Column(mrrelevantdatejobstep.Columns.RELDATEJOBSTEPNUM)
                .EndQuery;

        #region Methods

        /// <summary>
        /// Processing steps take priority, so a job that has any in-flight step returns only those
        /// steps, even when Waiting steps also exist. For example, steps 1 (Processing) and 2
        /// (Waiting) yield just step 1.
        /// </summary>
        internal RelevantDateJobStepList GetNextRelevantDateJobSteps(long jobID)
        {
            var results = _getNextRelevantJobStepsByJobIDAndStatus
                .ExecuteList(NewDataOperation(), jobID, (long)RelevantDateJobStepStatus.Processing);

            // Get the others if the processing list was empty.
            if (results == null || !results.Any())
            {
                results = _getNextRelevantJobStepsByJobIDAndStatus.ExecuteList(NewDataOperation(), jobID, (long)RelevantDateJobStepStatus.Waiting);

                // If processing and waiting is empty, processing is done, so return null.
                if (results == null || !results.Any())
                {
                    return null;
                }
            }

            var relevantDateJobList = new RelevantDateJobStepList(DataSourceName);
            relevantDateJobList.AddRange(results.Convert(ado => new RelevantDateJobStep(DataSourceName, ado.GetDataObject<mrrelevantdatejobstep>())));

            return relevantDateJobList;
        }

        #endregion

        /// <summary>
        /// Same Processing-then-Waiting precedence as GetNextRelevantDateJobSteps, but it returns
        /// one step. Null means the job has no Processing or Waiting step left.
        /// </summary>
        internal RelevantDateJobStep GetNextStep(long jobID)
        {
            // Need to check the processing set to get those steps.
            var nextStep = _getNextStepByJobIDAndStatus.Execute(NewDataOperation(), jobID, (long)RelevantDateJobStepStatus.Processing);

            // Get anything available if processing is null
            if (nextStep == null)
            {
                nextStep = _getNextStepByJobIDAndStatus.Execute(NewDataOperation(), jobID, (long)RelevantDateJobStepStatus.Waiting);

                // If processing and waiting is empty, processing is done, so return null.
                if (nextStep == null)
                {
                    return null;
                }
            }

            return new RelevantDateJobStep(DataSourceName, nextStep.GetDataObject<mrrelevantdatejobstep>());
        }

        #region Methods

        internal void SaveRelevantDateJobList(RelevantDateJobStepList jobList)
        {
            // Commit is reached only after Save has returned for every job in the list. An
            // exception from any Save skips the commit before the scope is disposed.
            using (TransactionScope scope = ObtainTransactionScope())
            {
                jobList.SafeForEach(job => Save(job));

                scope.Commit();
            }
        }

        #endregion

        private static readonly IQuery _getJobStepForJobStepID = Meldanix.Data.StaticQuery.Select.From<mrrelevantdatejobstep>().Where
                .Column(mrrelevantdatejobstep.Columns.RELDATEJOBSTEPNUM).Equals.Value
            .EndQuery;
        /// <summary>
        /// Looks up by step number rather than job number, and maps the row straight to
        /// RelevantDateJobStep.
        /// </summary>
        internal RelevantDateJobStep GetRelevantDateJobStep(long jobStepID)
        {
            return _getJobStepForJobStepID.ExecuteAs<RelevantDateJobStep>(NewDataOperation(), jobStepID);
        }

        private static IModifierQuery<mrrelevantdatejobstep> _deleteRelevantJobStepByJobID = Meldanix.Data.Delete<mrrelevantdatejobstep>.Where
                .Column(mrrelevantdatejobstep.Columns.RELDATEJOBNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns true when at least one step row for the job was removed, and false when the job
        /// had none.
        /// </summary>
        internal bool DeleteJobSteps(long jobID)
        {
            return _deleteRelevantJobStepByJobID.Execute(NewDataOperation(), jobID) > 0;
        }

        /// <summary>
        /// The BeginScope/EndScope pair groups the two status tests, so the OR cannot widen the
        /// job-number filter. Only this job's Waiting or Processing rows become Cancelling.
        /// </summary>
        private static IModifierQuery<mrrelevantdatejobstep> _cancelRunningJobSteps = Meldanix.Data.Update<mrrelevantdatejobstep>.Set
                .Column(mrrelevantdatejobstep.Columns.STATUS).Equals
                .ConstantValue((long)RelevantDateJobStepStatus.Cancelling)
            .Where.Column(mrrelevantdatejobstep.Columns.RELDATEJOBNUM).Equals.Value
                .And.BeginScope
                    .Column(mrrelevantdatejobstep.Columns.STATUS).Equals
                .ConstantValue((long)RelevantDateJobStepStatus.Waiting)
                .Or.Column(mrrelevantdatejobstep.Columns.STATUS).Equals
                .ConstantValue((long)RelevantDateJobStepStatus.Processing)
                .EndScope
            .EndQuery;

        /// <summary>
        /// Steps in any other status are left as they are. The affected-row count is not returned.
        /// </summary>
        internal void CancelJobStepsIfRunning(long jobID)
        {
            _cancelRunningJobSteps.Execute(NewDataOperation(), jobID);
        }

        internal long UpdateClinicalMetaData(RelevantDateJobStepList jobSteps, Session session, long documentTypeID, long minDocID, long maxDocID)
        {
            var keywordQueries = new List<string>();
            var hasChartColumn = false;
            var keywordCTE = new StringBuilder();
            // The MERGE statement ends with a semicolon on every provider except PostgreSQL.
            var semiColon = ";";
            if (Database.Properties.DatabaseProvider == DatabaseProvider.POSTGRESQL)
            {
                semiColon = String.Empty;
            }
            // Must run before the query is assembled, because it fills keywordQueries, keywordCTE
            // and hasChartColumn, which the following lines read.
            var queryColumns = GetQueryColumns(jobSteps, session, documentTypeID, minDocID, maxDocID, keywordQueries, keywordCTE, ref hasChartColumn);

            var query = new StringBuilder();
            query.Append("MERGE INTO dranerel.clinicalmetadata ");
            query.Append("USING( ");
            // On PostgreSQL the keyword subqueries become a WITH clause inside USING, such as
            // "WITH hl7itkw1(itemnum, kwdate) AS (...)". The joins added below then refer to those
            // names.
            if (Database.Properties.DatabaseProvider == DatabaseProvider.POSTGRESQL)
            {
                query.Append(keywordCTE);
            }
            query.Append("SELECT Temp.itemnum, Temp.itemdate ");
            query.Append("FROM ( ");
            query.Append("SELECT dranerel.itemdata.itemnum, COALESCE(");
            query.Append(queryColumns);
            query.Append(") AS itemdate FROM dranerel.itemdata ");
            // One LEFT JOIN per KEYWORD step, in step order. A document without that keyword keeps
            // its row with a NULL kwdate, so COALESCE moves on to the next argument.
            foreach (var keywordQuery in keywordQueries)
            {
                query.AppendFormat("{0} ", keywordQuery);
            }

            // Both chart joins are LEFT JOINs, so documents without a chart stay in the update and
            // take a date from their other steps.
            if (hasChartColumn)
            {
                query.Append("LEFT JOIN dranerel.chartxitemdata ON (dranerel.chartxitemdata.itemnum = dranerel.itemdata.itemnum) ");
                query.Append("LEFT JOIN dranerel.chart ON (dranerel.chart.chtnum = dranerel.chartxitemdata.chtnum) ");
            }

            // The three placeholders are bound positionally from paramInfo in this order: type,
            // lower bound, upper bound. The lower bound is exclusive and the upper bound
            // inclusive, so min 1000 and max 2000 covers item numbers 1001 to 2000.
            query.Append("WHERE dranerel.itemdata.itemtypenum = ? AND dranerel.itemdata.itemnum > ? AND dranerel.itemdata.itemnum <= ? ");
            query.Append(") Temp ");
            // Keeps only itemnum and date pairs that occur in exactly one joined row. A pair
            // repeated through several chart or keyword matches is dropped.
            query.Append("GROUP BY itemnum, itemdate HAVING COUNT(*) < 2");
            // There is only a WHEN MATCHED branch. Documents without a clinicalmetadata row are
            // not inserted, and only existing rows get their relevantdate overwritten.
            query.Append(") tmpTable ON (dranerel.clinicalmetadata.itemnum = tmpTable.itemnum) ");
            query.Append("WHEN MATCHED THEN ");
            query.Append("UPDATE ");
            query.Append("SET dranerel.clinicalmetadata.relevantdate = tmpTable.itemdate" + semiColon);

            var paramInfo = new List<ParameterInfo>();
            paramInfo.Add(new ParameterInfo(DataType.LONG, 0, documentTypeID));
            paramInfo.Add(new ParameterInfo(DataType.LONG, 0, minDocID));
            paramInfo.Add(new ParameterInfo(DataType.LONG, 0, maxDocID));
            var compOp = new CompiledOperation(query, paramInfo);
            // For providers other than PostgreSQL, the result is the row count reported by
            // ExecuteNonQuery.
            var records = NewDataOperation().ExecuteNonQuery(compOp, paramInfo);

            // On PostgreSQL the returned value is replaced by a count of itemdata rows with the
            // document type and item-number range used in the MERGE, whether or not each row was
            // updated.
            if (Database.Properties.DatabaseProvider == DatabaseProvider.POSTGRESQL)
            {
                var where = new WhereClause();
                where.Add(itemdata.Columns.ITEMTYPENUM, documentTypeID);
                where.Add(itemdata.Columns.ITEMNUM, minDocID, Operator.GREATER_THAN);
                where.Add(itemdata.Columns.ITEMNUM, maxDocID, Operator.LESS_THAN_OR_EQUAL_TO);

                records = NewDataOperation().SelectCount<itemdata>(where);
            }

            return records;
        }

        /// <summary>
        /// Returns the COALESCE argument list, one entry per step in list order. hasChartColumn is
        /// set when a step reads dranerel.chart. Each KEYWORD step adds a join to keywordQueries and, on
        /// PostgreSQL, a CTE to keywordCTE.
        /// </summary>
        private string GetQueryColumns(RelevantDateJobStepList jobSteps, Session session, long documentTypeID, long minDocID, long maxDocID, IList<string> keywordQueries, StringBuilder keywordCTE, ref bool hasChartColumn)
        {
            // Each step becomes one "NULLIF(column, emptyLiteral)" argument. The empty-time value
            // then reads as NULL, and COALESCE falls through to the next step's column.
            var queryColumns = new StringBuilder();

            var hasDocDate = false;
            // Reset here, so the caller's value is overwritten even when no chart step exists.
            hasChartColumn = false;
            foreach (var job in jobSteps)
            {
                if (queryColumns.Length > 0)
                {
                    // Since each column is nested within a COALESCE statement, it's safe to assume that there will always be two records.
                    // Appending a NULLIF statement with 0000-01-01 dates will allow the record to be excluded if no date value is returned.
                    queryColumns.Append(", ");
                }

                queryColumns.Append("NULLIF(");
                switch (job.StepType)
                {
                    case RelevantDateJobStepType.KEYWORD:
                        // Numbering counts KEYWORD steps only. For the list [DOCUMENT_DATE,
                        // KEYWORD, IMPORT_DATE, KEYWORD] the keyword aliases are hl7itkw1 and
                        // hl7itkw2.
                        var keyTableNum = keywordQueries.Count + 1;
                        queryColumns.AppendFormat("hl7itkw{0}.kwdate", keyTableNum);

                        var joinText = new StringBuilder();

                        if (Database.Properties.DatabaseProvider == DatabaseProvider.POSTGRESQL)
                        {
                            // The first keyword step opens the WITH clause, and later steps add
                            // comma-separated CTEs to it.
                            if (keywordQueries.Count == 0)
                            {
                                keywordCTE.Append("WITH ");
                            }
                            else
                            {
                                keywordCTE.Append(", ");
                            }

                            keywordCTE.AppendFormat("hl7itkw{0}(itemnum, kwdate) AS ({1}) ", keyTableNum, GetKeywordQuery(documentTypeID, session, job.KeywordTypeID, minDocID, maxDocID));
                            joinText.AppendFormat("LEFT JOIN hl7itkw{0} ON (hl7itkw{0}.itemnum = dranerel.itemdata.itemnum) ", keyTableNum);
                        }
                        else
                        {
                            // Outside PostgreSQL the keyword SQL is inlined as a derived table,
                            // with column aliases given after its alias.
                            joinText.Append("LEFT JOIN (");
                            joinText.Append(GetKeywordQuery(documentTypeID, session, job.KeywordTypeID, minDocID, maxDocID));
                            joinText.AppendFormat(") AS hl7itkw{0}(itemnum, kwdate) ON (hl7itkw{0}.itemnum = dranerel.itemdata.itemnum) ", keyTableNum);
                        }

                        keywordQueries.Add(joinText.ToString());
                        break;
                    case RelevantDateJobStepType.DOCUMENT_DATE:
                        queryColumns.Append("dranerel.itemdata.itemdate");
                        hasDocDate = true;
                        break;
                    case RelevantDateJobStepType.IMPORT_DATE:
                        queryColumns.Append("dranerel.itemdata.datestored");
                        break;
                    case RelevantDateJobStepType.ADMIT_DATE:
                        queryColumns.Append("dranerel.chart.admitdate");
                        hasChartColumn = true;
                        break;
                    case RelevantDateJobStepType.DISCHARGE_DATE:
                        queryColumns.Append("dranerel.chart.dischargedate");
                        hasChartColumn = true;
                        break;
                    case RelevantDateJobStepType.BIRTH_DATE:
                        queryColumns.Append("dranerel.chart.ptdob");
                        hasChartColumn = true;
                        break;
                }
                    // Closes the NULLIF opened above with the provider-specific SQL literal for
                    // BelviZaEmptyTime.Value.
                    queryColumns.AppendFormat(", {0})", Meldanix.Data.DBUtils.GetSQLValue(Database.Properties, BelviZaEmptyTime.Value));
            }

            // If there were no document dates for processing, we need to add one date to null out the column so that it cannot be dated by a chart.
            if (!hasDocDate)
            {
                // Without a DOCUMENT_DATE step, item date is added last. For example, [ADMIT_DATE]
                // gives "NULLIF(dranerel.chart.admitdate, L), NULLIF(dranerel.itemdata.itemdate,
                // L), NULL".
                if (queryColumns.Length > 0)
                {
                    queryColumns.Append(", ");
                }

                queryColumns.AppendFormat("NULLIF(dranerel.itemdata.itemdate, {0})", Meldanix.Data.DBUtils.GetSQLValue(Database.Properties, BelviZaEmptyTime.Value));
            }

            // With one step, a NULL is appended so COALESCE gets at least two arguments. For
            // example, a lone DOCUMENT_DATE step gives "NULLIF(dranerel.itemdata.itemdate, …), NULL".
            if (jobSteps.Count() == 1)
            {
                queryColumns.Append(", ");
                queryColumns.Append("NULL");
            }

            return queryColumns.ToString();
        }

        /// <summary>
        /// The generated SQL is returned as text and embedded in the MERGE. Only the three
        /// placeholders in the outer WHERE are bound as parameters.
        /// </summary>
        private string GetKeywordQuery(long docTypeID, Session session, long keyTypeID, long minDocID, long maxDocID)
        {
            var docQuery = new DocumentQuery(session);
            docQuery.AddDocumentType(docTypeID);
            docQuery.AddDisplayKeywordType(keyTypeID);
            docQuery.ConsumeQuery = false;
            // The subquery selects item numbers and keyword values only. Security keywords are
            // ignored, sorting is off, and the query object is kept rather than consumed.
            docQuery.IgnoreSecurityKeywords = true;
            docQuery.AllowSort = false;
            docQuery.ReturnItemNumOnly = true;
            // When both bounds are zero, no ID range is added, and the keyword subquery covers
            // every document of the type.
            if (maxDocID > 0 || minDocID > 0)
            {
                docQuery.AddIDRange(minDocID, maxDocID);
            }
            return docQuery.GenerateSQL(false).GetDebugString(Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(session.DataSourceName));
        }
    }
}
