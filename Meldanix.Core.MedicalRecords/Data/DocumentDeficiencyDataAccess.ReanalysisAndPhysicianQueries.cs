/*
 * Reads and updates document deficiencies and physician queries for the chart reanalysis and
 * physician-editing workflows. Simple lookups and updates run prepared statements held in fields
 * of this partial class. The transcription queries build their joins and WHERE clauses at run
 * time. Rows come back as aggregate objects holding several table rows, and are mapped into
 * DocumentDeficiency, PhysicianQuery or Chart objects tied to the current session. The
 * pending-approval query gathers results over batches of authorized facilities, then drops VIP
 * charts the user cannot access and sorts what remains.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
	/// <summary>
	/// Front-end to the database tables docdeficiency and chartxdocdeficiency
	/// </summary>
	internal partial class DocumentDeficiencyDataAccess : DataAccessBase
	{
		/// <summary>
		/// Returns the chart's deficiencies as seen in the reanalysis view for the current session
		/// user, whose ID goes into the query beside the chart ID.
		/// </summary>
		internal DocumentDeficiencyList GetDeficienciesForReanalysis(long chartID)
		{
			IEnumerable<AggregateDataObject> result = _getDeficienciesForChartForReanalysisDeficiencyView.ExecuteList(NewDataOperation(), chartID, Session.User.ID);
			DocumentDeficiencyList returnValue = new DocumentDeficiencyList();
			// The mapping callback copies patient name, chart number, facility, attending
			// physician and chart status from the joined chart row onto each deficiency, so
			// callers can show them without loading the Chart.
			returnValue.AddRange(result.As<docdeficiency, DocumentDeficiency>((AggregateDataObject a, DocumentDeficiency b) =>
			{
				b.PatientFirstName = a.GetDataObject<chart>().ptfirstname;
				b.PatientLastName = a.GetDataObject<chart>().ptlastname;
				b.ChartIDNumber = a.GetDataObject<chart>().chtidnumber;
				b.FacilityID = a.GetDataObject<chart>().facilitynum;
				b.AttendingPhysicianID = a.GetDataObject<chart>().attendphysnum;
				b.ChartStatus = a.GetDataObject<chart>().chtstatus;

				// SessionObject is only set when a session is held; otherwise the mapped
				// deficiency keeps whatever As gave it.
				if (_session != null)
				{
					b.SessionObject = _session;
				}
			}));

			return returnValue;
		}

		/// <summary>
		/// Looks up one deficiency through the reanalysis view, scoped to the current user; returns
		/// null when the view yields no row for that ID and user.
		/// </summary>
		internal DocumentDeficiency GetDeficiencyInReanalysisDeficiencyView(long dfcyID)
		{
			AggregateDataObject resultMain = _getDeficiencyInReanalysisDeficiencyView.Execute(NewDataOperation(), dfcyID, Session.User.ID);

			if (resultMain != null)
			{
				return resultMain.As<docdeficiency, DocumentDeficiency>((AggregateDataObject a, DocumentDeficiency b) =>
				{
					if (_session != null)
					{
						b.SessionObject = _session;
					}
				});
			}

			return null;
		}

		/// <summary>
		/// The prepared statement takes the user ID before the chart ID, the reverse of this
		/// method's parameters, and its result is returned unchanged.
		/// </summary>
		internal long AssignDeficienciesToReanalyst(long chartID, long userID)
		{
			return _assignUnassignedDeficienciesToReanalystForChart.Execute(NewDataOperation(), userID, chartID);
		}

		internal long GetUnassignedDeficiencyCount(long chartID)
		{
			// Reads the SQL COUNT over DFCYNUM from the single aggregate row; the Nullable Value
			// access throws if that count comes back null.
			return _getUnassignedDeficiencyCount.Execute(NewDataOperation(), chartID).GetSqlCount(docdeficiency.Columns.DFCYNUM).Value;
		}

		/// <summary>
		/// The chart ID is not used by the update itself; it only ties the transaction log entry to
		/// the chart.
		/// </summary>
		internal void UpdateDeficiencyMessage(long chartID, long deficiencyID, string deficiencyText)
		{
			_updateDeficiencyMessage.Execute(NewDataOperation(), deficiencyText, deficiencyID);

			// Create a DeficiencyTransactionLog entry
			DeficiencyTransactionLog newDTLog = new DeficiencyTransactionLog(Session,
				chartID,
				Common.MedicalRecords.DeficiencyTransactionLogAction.UPDATEDEFICIENCYMESSAGE);

			// The log is built for the chart only, so the deficiency ID is set on it before Save
			// to record which deficiency changed.
			newDTLog.DeficiencyID = deficiencyID;

			newDTLog.Save();
		}

		internal DocumentDeficiencyList GetUnassignedDeficiencies(long chartID)
		{
			return _getUnassignedDeficiencies.ExecuteListAs<DocumentDeficiencyList>(NewDataOperation(), chartID);
		}

		/// <summary>
		/// Builds the deficiency list for the physicians whose IDs are passed as strings; each is
		/// parsed with Convert.ToInt64, which throws FormatException on a non-numeric ID.
		/// </summary>
		internal DocumentDeficiencyList GetEditTranscriptionsForPhysicians(string[] userIDs)
		{
			var docdeficiency = new JoinTable(typeof(docdeficiency));
			var chartanalysis = new JoinTable(typeof(chartanalysis));
			// Inner join on chart number, so only deficiencies whose chart has a chartanalysis row
			// are returned; all docdeficiency columns are selected.
			var similarqueries = new Join(docdeficiency, chartanalysis, JoinType.Inner);
			similarqueries.Condition.Add(docdeficiency[FenteLor.docdeficiency.Columns.CHTNUM], chartanalysis[FenteLor.chartanalysis.Columns.CHTNUM]);
			similarqueries.AddSelectColumns(docdeficiency.Columns);

			var chart = new JoinTable(typeof(chart));

			// A second inner join to chart adds the chart's facility number as the one extra
			// selected column.
			var join = new Join(similarqueries, chart, JoinType.Inner);
			join.Condition.Add(docdeficiency[FenteLor.docdeficiency.Columns.CHTNUM], chart[FenteLor.chart.Columns.CHTNUM]);
			join.AddSelectColumn(chart[FenteLor.chart.Columns.FACILITYNUM]);


			// Setup WHERE clause
			var whereClause = new JoinWhereClause();
			// The three deficiency predicates from the helper methods are ORed inside their own
			// clause, so a row needs to match any one of them.
			whereClause.Add(GetDualTranscriptionDeficiencies(docdeficiency));
			whereClause.Add(getAcceptedDualTranscriptionDeficiencies(docdeficiency), Connector.Or);
			whereClause.Add(getTranscriptionDeficiencies(docdeficiency), Connector.Or);
			JoinWhereClause innerUserIdWhereClause = new JoinWhereClause();
			// Each parsed ID is ORed into a separate clause, keeping the physician match as one
			// group apart from the status, type and control-system conditions added next.
			foreach (string userID in userIDs)
			{
				innerUserIdWhereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM], Convert.ToInt64(userID), Connector.Or);
			}
			// The final filter combines the physician group, the chart-status predicate from
			// getChartStatus, the ORed deficiency-type group and a chartanalysis MRMS
			// control-system check.
			JoinWhereClause userIDClause = new JoinWhereClause();
			userIDClause.Add(innerUserIdWhereClause);
			userIDClause.Add(getChartStatus(chartanalysis));
			userIDClause.Add(whereClause);
			JoinWhereClause medicalControlSystemClause = new JoinWhereClause();
			medicalControlSystemClause.Add(chartanalysis[FenteLor.chartanalysis.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.MRMS));
			userIDClause.Add(medicalControlSystemClause);
			// Setup Order clause
			var orderByClause = new JoinOrderClause();
			// Rows come back ordered by chart number ascending, which keeps a chart's deficiencies
			// together.
			orderByClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.CHTNUM], OrderType.Ascending);

			// Return results
			return NewDataOperation().SelectList<DocumentDeficiencyList>(join, userIDClause, orderByClause);
		}

		/// <summary>
		/// The prepared query gets the transcribed-to-chart status, the MRMS transcription type,
		/// the user ID twice, the MRMS control system and the two in-progress chart statuses, all
		/// as int parameters.
		/// </summary>
		internal DocumentDeficiencyList GetEditTranscriptionsForResident(long userID)
		{
			IEnumerable<AggregateDataObject> results = _getEditTranscriptionsForResidentQuery.ExecuteList(NewDataOperation(), (int)DeficiencyStatus.TranscribedToChart, (int)DeficiencyType.MRMS_Transcription,
				userID, userID, (int)MedicalControlSystem.MRMS, (int)ChartStatus.AnalysesInProgress, (int)ChartStatus.AnalysesInProgressWithEmails);

			DocumentDeficiencyList deficiencies = new DocumentDeficiencyList(_session);

			foreach (AggregateDataObject ado in results)
			{
				// Each row becomes a DocumentDeficiency bound to the session; the facility number
				// comes from the joined chart row, as the deficiency row does not carry it.
				var temp = ado.As<docdeficiency, DocumentDeficiency>(d => d.Session = _session);
				temp.FacilityID = ado.GetDataObject<chart>().facilitynum;
				deficiencies.Add(temp);
			}

			return deficiencies;
		}

		/// <summary>
		/// Selects MRMS new-transcription deficiencies that are Completed or
		/// CommitResponsesAccepted, assigned to this resident and this physician, on charts whose
		/// analysis is AnalysesInProgress or AnalysesInProgressWithEmails under the MRMS control
		/// system.
		/// </summary>
		internal DocumentDeficiencyList GetResEditTransInPreAnlsyCompletion(long physicianUserId, long residentUserId)
		{
			var docdeficiency = new JoinTable(typeof(docdeficiency));
			var chartanalysis = new JoinTable(typeof(chartanalysis));
			var similarqueries = new Join(docdeficiency, chartanalysis, JoinType.Inner);
			similarqueries.Condition.Add(docdeficiency[FenteLor.docdeficiency.Columns.CHTNUM], chartanalysis[FenteLor.chartanalysis.Columns.CHTNUM]);
			similarqueries.AddSelectColumns(docdeficiency.Columns);

			// Setup WHERE clause
			var whereClause = new JoinWhereClause();
			whereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MRMS_NewTranscription, Connector.And);

			// The two statuses are ORed inside their own clause so the OR stays grouped and does
			// not loosen the type and assignee conditions.
			var dfcyStatusWhereClause = new JoinWhereClause();
			dfcyStatusWhereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Completed);
			dfcyStatusWhereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.CommitResponsesAccepted
				, Connector.Or);
			whereClause.Add(dfcyStatusWhereClause);

			whereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.RESASSIGNEDNUM], columnValue: residentUserId
				, connector: Connector.And);
			whereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM], columnValue: physicianUserId
				, connector: Connector.And);

			// Both chart statuses are added with Or to their own nested clause, which is then
			// joined to the outer filter with And.
			var chartStatusWhereClause = new JoinWhereClause();
			chartStatusWhereClause.Add(chartanalysis[FenteLor.chartanalysis.Columns.CHTSTATUS], columnValue: (int)ChartStatus.AnalysesInProgress, connector: Connector.Or);
			chartStatusWhereClause.Add(chartanalysis[FenteLor.chartanalysis.Columns.CHTSTATUS], columnValue: (int)ChartStatus.AnalysesInProgressWithEmails, connector: Connector.Or);
			whereClause.Add(chartStatusWhereClause, Connector.And);

			JoinWhereClause medicalSystemWhereClause = new JoinWhereClause();
			medicalSystemWhereClause.Add(chartanalysis[FenteLor.chartanalysis.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.MRMS));

			whereClause.Add(medicalSystemWhereClause);


			// Setup Order clause
			var orderByClause = new JoinOrderClause();
			orderByClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.CHTNUM], OrderType.Ascending);

			// Return results
			return NewDataOperation().SelectList<DocumentDeficiencyList>(similarqueries, whereClause, orderByClause);
		}

		/// <summary>
		/// Same filter as the single-physician overload, except the physician assignee may be any
		/// of the passed IDs; each is parsed with Convert.ToInt64.
		/// </summary>
		internal DocumentDeficiencyList GetResEditTransInPreAnlsyCompletion(string[] physicianUserIDs, long residentUserId)
		{
			var docdeficiency = new JoinTable(typeof(docdeficiency));
			var chartanalysis = new JoinTable(typeof(chartanalysis));
			var similarqueries = new Join(docdeficiency, chartanalysis, JoinType.Inner);
			similarqueries.Condition.Add(docdeficiency[FenteLor.docdeficiency.Columns.CHTNUM], chartanalysis[FenteLor.chartanalysis.Columns.CHTNUM]);
			similarqueries.AddSelectColumns(docdeficiency.Columns);

			// Setup WHERE clause
			var whereClause = new JoinWhereClause();
			whereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.MRMS_NewTranscription, Connector.And);

			var dfcyStatusWhereClause = new JoinWhereClause();
			dfcyStatusWhereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.Completed);
			dfcyStatusWhereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.DFCYSTATUS], (int)DeficiencyStatus.CommitResponsesAccepted
				, Connector.Or);
			whereClause.Add(dfcyStatusWhereClause);

			whereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.RESASSIGNEDNUM], columnValue: residentUserId
				, connector: Connector.And);
			JoinWhereClause innerUserIdWhereClause = new JoinWhereClause();
			// The physician IDs are ORed in a nested clause, so a deficiency matches when it is
			// assigned to any listed physician and also meets the other conditions.
			foreach (string phyId in physicianUserIDs)
			{
				innerUserIdWhereClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM], columnValue: Convert.ToInt64(phyId)
				, connector: Connector.Or);
			}
			whereClause.Add(innerUserIdWhereClause);
			var chartStatusWhereClause = new JoinWhereClause();
			chartStatusWhereClause.Add(chartanalysis[FenteLor.chartanalysis.Columns.CHTSTATUS], columnValue: (int)ChartStatus.AnalysesInProgress, connector: Connector.Or);
			chartStatusWhereClause.Add(chartanalysis[FenteLor.chartanalysis.Columns.CHTSTATUS], columnValue: (int)ChartStatus.AnalysesInProgressWithEmails, connector: Connector.Or);
			whereClause.Add(chartStatusWhereClause, Connector.And);

			JoinWhereClause medicalSystemWhereClause = new JoinWhereClause();
			medicalSystemWhereClause.Add(chartanalysis[FenteLor.chartanalysis.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.MRMS));

			whereClause.Add(medicalSystemWhereClause);


			// Setup Order clause
			var orderByClause = new JoinOrderClause();
			orderByClause.Add(docdeficiency[FenteLor.docdeficiency.Columns.CHTNUM], OrderType.Ascending);

			// Return results
			return NewDataOperation().SelectList<DocumentDeficiencyList>(similarqueries, whereClause, orderByClause);
		}

		/// <summary>
		/// Runs the chart query once per batch of physician-query form IDs and joins the rows, so a
		/// long form list is split across several IN lists.
		/// </summary>
		internal List<PhysicianQuery> GetPhysicianQueriesForChart(long chartID)
		{
			IEnumerable<long> formIds = Form.GetPhysicianQueryForms(_session.DataSourceName).Convert(f => f.ID);

			List<AggregateDataObject> results = new List<AggregateDataObject>();
			foreach (InClauseList formIdList in formIds.Slice().AsInClauseList())
			{
				results.AddRange(_getPhysicianQueriesByChartID.ExecuteList(NewDataOperation(), chartID, formIdList));
			}

			return results.Convert(ado =>
			{
				// Each row carries the item data, chart link and user link rows for the document,
				// plus the docdeficiency row for the query.
				MedicalRecordsDocument document = new MedicalRecordsDocument(_session,
					ado.GetDataObject<itemdata>(),
					ado.GetDataObject<chartxitemdata>(),
					ado.GetDataObject<mruserxitemdata>());

				var deficiency = new DocumentDeficiency(_session,
					ado.GetDataObject<docdeficiency>());

				return new PhysicianQuery(_session, document, deficiency, -1);
			}).ToList();
		}

		/// <summary>
		/// Sums the per-batch counts; with three form batches returning 2, 0 and 1, the result is
		/// 3.
		/// </summary>
		internal long GetPhysicianQueryCountForChart(long chartID)
		{
			IEnumerable<long> formIds = Form.GetPhysicianQueryForms(_session.DataSourceName).Convert(f => f.ID);

			long count = 0;
			foreach (InClauseList formIdList in formIds.Slice().AsInClauseList())
			{
				AggregateDataObject result = _getPhysicianQueryCountByChartID.Execute(NewDataOperation(), chartID, formIdList);

				count += result.GetSqlCount(docdeficiency.Columns.DFCYNUM)
					.Value;
			}

			return count;
		}

		internal PhysicianQuery GetPhysicianQueryForDocument(long docID)
		{
			// Uses the same leading constant argument as GetDocumentMissingFormDeficiency; returns
			// null when the query finds no row for the document.
			AggregateDataObject result = _getPhysicianQueryByDocID.Execute(NewDataOperation(), 7, docID);
			PhysicianQuery query = null;

			if (result != null)
			{
				query = new PhysicianQuery(_session
					, new MedicalRecordsDocument(_session, result.GetDataObject<itemdata>(), result.GetDataObject<chartxitemdata>(), result.GetDataObject<mruserxitemdata>())
					, new DocumentDeficiency(_session, result.GetDataObject<docdeficiency>())
					, -1);
			}

			return query;
		}

		/// <summary>
		/// Loads queries awaiting approval in the facilities the session may access, one query per
		/// batch of facility IDs.
		/// </summary>
		internal PhysicianQueryList GetPhysicianQueriesPendingApproval()
		{
			List<PhysicianQuery> queries = new List<PhysicianQuery>();
			foreach (InClauseList facilityIDs in MedicalFacility.GetAuthorizedFacilities(_session).Convert(f => f.ID).Slice().AsInClauseList())
			{
				IEnumerable<AggregateDataObject> results = _getPhysicianQueriesPendingApproval.ExecuteList(
					NewDataOperation(), facilityIDs);

				foreach (AggregateDataObject ado in results)
				{
					docdeficiency deficiencyDataObject = ado.GetDataObject<docdeficiency>();
					itemdata itemdataDataObject = ado.GetDataObject<itemdata>();
					chart chartDataObject = ado.GetDataObject<chart>();
					// The document is built from the deficiency's chart number and the item data
					// row; the deficiency gets the chart row and that same document, so both parts
					// of the PhysicianQuery share one document instance.
					var mrDocument = new MedicalRecordsDocument(_session,
						deficiencyDataObject.chtnum,
						itemdataDataObject);
					IDeficiency deficiency = new DocumentDeficiency(_session,
						deficiencyDataObject,
						chartDataObject)
					{
						Document = mrDocument
					};

					// The chart's mpinum is passed as the last argument of the PhysicianQuery.
					queries.Add(new PhysicianQuery(_session,
						mrDocument,
						deficiency,
						chartDataObject.mpinum));
				}
			}

			// Deficiency chart information and role based chart access
			var vipQueries = queries.Where(pq => pq.Deficiency.Chart.IsVIP);
			// Only when some results are on VIP charts is the access query run, and only for those
			// distinct chart IDs.
			if (vipQueries.HasItems())
			{
				var vipChartIDs = vipQueries.Select(pq => pq.Deficiency.ChartID).Distinct();

				HashSet<long> vipAccessChartIds = new HashSet<long>();
				foreach (Chart authorizedChart in GetAuthorizedVIPChartsForUser(vipChartIDs))
				{
					vipAccessChartIds.Add(authorizedChart.ID);
				}

				// Non-VIP queries are always kept; a VIP query survives only when its chart came
				// back from the access check.
				queries.RemoveAll(pq => pq.Deficiency.Chart.IsVIP
				  && !vipAccessChartIds.Contains(pq.Deficiency.ChartID));
			}

			// Sorted output
			queries.Sort((left, right) =>
			{
				// Sorts by the deficiency's DateAdded, oldest first; List.Sort is not stable, so
				// queries with equal dates may come out in any order.
				return left.Deficiency.DateAdded.CompareTo(right.Deficiency.DateAdded);
			});

			PhysicianQueryList returnValue = new PhysicianQueryList();
			returnValue.AddRange(queries);
			return returnValue;
		}

		/// <summary>
		/// Returns the charts among chartIDs that the session user may open, through a direct
		/// physician role on the chart or an unexpired access grant.
		/// </summary>
		private ChartList GetAuthorizedVIPChartsForUser(IEnumerable<long> chartIDs)
		{
			// Get Chart details
			var chart = new JoinTable(typeof(chart));
			var chartaccess = new JoinTable(typeof(chartaccess));
			var chtextension = new JoinTable(typeof(chtextension));
			var consltphysacc = new JoinTable(typeof(consltphysacc));

			// All three joins are left outer, so a chart with no extension, access or consult row
			// stays in the result and is judged on the other access paths.
			var charts = new Join(chart, chtextension, JoinType.LeftOuter);
			charts.AddSelectColumns(chart.Columns);
			charts.Condition.Add(chart[FenteLor.chart.Columns.CHTNUM], chtextension[FenteLor.chtextension.Columns.CHTNUM]);

			var chartAccesses = new Join(charts, chartaccess, JoinType.LeftOuter);
			// The user filter sits in the join condition rather than in WHERE, so only the user's
			// own access rows attach and the chart row is not lost when that user has none.
			chartAccesses.Condition.Add(chart[FenteLor.chart.Columns.CHTNUM], chartaccess[FenteLor.chartaccess.Columns.CHTNUM], Operator.Equal, Connector.And);
			chartAccesses.Condition.Add(chartaccess[FenteLor.chartaccess.Columns.USERNUM], Session.User.ID, Operator.Equal, Connector.And);

			var consltphysaccs = new Join(chartAccesses, consltphysacc, JoinType.LeftOuter);
			consltphysaccs.Condition.Add(chart[FenteLor.chart.Columns.CHTNUM], consltphysacc[FenteLor.consltphysacc.Columns.CHTNUM], Operator.Equal, Connector.And);
			consltphysaccs.Condition.Add(consltphysacc[FenteLor.consltphysacc.Columns.CONSULTPHYSNUM], Session.User.ID, Operator.Equal, Connector.And);

			var accessRightsWhereClause = new JoinWhereClause();
			var denormedAccessClause = new JoinWhereClause();
			// The user qualifies when attending, admitting or primary-care physician on the chart;
			// primary care comes from the extension table.
			denormedAccessClause.Add(chart[FenteLor.chart.Columns.ATTENDPHYSNUM], Session.User.ID);
			denormedAccessClause.Add(chart[FenteLor.chart.Columns.ADMITPHYSNUM], Session.User.ID, Connector.Or);
			denormedAccessClause.Add(chtextension[FenteLor.chtextension.Columns.PRIMCAREPHYSNUM], Session.User.ID, Connector.Or);
			accessRightsWhereClause.Add(denormedAccessClause, Connector.Or);

			var nonExpiredConsultAccessClause = new JoinWhereClause();
			nonExpiredConsultAccessClause.Add(consltphysacc[FenteLor.consltphysacc.Columns.CONSULTPHYSNUM], Session.User.ID, Connector.And);
			// A consultant grant only counts while its expiry is now or later; a grant expiring at
			// this instant is still accepted.
			nonExpiredConsultAccessClause.Add(consltphysacc[FenteLor.consltphysacc.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterEqualTo);
			accessRightsWhereClause.Add(nonExpiredConsultAccessClause, Connector.Or);

			var nonExpiredAccessRightsClause = new JoinWhereClause();
			nonExpiredAccessRightsClause.Add(chartaccess[FenteLor.chartaccess.Columns.USERNUM], Session.User.ID, Connector.And);
			nonExpiredAccessRightsClause.Add(chartaccess[FenteLor.chartaccess.Columns.ACCESSEXPIREDATE], DateTime.Now, Operator.GreaterEqualTo);
			accessRightsWhereClause.Add(nonExpiredAccessRightsClause, Connector.Or);

			var whereClause = new JoinWhereClause();
			whereClause.Add(accessRightsWhereClause, Connector.And);

			JoinWhereClause chartIDsWhereClause = new JoinWhereClause();
			// The chart IDs are ORed into one nested group, which is then ANDed with the access
			// conditions so only the requested charts are checked.
			foreach (long chartID in chartIDs)
			{
				chartIDsWhereClause.Add(chart[FenteLor.chart.Columns.CHTNUM], chartID, Connector.Or);
			}

			// AND CHART NUMS RETURNED BY POSSIBLE ROLE BASED ACCESS QUERY
			whereClause.Add(chartIDsWhereClause, Connector.And);

			// Only chart columns are selected, so the returned Chart objects carry no access-row
			// data.
			return NewDataOperation().SelectList<ChartList>(consltphysaccs, whereClause);
		}

		/// <summary>
		/// Gets one deficiency for the document through the prepared query, passing the same
		/// leading constant as GetPhysicianQueryForDocument.
		/// </summary>
		internal DocumentDeficiency GetDocumentMissingFormDeficiency(long docID)
		{
			return _getDeficiencyForDocIDQuery.ExecuteAs<DocumentDeficiency>(
				NewDataOperation(), 7, docID);
		}

		/// <summary>
		/// Moves the deficiencies of one document to another chart; the statement takes the chart
		/// ID before the document ID.
		/// </summary>
		internal void UpdateDocumentDeficiencyChartID(long documentID, long chartID)
		{
			_updateDeficienciesChartIDForDocIDQuery.Execute(NewDataOperation(), chartID, documentID);
		}

		/// <summary>
		/// The user always has full rights for themself; for any other physician, only when that
		/// physician is in the covered-physicians list for full completion.
		/// </summary>
		private bool HasFullRightsForPhysician(long physicianID)
		{
			bool hasFullRights = true;

			if (physicianID != UserID)
			{
				hasFullRights = Physician.GetCoveredPhysForFullCompletion(_session).Find(physicianID) != null;
			}

			return hasFullRights;
		}
	}
}
