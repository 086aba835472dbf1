/*
 * Reads and writes document deficiency records for a session's data source. Single-record changes
 * each open a new data operation. Reads either run the class's prepared query objects with
 * positional arguments, or build where and join clauses on the docdeficiency columns and select a
 * DocumentDeficiencyList. The session given at construction is shared state: it is passed to the
 * deficiencies built by hand, attached to session state, and supplies the data source and user
 * that the lazily cached settings, user ID and physician come from. GetDeficienciesForChart is the
 * most involved path, choosing among resident, physician-with-lookback and chart-wide queries by
 * the physician ID and status passed in.
 */
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.DocumentComposition.Shared;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Common.MedicalRecords;

using Meldanix.Core.Healthcare;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
	partial class DocumentDeficiencyDataAccess : DataAccessBase
	{
		/// <summary>
		/// Stays null when the datasource-name constructor is used. In that case OnSessionAttach
		/// leaves the state's session alone, and the deficiencies built here get a null session.
		/// </summary>
		private Session _session;
		// Used for limiting residents based on timer lookback
		private MedicalSystemSettings _medicalSystemSettings;
		/// <summary>
		/// Filled on first read of the Physician property and kept for the life of this instance.
		/// </summary>
		private Physician _physician;

		#region Constructors
		/// <summary>
		/// Sets only the data source. Members that read Session, Session.User or
		/// _session.DataSourceName need the other constructor.
		/// </summary>
		public DocumentDeficiencyDataAccess(string datasourceName) : base(datasourceName) { }

		/// <summary>
		/// Takes the data source name from the session and keeps the session for the user lookups
		/// and object construction below.
		/// </summary>
		public DocumentDeficiencyDataAccess(Session session) : base(session.DataSourceName)
		{
			_session = session;
		}

		protected Session Session
		{
			get { return _session; }
		}

		/// <summary>
		/// Loads the medical system settings on first use and caches them in the field shared with
		/// ScndrySignerOnlyAccessDays, so one load serves both properties.
		/// </summary>
		private long ResidentOnlyAccessDays
		{
			get
			{
				if (_medicalSystemSettings == null)
				{
					_medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
				}
				return _medicalSystemSettings.ResidentOnlyAccessDays;
			}
		}

		/// <summary>
		/// -1 marks the ID as not yet read. Any other value is returned from the cache.
		/// </summary>
		long _userID = -1;

		/// <summary>
		/// Reads the session user's ID on first use and caches it. A user whose ID really is -1 is
		/// read again on every call, because -1 is also the unread marker.
		/// </summary>
		private long UserID
		{
			get
			{
				if (_userID == -1)
				{
					_userID = this.Session.User.ID;
				}
				return _userID;
			}
		}

		/// <summary>
		/// Resolves the session user to a physician on first use and caches it. When the user has
		/// no physician record, the null is not cached, so every read retries the lookup and throws
		/// MedicalRecordsNoPermissionException.
		/// </summary>
		private Physician Physician
		{
			get
			{
				if (this._physician == null)
				{
					this._physician = Meldanix.Core.MedicalRecords.Physician.FromUser(this.Session, this.Session.User);
					if (this._physician == null)
					{
						throw new MedicalRecordsNoPermissionException("Access denied: The logged in user is not a physician.");
					}
				}
				return this._physician;
			}
		}

		/// <summary>
		/// Shares the lazily loaded settings object with ResidentOnlyAccessDays, so whichever
		/// property is read first performs the single load.
		/// </summary>
		private long ScndrySignerOnlyAccessDays 
		{
			get 
			{
				if (_medicalSystemSettings == null)
					_medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
				return _medicalSystemSettings.ScndrySignerOnlyAccessDays;
			}
		}
		#endregion
		

		#region IDataAccess Members

		/// <summary>
		/// Copies this instance's session into the attached state only when one was given.
		/// Otherwise the state keeps whatever session object it already had.
		/// </summary>
		protected internal override void OnSessionAttach(ISessionState obj)
		{
			if (_session != null)
			{
				obj.SessionObject = _session;
			}
		}

		#endregion

		/// <summary>
		/// Deletes the specified deficiency.
		/// </summary>
		/// <param name="deficiency"></param>
		internal void Delete(DocumentDeficiency deficiency)
		{
			// Opens a fresh data operation for this single delete. Insert and Update below follow
			// the same one-operation-per-call pattern.
			this.NewDataOperation().Delete<DocumentDeficiency>(deficiency);
		}

		/// <summary>
		/// Inserts the specified deficiency.
		/// </summary>
		/// <param name="deficiency"></param>
		internal void Insert(DocumentDeficiency deficiency)
		{
			this.NewDataOperation().Insert<DocumentDeficiency>(deficiency);
		}

		/// <summary>
		/// Saves the specified deficiency.
		/// </summary>
		/// <param name="deficiency"></param>
		internal void Save(DocumentDeficiency deficiency)
		{
			// Delegates to DataAccessBase.Save rather than to a typed call on a new data
			// operation, unlike the Insert and Update wrappers beside it.
			base.Save(deficiency);
		}

		/// <summary>
		/// Updates the specified deficiency.
		/// </summary>
		/// <param name="deficiency"></param>
		internal void Update(DocumentDeficiency deficiency)
		{
			this.NewDataOperation().Update<DocumentDeficiency>(deficiency);
		}

		#region statement

		#region document deficiency with chart
		/// <summary>
		/// Gets the deficiency with chart.
		/// </summary>
		/// <param name="deficiencyID">The deficiency ID.</param>
		/// <returns></returns>
		internal DocumentDeficiency GetDeficiencyWithChart(long deficiencyID)
		{
			// The aggregate row carries both the docdeficiency and the chart data objects, which
			// are passed together to the deficiency constructor.
			AggregateDataObject schemaObj = _getDocumentDeficiencyWithChartByIDQuery.Execute(NewDataOperation(), deficiencyID);
			DocumentDeficiency deficiency = null;

			// A null result means no row matched the ID, so the method returns null.
			if (schemaObj != null)
			{
				deficiency = new DocumentDeficiency(this.Session, schemaObj.GetDataObject<FenteLor.docdeficiency>(), schemaObj.GetDataObject<FenteLor.chart>());
			}
			return deficiency;
		}
		#endregion

		#region document deficiency with chart

		/// <summary>
		/// Gets the deficiency with chart.
		/// </summary>
		/// <param name="deficiencyID">The deficiency ID.</param>
		/// <returns>the deficiency</returns>
		internal DocumentDeficiency GetDeficiencyWithFacilityID(long deficiencyID)
		{
			// If we only need the Document and Facility for this chart, use a separate query
			AggregateDataObject schemaObj = _getDocumentDeficiencyWithFacilityByIDQuery.Execute(NewDataOperation(), deficiencyID);
			if (schemaObj != null)
			{
				// Same two-part construction as GetDeficiencyWithChart, but from the facility
				// query. It returns null directly when nothing matches.
				return new DocumentDeficiency(this.Session, schemaObj.GetDataObject<FenteLor.docdeficiency>(), schemaObj.GetDataObject<FenteLor.chart>());
			}

			return null;
		}
		#endregion

		#region document deficiency
		/// <summary>
		/// Gets the deficiency.
		/// </summary>
		/// <param name="deficiencyID">The deficiency ID.</param>
		/// <returns></returns>
		internal DocumentDeficiency GetDeficiency(long deficiencyID)
		{
			// Maps the single row for this ID straight to a DocumentDeficiency, with no chart data
			// attached.
			return _getDocumentDeficiencyByIDQuery.ExecuteAs<DocumentDeficiency>(NewDataOperation(), deficiencyID);
		}
		#endregion

		#region physician deficiencies
		/// <summary>
		/// Gets the pending deficiencies for physician.
		/// </summary>
		/// <param name="physicianID">The physician ID.</param>
		/// <returns>A list of pending deficiencies</returns>
		internal DocumentDeficiencyList GetPendingDeficienciesForPhysician(long physicianID)
		{
			// Passes the two pending statuses, InProcess and DocumentAdded, as integers after the
			// physician ID, in the order the prepared query's positional parameters take them.
			return _getPendingDocumentDeficienciesForPhysicianQuery.ExecuteListAs<DocumentDeficiencyList>(NewDataOperation(),physicianID, Convert.ToInt32(DeficiencyStatus.InProcess), Convert.ToInt32(DeficiencyStatus.DocumentAdded));
		}

		/// <summary>
		/// Gets the pending deficiencies for chart.
		/// </summary>
		/// <param name="chartID">The chart ID.</param>
		/// <returns></returns>
		internal DocumentDeficiencyList GetPendingDeficienciesForChart(long chartID)
		{
			// Four statuses count as pending for a chart here: InProcess, DocumentAdded,
			// ChartClosed and MatchedNote. That is wider than the two used by
			// GetPendingDeficienciesForPhysician.
			IEnumerable<AggregateDataObject> dataObject = _getPendingDocumentDeficienciesByChartID.ExecuteList(NewDataOperation(),
				chartID, DeficiencyStatus.InProcess, DeficiencyStatus.DocumentAdded, DeficiencyStatus.ChartClosed, DeficiencyStatus.MatchedNote);

			DocumentDeficiencyList deficiencies = new DocumentDeficiencyList(_session);
			// Maps each row's docdeficiency part to a deficiency. The callback copies itemtypenum
			// from the row's itemdata part into DocumentTypeID and attaches the session when there
			// is one.
			deficiencies.AddRange(dataObject.As<FenteLor.docdeficiency, DocumentDeficiency>((a, d) => {
				d.DocumentTypeID = a.GetDataObject<itemdata>().itemtypenum; if (_session != null) d.SessionObject = _session;
			}));
			
			return deficiencies;
		}
		#endregion

		#region document deficiency for document
		/// <summary>
		/// Gets the deficiency for note.
		/// </summary>
		/// <param name="noteID">The note ID.</param>
		/// <returns></returns>
		internal DocumentDeficiency GetDeficiencyForNote(long noteID)
		{
			return _getDocumentDeficiencyForNoteQuery.ExecuteAs<DocumentDeficiency>(NewDataOperation(), noteID);
		}
		#endregion

		/// <summary>
		/// Gets the deficiencies of a certainType for the document.
		/// </summary>
		/// <param name="documentId">The document id.</param>
		/// <param name="deficiencyType">The certain type of deficiency to find.</param>
		internal DocumentDeficiencyList GetDeficienciesOfTypeForDocument(long documentId, DeficiencyType deficiencyType)
		{
			return _getDeficienciesOnDocumentOfType.ExecuteListAs<DocumentDeficiencyList>(NewDataOperation(), documentId, Convert.ToInt64(deficiencyType));
		}

		/// <summary>
		/// Gets the Pending Missing Form Deficiencies for the given charts
		/// </summary>
		/// <param name="chartIDs"> List of chart IDs to retrieve deficiencies for</param>
		/// <returns>All pending Missing Form Deficiencies for charts</returns>
		internal DocumentDeficiencyList GetPendingMissingFormDeficienciesForCharts(List<long> chartIDs)
		{
			// An empty chart list returns an empty list without touching the database, so no chart
			// subclause with zero terms is ever built.
			DocumentDeficiencyList returnList = new DocumentDeficiencyList();
			if (chartIDs.Count > 0)
			{
				// Clause to check for any pending missing form deficiencies:  Status = IN PROCESS/DOCUMENT ADDED AND Type = MISSING FORM
				WhereClause missingFormClause = new WhereClause();

				// Ensure these deficiencies are from the argumented chartIDs
				var subClause = new WhereClause();
				// Chart IDs are ORed inside their own subclause. For example, charts 7 and 9 give
				// (CHTNUM = 7 OR CHTNUM = 9), which is then combined with the status and type
				// conditions added below.
				foreach (long currentChartID in chartIDs)
					subClause.Add(FenteLor.docdeficiency.Columns.CHTNUM, currentChartID, Operator.Equals, Connector.Or);
				missingFormClause.Add(subClause);

				// Only pending deficiencies (In Process / Document Added)
				var statusSubClause = new WhereClause();
				// The two statuses share a subclause so their OR stays grouped, giving (InProcess
				// OR DocumentAdded) rather than loosening the whole filter.
				statusSubClause.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, DeficiencyStatus.InProcess, Operator.Equals, Connector.Or);
				statusSubClause.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, DeficiencyStatus.DocumentAdded, Operator.Equals, Connector.Or);
				missingFormClause.Add(statusSubClause);

				// Only missing form deficiencies
				missingFormClause.Add(FenteLor.docdeficiency.Columns.DFCYTYPE, Convert.ToInt64(DeficiencyType.MissingFormDeficiency));

				// All chart IDs go into one statement here, unlike GetDeficienciesForDocumentIDs,
				// which runs one query per batch of IDs.
				returnList = NewDataOperation().SelectList<DocumentDeficiencyList>(missingFormClause);
			}
			return returnList;
		}
		#region document deficiency for document

		/// <summary>
		/// Gets the deficiencies for document.
		/// </summary>
		/// <param name="documentID">The document ID.</param>
		/// <returns></returns>
		internal DocumentDeficiencyList GetDeficienciesForDocument(long documentID)
		{
			// Zero as the physician user ID makes the overload below pick the unfiltered document
			// query.
			return this.GetDeficienciesForDocument(documentID, 0);
		}

		/// <summary>
		/// Get Physician's deficiencies for the document.
		/// </summary>
		/// <param name="documentID">The document's id</param>
		/// <param name="physicianUserID">Then user id of the physician who's deficiencies you want. </param>
		/// <returns></returns>
		internal DocumentDeficiencyList GetDeficienciesForDocument(long documentID, long physicianUserID)
		{
			DataOperation dataOp = NewDataOperation();

			// Only a positive user ID filters by physician. Zero or a negative value returns every
			// deficiency on the document.
			if (physicianUserID > 0)
			{
				return _getDocumentDeficiencyForDocumentWithPhysicianIDQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, documentID, physicianUserID);
			}

			return _getDocumentDeficienciesForDocumentQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, documentID);
		}

		/// <summary>
		/// Get the deficiencies for the document ids passed
		/// </summary>
		/// <param name="docIDs">The IDs of the docs to get the deficiencies for</param>
		/// <returns></returns>
		internal DocumentDeficiencyList GetDeficienciesForDocumentIDs(IEnumerable<long> docIDs)
		{
			var defList = new DocumentDeficiencyList();

			// Each batch produced by Slice().AsInClauseList() runs as its own query. Rows from all
			// batches are appended to the same list in batch order.
			foreach (var docIDBatch in docIDs.Slice().AsInClauseList())
			{
				_getDocumentDeficienciesForDocumentIDs
					.ExecuteList(this.NewDataOperation(), docIDBatch)
					.Action(def => {
						// Only the docdeficiency part of each row is used, and the session is
						// passed to every deficiency built.
						defList.Add(new DocumentDeficiency(_session,
							def.GetDataObject<Schema.docdeficiency>()));
					});
			}

			return defList;
		}
		#endregion
		
		#region document deficiency for document

		/// <summary>
		/// Gets the deficiencies for chart.
		/// </summary>
		/// <param name="chartID">The chart ID.</param>
		/// <returns></returns>
		internal DocumentDeficiencyList GetDeficienciesForChart(long chartID, DeficiencyStatus status, long physicianUserID)
		{
			// Passes false for ignoreTimers, so the resident lookback setting applies on the
			// physician path.
			return this.GetDeficienciesForChart(chartID, status, physicianUserID, false);
		}

		/// <param name="ignoreTimers">
		/// We don't always want to care about the resident timer. For example, in POCR we do want to see ALL the residents deficiencies, not just ones within the timer period.
		/// </param>
		internal DocumentDeficiencyList GetDeficienciesForChart(long chartID, DeficiencyStatus status, long physicianUserID, bool ignoreTimers)
		{
			// mainWhere is used only on the physician path with a positive lookback. Every other
			// path returns from a prepared query before reaching the ordering below.
			WhereClause mainWhere = new WhereClause();
			DataOperation dataOp = NewDataOperation();
			// A positive physician user ID selects a resident or a physician path. Zero or a
			// negative value falls to the chart-wide queries in the else branch.
			if (physicianUserID > 0)
			{
				// Resolved from the ID passed in, not from the session user. A null result goes
				// down the non-resident physician path.
				var physician = Physician.FromID(_session, physicianUserID, true);
				if (physician != null && physician.IsResident )
				{
					if (status != DeficiencyStatus.Undefined)
					{
						// A resident with a specific status gets exactly that status. InProcess is
						// not widened to DocumentAdded here.
						return _getDeficienciesForChartForResidentStatusNotUndefinedQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, chartID, physicianUserID, (int)status);
					}
					else
					{
						// With Undefined status, the resident query receives Closed as its status
						// argument.
						return _getDeficienciesForChartForResidentQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, chartID, physicianUserID, (int)DeficiencyStatus.Closed);
					}
				}
				else // this is a physician, do the filtering
				{
					WhereClause physicianTimerClause = new WhereClause();
					// When ignoreTimers is true the lookback is forced to zero, which skips the
					// built filter and uses the prepared physician queries. With a setting of,
					// say, 30 days, the four-branch filter below is built instead.
					var lookbackDays = ignoreTimers ? 0 : this.ResidentOnlyAccessDays;

					if (lookbackDays > 0)
					{
						// First branch: the physician's non-closed deficiencies on the chart that
						// are not of the ResidentReview type, optionally narrowed by status.
						WhereClause uniqueResidentFilter = new WhereClause();

						uniqueResidentFilter.Add(FenteLor.docdeficiency.Columns.CHTNUM, chartID);

						if (status != DeficiencyStatus.Undefined)
						{
							WhereClause subStatusClause = new WhereClause();
							subStatusClause.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, (int)status);

							// InProcess also admits DocumentAdded. For example, status InProcess
							// gives (DFCYSTATUS = InProcess OR DFCYSTATUS = DocumentAdded) inside
							// this subclause.
							if (status == DeficiencyStatus.InProcess)
							{
								subStatusClause.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, Convert.ToInt32(DeficiencyStatus.DocumentAdded), Connector.Or);
							}
							uniqueResidentFilter.Add(subStatusClause);
						}

						uniqueResidentFilter.Add(FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM, physicianUserID);
						uniqueResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, Convert.ToInt32(DeficiencyStatus.Closed), Operator.NotEqual);
						uniqueResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYTYPE, Convert.ToInt32(DeficiencyType.ResidentReview), Operator.NotEqual);



						// Accepted Deficiency
						WhereClause acceptedResidentFilter = new WhereClause();

						// Second branch: non-closed ResidentReview deficiencies for this physician
						// with RESASSIGNEDNUM of zero or more. It filters on the exact status
						// without the DocumentAdded widening, and only admits rows added after the
						// lookback date.
						acceptedResidentFilter.Add(FenteLor.docdeficiency.Columns.CHTNUM, chartID);
						if (status != DeficiencyStatus.Undefined)
						{
							acceptedResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, (int)status);
						}
						acceptedResidentFilter.Add(FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM, physicianUserID);
						acceptedResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, Convert.ToInt32(DeficiencyStatus.Closed), Operator.NotEqual);
						acceptedResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYTYPE, Convert.ToInt32(DeficiencyType.ResidentReview));
						acceptedResidentFilter.Add(FenteLor.docdeficiency.Columns.RESASSIGNEDNUM, 0, Operator.GreaterThanOrEqual);
						
						// The limit counts back whole days from midnight today, and the comparison
						// is strictly greater. With 30 days, a row added exactly at midnight
						// thirty days ago is excluded, while one added a minute later matches.
						TimeSpan ts = new TimeSpan((int)lookbackDays, 0, 0, 0);
						DateTime dateLimit = DateTime.Today.Subtract(ts);
						acceptedResidentFilter.Add(FenteLor.docdeficiency.Columns.DATEADDED, dateLimit, Operator.GreaterThan);

						// Closed deficiencies
						WhereClause closedResidentFilter = new WhereClause();

						// Third branch: non-closed ResidentReview deficiencies with RESASSIGNEDNUM
						// of zero or more and no date limit. A status condition is added only for
						// InProcess, and that condition is DocumentAdded; other statuses add no
						// status filter to this branch.
						closedResidentFilter.Add(FenteLor.docdeficiency.Columns.CHTNUM, chartID);
						if (status != DeficiencyStatus.Undefined && status == DeficiencyStatus.InProcess)
						{
							closedResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, Convert.ToInt32(DeficiencyStatus.DocumentAdded));
						}

						closedResidentFilter.Add(FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM, physicianUserID);
						closedResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, Convert.ToInt32(DeficiencyStatus.Closed), Operator.NotEqual);
						closedResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYTYPE, Convert.ToInt32(DeficiencyType.ResidentReview));
						closedResidentFilter.Add(FenteLor.docdeficiency.Columns.RESASSIGNEDNUM, 0, Operator.GreaterThanOrEqual);

						// Resident Review
						WhereClause residentReviewResidentFilter = new WhereClause();

						// Fourth branch: non-closed ResidentReview deficiencies with
						// RESASSIGNEDNUM above 1. It uses the same InProcess-to-DocumentAdded
						// widening as the first branch, and has no date limit.
						residentReviewResidentFilter.Add(FenteLor.docdeficiency.Columns.CHTNUM, chartID);
						if (status != DeficiencyStatus.Undefined)
						{
							WhereClause subClause = new WhereClause();
							subClause.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, (int)status);
							if (status == DeficiencyStatus.InProcess)
							{
								subClause.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, Convert.ToInt32(DeficiencyStatus.DocumentAdded), Connector.Or);
							}
							residentReviewResidentFilter.Add(subClause);
						}
						residentReviewResidentFilter.Add(FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM, physicianUserID);
						residentReviewResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYSTATUS, Convert.ToInt32(DeficiencyStatus.Closed), Operator.NotEqual);
						residentReviewResidentFilter.Add(FenteLor.docdeficiency.Columns.DFCYTYPE, Convert.ToInt32(DeficiencyType.ResidentReview));
						residentReviewResidentFilter.Add(FenteLor.docdeficiency.Columns.RESASSIGNEDNUM, 1, Operator.GreaterThan);
						
						// The four branches are ORed together, so a row matching any one of them
						// is returned.
						physicianTimerClause.Add(uniqueResidentFilter);
						physicianTimerClause.Add(acceptedResidentFilter, Connector.Or);
						physicianTimerClause.Add(closedResidentFilter, Connector.Or);
						physicianTimerClause.Add(residentReviewResidentFilter, Connector.Or);

					}
					else
					{						
						// Without a lookback, prepared queries take over. InProcess again also
						// passes DocumentAdded as a second status, and Undefined passes Closed.
						if (status != DeficiencyStatus.Undefined)
						{
							if (status == DeficiencyStatus.InProcess)
							{
								return _getDeficienciesForChartStatusNotUndefinedOrStatusAcceptedByPhysicianQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, chartID, physicianUserID, (int) status, (int)DeficiencyStatus.DocumentAdded);
							}
							else
							{
								return _getDeficienciesForChartStatusNotUndefinedByPhysicianQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, chartID, physicianUserID, (int)status); 
							}
							
						}
						else
						{
							return _getDeficienciesForChartByPhysicianQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, chartID, physicianUserID, (int) DeficiencyStatus.Closed);
						}
					}

					// Reached only when the lookback is positive. Every other branch inside the
					// physician path has already returned.
					mainWhere.Add(physicianTimerClause);
				}


			}
			else
			{
				// No physician filter: a specific status uses the chart-wide status queries, with
				// InProcess again adding DocumentAdded.
				if(status != DeficiencyStatus.Undefined)
				{
					if (status == DeficiencyStatus.InProcess)
					{
						return _getDeficienciesForChartStatusNotUndefinedOrStatusAcceptedByResidentQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, chartID, (int)status, (int)DeficiencyStatus.DocumentAdded);
					}
					else
					{
						return _getDeficienciesForChartStatusNotUndefinedQuery.ExecuteListAs<DocumentDeficiencyList>(dataOp, chartID, (int)status);
					}
				}
				
				// With Undefined status, the query gets Closed as its argument. Each row carries a
				// deficiency, a delinquency level and item data, and all three plus the session
				// build the deficiency.
				IEnumerable<AggregateDataObject> dataObjects = _getDeficienciesForChartQuery.ExecuteList(dataOp, chartID, (int)DeficiencyStatus.Closed);
				DocumentDeficiencyList allDeficiencies = new DocumentDeficiencyList();
				
				foreach (AggregateDataObject dataObject in dataObjects)
				{
					
					docdeficiency dbDeficiency = dataObject.GetDataObject<docdeficiency>();
					delinquencylevel dbDelinquencyLevel = dataObject.GetDataObject<delinquencylevel>();
					itemdata dbDocType = dataObject.GetDataObject<FenteLor.itemdata>();
					
					DocumentDeficiency deficiency = new DocumentDeficiency(_session, dbDeficiency, dbDelinquencyLevel, dbDocType);
					
					allDeficiencies.Add(deficiency);					
				}
				

				return allDeficiencies;
			}

			// The built filter's results come back ordered by deficiency number ascending, through
			// a fresh data operation rather than the dataOp created above.
			OrderClause order = new OrderClause();
			order.Add(FenteLor.docdeficiency.Columns.DFCYNUM, OrderType.Ascending);
			return NewDataOperation().SelectList<DocumentDeficiencyList>(mainWhere, order);
		}

		/// <summary>
		/// Same three-part row construction as the unfiltered chart path, but from a query that
		/// takes only the chart ID and no status value.
		/// </summary>
		internal DocumentDeficiencyList GetAllDeficienciesForChart(long chartID)
		{
			DataOperation dataOp = NewDataOperation();
			IEnumerable<AggregateDataObject> dataObjects = _getAllDeficienciesForChartQuery.ExecuteList(dataOp, chartID);
			DocumentDeficiencyList allDeficiencies = new DocumentDeficiencyList();
			foreach (AggregateDataObject dataObject in dataObjects)
			{
				docdeficiency dbDeficiency = dataObject.GetDataObject<docdeficiency>();
				delinquencylevel dbDelinquencyLevel = dataObject.GetDataObject<delinquencylevel>();
				itemdata dbDocType = dataObject.GetDataObject<FenteLor.itemdata>();
				DocumentDeficiency deficiency = new DocumentDeficiency(_session, dbDeficiency, dbDelinquencyLevel,dbDocType);
				allDeficiencies.Add(deficiency);				
			}
			return allDeficiencies;
		}

		#endregion
		/// <summary>
		/// Gets the deficiencies for type
		/// </summary>
		/// <param name="type"></param>
		/// <param name="physicianUserID"></param>
		/// <param name="status"></param>
		/// <returns></returns>
		#region document deficiency for type

		internal DocumentDeficiencyList GetDeficienciesForType(DeficiencyType type, long physicianUserID, DeficiencyStatus status)
		{
			IEnumerable<AggregateDataObject> dataObject = null;
			DataOperation dataOp = NewDataOperation();
			if (status != DeficiencyStatus.Undefined)
			{
				// Type and status go in as integers. The literal values 22, 1 and 205 are passed
				// unchanged to both queries, in the same positions after the user ID.
				dataObject = _getDeficienciesForTypeWithStatusQuery.ExecuteList(dataOp, (int)type, (int)status, physicianUserID, 22, 1, 205);
			}
			else
			{
				dataObject = _getDeficienciesForTypeQuery.ExecuteList(dataOp, (int)type, physicianUserID, 22, 1, 205);
			}
			DocumentDeficiencyList deficiencies = new DocumentDeficiencyList(this._session);
			// Only the docdeficiency part of each row is mapped, and the callback sets the session
			// on each deficiency.
			deficiencies.AddRange(dataObject.As<Schema.docdeficiency, DocumentDeficiency>(d => d.Session = _session));

			return deficiencies;
		}
		#endregion

		#endregion

		#region transcription specific deficiencies
		/// <summary>
		/// Gets the edit transcriptions for the provided user.
		/// </summary>
		/// <param name="userID">The user ID to check for having edit transcription deficiencies for</param>
		/// <returns>A list of edit transcription deficiencies for provided user.</returns>
		/// <seealso cref="GetDualTranscriptionDeficiencies"/>
		/// <seealso cref="getAcceptedDualTranscriptionDeficiencies"/>
		internal DocumentDeficiencyList GetEditTranscriptionsForPhysician(long userID)
		{
			// Inner-joins deficiencies to chart analysis on chart number, and selects the
			// deficiency columns.
			JoinTable dfcyJt = new JoinTable(typeof(docdeficiency));
			JoinTable analysisJt = new JoinTable(typeof(chartanalysis));

			Join dfcyAnalysisJoin = new Join(dfcyJt, analysisJt, JoinType.Inner);
			dfcyAnalysisJoin.Condition.Add(dfcyJt[FenteLor.docdeficiency.Columns.CHTNUM], analysisJt[FenteLor.chartanalysis.Columns.CHTNUM]);
			dfcyAnalysisJoin.AddSelectColumns(dfcyJt.Columns);

			// additionally select the fac id from the associated chart
			JoinTable chartJt = new JoinTable(typeof(chart));
			// A second inner join to chart on the same chart number adds only the facility number
			// to the selected columns.
			Join dfcyAnalysisChartJoin = new Join(dfcyAnalysisJoin, chartJt, JoinType.Inner);
			dfcyAnalysisChartJoin.Condition.Add(dfcyJt[FenteLor.docdeficiency.Columns.CHTNUM], chartJt[FenteLor.chart.Columns.CHTNUM]);
			dfcyAnalysisChartJoin.AddSelectColumn(chartJt[FenteLor.chart.Columns.FACILITYNUM]);

			// A deficiency qualifies for the transcription condition if it matches any of the
			// three clauses, which are ORed together.
			JoinWhereClause transcriptionEditWhereClause = new JoinWhereClause();
			transcriptionEditWhereClause.Add(GetDualTranscriptionDeficiencies(dfcyJt));
			transcriptionEditWhereClause.Add(getAcceptedDualTranscriptionDeficiencies(dfcyJt), Connector.Or);
			transcriptionEditWhereClause.Add(getTranscriptionDeficiencies(dfcyJt), Connector.Or);

			// Combines the conditions: the deficiency is assigned to this user, the analysis chart
			// status matches getChartStatus, one of the transcription clauses holds, and the
			// analysis is under MRMS control.
			JoinWhereClause dfcyAnalysisWhere = new JoinWhereClause();
			dfcyAnalysisWhere.Add(dfcyJt[FenteLor.docdeficiency.Columns.PHYSASSIGNEDNUM], userID);
			dfcyAnalysisWhere.Add(getChartStatus(analysisJt));
			dfcyAnalysisWhere.Add(transcriptionEditWhereClause);
			JoinWhereClause mrmsClause = new JoinWhereClause();
			mrmsClause.Add(analysisJt[FenteLor.chartanalysis.Columns.MRCONTROLSYS],
				Convert.ToInt64(MedicalControlSystem.MRMS));
			dfcyAnalysisWhere.Add(mrmsClause);

			JoinOrderClause order = new JoinOrderClause();
			// Results are sorted by chart number ascending, so each chart's deficiencies come out
			// next to each other.
			order.Add(dfcyJt[FenteLor.docdeficiency.Columns.CHTNUM], OrderType.Ascending);

			DocumentDeficiencyList deficiencies = (DocumentDeficiencyList)NewDataOperation().SelectList<DocumentDeficiencyList>(dfcyAnalysisChartJoin,
				dfcyAnalysisWhere, order);

			return deficiencies;
		}
		#endregion // transcription specific deficiencies

		internal List<IDeficiency> GetDeficienciesForReanalysis()
		{
			// The session user's ID fills both user parameters of the view query.
			var results = _getDeficienciesForReanalysisDeficiencyView
				.ExecuteList(this.NewDataOperation(), this.Session.User.ID, this.Session.User.ID);

			List<IDeficiency> deficiencies = new List<IDeficiency>();

			results.Action(row => {
				// Builds each deficiency from seven data objects in the row, from docdeficiency
				// through itemdata, in the constructor's parameter order.
				var def = new DocumentDeficiency(_session,
					row.GetDataObject<Schema.docdeficiency>(),
					row.GetDataObject<Schema.chart>(),
					row.GetDataObject<Schema.chtextension>(),
					row.GetDataObject<Schema.medservice>(),
					row.GetDataObject<Schema.medpayor>(),
					row.GetDataObject<Schema.delinquencylevel>(),
					row.GetDataObject<Schema.itemdata>());

				// The session is attached after construction only when present, matching
				// GetPendingDeficienciesForChart.
				if (_session != null)
					def.SessionObject = _session;

				deficiencies.Add(def);
			});

			return deficiencies;
		}

		internal long GetDeficienciesForReanalysisCount()
		{
			// Uses the same two user arguments as GetDeficienciesForReanalysis, so the count is
			// taken over the same view filter.
			var countResult = _getDeficienciesForReanalysisDeficiencyViewCount
				.Execute(this.NewDataOperation(), this.Session.User.ID, this.Session.User.ID);

			// Reads the SQL count over DFCYNUM. Value throws InvalidOperationException if the
			// count comes back null.
			return countResult.GetSqlCount(FenteLor.docdeficiency.Columns.DFCYNUM).Value;
		}

		internal long GetUnassignedDeficienciesForReanalysisCount()
		{
			// Running total across facility batches. It starts at zero, so a user with no
			// authorized facilities gets zero without any query.
			long totalDefiencencies = 0;

			// Authorized facility IDs are converted, batched for IN clauses and counted one batch
			// at a time, with the batch counts summed.
			foreach (var facilityIDBatch in MedicalFacility.GetAuthorizedFacilities(_session)
					.Convert(f => f.ID).Slice().AsInClauseList())
			{
				var countResult = _getUnassignedDeficienciesForReanalysisDeficiencyViewCount
					.Execute(this.NewDataOperation(), this.Session.User.ID, facilityIDBatch, this.Session.User.ID, DateTime.Now);
				totalDefiencencies += countResult.GetSqlCount(FenteLor.docdeficiency.Columns.DFCYNUM).Value;
			}

			return totalDefiencencies;
		}
	}
}
