using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Logging;
using Meldanix.Workflow;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix;
using FenteLor;
using ICoreObjectIndexed = Meldanix.ICoreObjectIndexed;
using ICoreObjectIndexedById = Meldanix.ICoreObjectIndexedById;
using DataIndexed = Meldanix.Data.Legacy.IDataIndexed;
using DataIndexedById = Meldanix.Data.Legacy.IDataIndexedById;
using DataIndexedByName = Meldanix.Data.Legacy.IDataIndexedByName;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// The object representation of a medical chart.
	/// </summary>
	public partial class Chart : CoreDataObjectContainerSessionBased<chart>, DataIndexed, DataIndexedById, ICoreObjectIndexedById, DataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, ISearchResult, IMedicalKeyset, IMedicalIdentifier, IChart, IUniqueID
	{
		/// <summary>
		/// Gets the different types of deficiencies associated with this chart, depending on medical record privilege.
		/// </summary>
		/// <param name="deficiencyStatus">Deficiency status type (Open, In progress, or Complete).</param>
		/// <param name="physUserID">Use 0 value for extended list/headers - all deficiencies. Otherwise, 0 returns general deficiencies and >1 returns dep/phys deficiencies for the user.</param>
		/// <param name="privilege">Medical record privilege.</param>
		/// <param name="userID">The ID of the OnBase user accessing the chart.</param>
		/// <returns>List of deficiencies in the chart.</returns>
		public List<IDeficiency> GetDeficiencies(DeficiencyStatus deficiencyStatus, long physUserID, MedicalRecordsPrivilegeType privilege, long userID)
		{
			checkAccess();

			DocumentDeficiencyList documentDeficiencies = null;

			if (MedicalRecordsPrivilegeType.Analysis == privilege || MedicalRecordsPrivilegeType.CodingAnalysis == privilege)
			{
				// Analysis Mode
				documentDeficiencies = GetNonPhysicianQueryDocumentDeficiencies(deficiencyStatus, physUserID);
			}
			else
			{
				// All other modes (on bookmark click or extended list), get all deficiencies
				documentDeficiencies = GetDocumentDeficiencies(deficiencyStatus, physUserID);
			}

			ChartDeficiencyList chartDeficiecyList = GetChartDeficiencies(deficiencyStatus, physUserID, this.External);

			if ((MedicalRecordsPrivilegeType.Completion == privilege))
			{
				// Completion mode
				if (physUserID != this.Session.User.ID)
				{
					// Proxy charts skip the covering-physician checks entirely, so every
					// deficiency fetched above is returned for any physUserID.
					if (this.IsProxy == false)
					{
						Physician physician = Physician.FromUser(this.Session, this.Session.User);
						if (physician != null)
						{
							// If the logged in user has a physician list entry, they can view deficiencies that the coding specialist added.
							// But the coding specialist cannot view deficiencies logged into the system with a user name = physician list entry number
							Physician physicianFull = physician.GetCoveredPhysForFullCompletion( this.Session ).Find( physUserID );
							// Full covering physicians keep both lists untouched; the
							// limited-coverage lookup runs only when no full coverage was found.
							if (physicianFull == null)
							{
								Physician physicianLmt = physician.GetCoveredPhysForLimitedCompletion( this.Session ).Find( physUserID );
								if (physicianLmt == null)
								{
									// Another user's list, and the logged-in physician is not a
									// full or limited covering physician for that user: clear both
									// lists so nothing is shown.
									documentDeficiencies.Clear();
									chartDeficiecyList.Clear();
								}
								else
								{
									// Limited covering physicians see only the chart deficiencies
									// of the covered user, so document deficiencies are cleared
									// and chart deficiencies are kept.
									documentDeficiencies.Clear();
								}
							}
						}
						else
						{
							// Completion mode for another user's deficiencies needs a physician
							// list entry for the logged-in user; the call fails here before any
							// list is built.
							throw new MedicalRecordsNoPermissionException( "The logged in user is not a physician. User cannot retrieve deficiencies in completion mode." );
						}
					}
				}
			}

			// Query ADMIN (completed phys queries)
			CompletedDocumentDeficiencyList completedDocumentDeficiencyList = null;
			// Completed physician query deficiencies are added only in AdminQuery mode; in every
			// other mode this list stays null and is skipped below.
			if (MedicalRecordsPrivilegeType.AdminQuery == privilege)
			{
				completedDocumentDeficiencyList = GetCompletedPhysicianQueryDocumentDeficiencies();
			}

			List<IDeficiency> deficiencyList = new List<IDeficiency>();

			foreach (DocumentDeficiency deficiency in documentDeficiencies)
			{
				// FacilityID is stamped from the chart before the lists are merged, so every
				// returned deficiency carries this chart's facility number.
				deficiency.FacilityID = this.FacilityNumber;
			}
			deficiencyList.AddRange( documentDeficiencies );

			foreach (ChartDeficiency deficiency in chartDeficiecyList)
			{
				deficiency.FacilityID = this.FacilityNumber;
			}
			deficiencyList.AddRange( chartDeficiecyList );

			if (null != completedDocumentDeficiencyList)
			{
				deficiencyList.AddRange( completedDocumentDeficiencyList );
			}

			// Secure document filtering runs before the batch fetch so that documents for removed
			// deficiencies are never loaded or given security overrides.
			DeficiencyExtensions.FilterSecureDocumentDeficiencies( deficiencyList, this.Session);

			// Fetch docs as one batch
			DocumentDataAccess documentDataAccess = new DocumentDataAccess( this.Session );
			// One batch fetch for all document IDs instead of one lookup per deficiency.
			var docs = documentDataAccess.GetDocuments( deficiencyList.OfType<DocumentDeficiency>().Convert( dfcy => dfcy.DocumentID ).ToArray() );

			// Assign docs for deficiencies
			deficiencyList.OfType<DocumentDeficiency>().Action( dfcy =>
			{
				// Find can return null when a document was not in the batch result; Document is
				// then left null on that deficiency.
				dfcy.Document = docs.Find( dfcy.DocumentID );
				// Each document's privilege checks are overridden and the key is added to the
				// session's security map, so the caller can open these documents from the returned
				// list.
				this.Session.Security.AddKeyToSecurityMapList( this.Session.Security.OverrideDocumentPrivilegeChecks( dfcy.DocumentID, DocumentPrivilege.View ) );
			} );

			// Sort the deficiency list based on the id's of the states of the deficiencies in the state dictionary.  ID's are sorted in the order of
			// In analysis, Post Analysis, In coding, Chart correction, Seen by Physician (query manager), Open, Action Taken, State 1, State 2, State 3, 
			// State 4, Closed Accepted, Closed Rejected, Closed Canceled, Closed Deleted.
			deficiencyList.Sort( new DeficiencyStatComparer() );

			// Only pure Analysis mode claims unassigned chart deficiencies; CodingAnalysis mode
			// reads them but does not reassign them.
			if (MedicalRecordsPrivilegeType.Analysis == privilege)
			{
				// In analysis mode, get any chart deficiencies where the analystid is zero and reassign
				// them to the current analyst.  At one time, when a deficiency was added to a chart, an analystid wasn't
				// immediately assigned, and there were cases where a chart analyst would come to a chart, and open the chart,
				// but not see a chart defic
				List<long> deficList = chartDeficiecyList.FindAll( dfcy => dfcy.AnalystID == 0 ).Convert( dfcy => dfcy.ID ).ToList();
				// If any of these deficiencies were returned, assign them to the analyst and set their statenum to analysis
				if (deficList.Count > 0)
				{
					// The update runs after the list was built, so the AnalystID values in the
					// returned objects still read 0 for these deficiencies.
					ChartDeficiency.UpdateUnassignedDeficiencies( this.Session, deficList, this.Session.User.ID );
				}
			}

			// establish the correct tab based on type of record
			deficiencyList.Action( dfcy =>
			{
				// The tab depends on the privilege's context type, the chart's UI preference and
				// the caller's userID; when no tab is mapped, TabID keeps its previous value.
				UITab tab = UITabXDocumentType.GetTab(this.Session, privilege.AsMedicalRecordsContextType(), this.UIPreference, dfcy.DocumentTypeID, userID );
				if (tab != null)
					dfcy.TabID = tab.ID;
			} );

			return deficiencyList;
		}

		/// <summary>
		/// Retrieves deficiencies for chart, excluding archived deficiencies.
		/// </summary>
		/// <returns>The list of deficiencies.</returns>
		public List<IDeficiency> GetNonHistoricalDeficiencies()
		{
			checkAccess();

			List<IDeficiency> deficList = new List<IDeficiency>();

			var docs = DocumentDeficiency.GetAllDeficienciesForChart( this.Session, this.ID );
			bool archived = true;
			// Archived chart deficiencies are included here, with status None and user 0 so no
			// status or user filter is applied.
			var charts = GetChartDeficiencies( DeficiencyStatus.None, 0, archived );
			deficList.AddRange( docs );
			deficList.AddRange( charts );

			DeficiencyExtensions.FilterSecureDocumentDeficiencies( deficList, this.Session);

			// Sort the deficiency list based on the id's of the states of the deficiencies in the state dictionary.  ID's are sorted in the order of
			// In analysis, Post Analysis, In coding, Chart correction, Seen by Physician (query manager), Open, Action Taken, State 1, State 2, State 3, 
			// State 4, Closed Accepted, Closed Rejected, Closed Canceled, Closed Deleted.
			deficList.Sort( new DeficiencyStatComparer() );

			// Confidentiality filtering runs after the sort; it only removes items, so the
			// remaining order is kept.
			MRMConfidentialityHelper.FilterDeficiencies( this.Session, deficList, ConfidentialityFilterType.Documents );

			return deficList;
		}

		/// <summary>
		/// Grant emergency access for 1 day for this chart.
		/// </summary>
		public void GrantEmergencyAccess()
		{
			// A user who already has access cannot take emergency access on top of it.
			if (this.AccessGranted)
				throw new MedicalRecordsInvalidOptionException( Strings.GetString( "STR_RC_USER_HAS_CHART_ACCESS_ALREADY" ) );

			if (!this.AllowEmergencyAccess)
				throw new MedicalRecordsNoPermissionException( Strings.GetString( "STR_RC_EMERGENCY_ACCESS_MEDICAL_CHART_NOT_ALLOWED " ) );

			long userID = this.Session.User.ID;

			var grant = new ChartAccess( this.Session );
			grant.ChartRequestID = 0;
			grant.UserID = userID;
			// Emergency access lasts exactly one day from now in local time, for example granted
			// at 09:30 it expires at 09:30 the next day.
			grant.AccessExpireDate = DateTime.Now.AddDays( 1 );
			// GrantingUserID 0 and ChartRequestID 0 mark a self-granted grant with no grantor and
			// no originating request.
			grant.GrantingUserID = 0;
			grant.GrantedDate = DateTime.Now;
			grant.GrantorNotes = "";
			grant.MasterPatientIndexID = this.MPIID;
			grant.MedicalRecordID = this.MRNumber;
			grant.ChartID= this.ID;
			grant.Type = ChartAccessRequestType.Emergency;

			// The log copies the grant's fields, so both rows share the same dates, user, grantor
			// and type.
			var log = new ChartAccessLog( this.Session );
			log.ChartID = grant.ChartID;
			log.MasterPatientIndexID = grant.MasterPatientIndexID;
			log.MedicalRecordID = grant.MedicalRecordID;
			log.UserID = grant.UserID;
			log.GrantedDate = grant.GrantedDate;
			log.AccessExpireDate = grant.AccessExpireDate;
			log.GrantingUserID = grant.GrantingUserID;
			log.GrantorNotes = grant.GrantorNotes;
			log.Type = grant.Type;
			log.ReasonID = 0;

			// The grant is inserted before the log; if the log insert fails, the grant row already
			// exists.
			grant.Insert();
			log.Insert();

			// AccessRights is set on this instance only after both inserts succeed, so the chart
			// can be used right away without reloading.
			this.AccessRights = true;
		}

		/// <summary>
		/// Request access to this chart.	
		/// </summary>
		/// <param name="reason">The reason for the chart access request.</param>
		public void RequestChartAccess(string reason)
		{
			// A days value of 0 is passed through as the request length.
			RequestChartAccess(reason, 0);
		}

		/// <summary>
		/// Request access to this chart.	
		/// </summary>
		/// <param name="reason">The reason for the chart access request.</param>
		/// <param name="days">The number of days access is requested for this chart.</param>
		public void RequestChartAccess(string reason, long days)
		{
			// Only one outstanding request per user is allowed; a second call fails before
			// anything is written.
			if (this.AccessRequested)
				throw new MedicalRecordsInvalidOptionException( "The user has already requested access to the chart." );

			ChartAccessRequest request = new ChartAccessRequest();
			request.Session = this.Session;
			request.ChartID = this.ID;
			request.MasterPatientIndexID = this.MPIID;
			request.MedicalRecordID = this.MRNumber;
			request.Type = ChartAccessRequestType.Regular;
			request.RequestingUserID = this.Session.User.ID;
			request.Reason = reason;
			// A free-text request has no reason ID, so 0 is stored alongside the text.
			request.ReasonID = 0;
			request.RequestDays = days;
			request.RequestDate = DateTime.Now;

			var dataAccess = new ChartAccessRequestDataAccess( this.Session );
			dataAccess.Insert( request );
		}

		/// <summary>
		/// Request access to this chart.
		/// </summary>
		/// <param name="reasonID">The ID of the reason for the chart access request.</param>
		public void RequestChartAccess(long reasonID)
		{
			RequestChartAccess(reasonID, 0);
		}

		/// <summary>
		/// Request access to this chart.
		/// </summary>
		/// <param name="reasonID">The ID of the reason for the chart access request.</param>
		/// <param name="days">The number of days access is requested for this chart.</param>
		public void RequestChartAccess(long reasonID, long days)
		{
			if (this.AccessRequested)
				throw new MedicalRecordsInvalidOptionException( "The user has already requested access to the chart." );
			// The reason ID must exist in the data source's reason list; its text is copied into
			// the request so both the ID and the wording are stored.
			ChartAccessReasonList reasons = ChartAccessReason.GetChartAccessReasons( this.Session.DataSourceName );

			ChartAccessReason reason = reasons.Find( reasonID );
			if (reason == null)
				throw new MedicalRecordsInvalidOptionException( "Invalid chart access request reason." );

			ChartAccessRequest request = new ChartAccessRequest();
			request.Session = this.Session;
			request.ChartID = this.ID;
			request.MasterPatientIndexID = this.MPIID;
			request.MedicalRecordID = this.MRNumber;
			request.Type = ChartAccessRequestType.Regular;
			request.RequestingUserID = this.Session.User.ID;
			request.Reason = reason.Reason;
			request.ReasonID = reason.ID;
			request.RequestDays = days;
			request.RequestDate = DateTime.Now;

			var dataAccess = new ChartAccessRequestDataAccess( this.Session );
			dataAccess.Insert( request );
		}

		/// <summary>
		/// Grants provided user access to this chart for the provided time.
		/// </summary>
		public void GrantAccessToUser( long userID, TimeSpan accessTime, string notes )
		{
			// Only active users from the cached user list can be granted access; inactive or
			// unknown IDs fail here.
			var user = UserInfoList.GetCachedUserInfo( this.Session.DataSourceName ).ActiveUsers.Find( userID );
			if( user != null )
			{
				GrantAccessToUser(
					user: user,
					accessTime: accessTime,
					notes: notes );
			}
			else
			{
				throw new MedicalRecordsInvalidOptionException( "Could not find user by id. Only valid, active OnBase users can be granted chart access." );
			}
		}

		/// <summary>
		/// Grants provided user access to this chart for the provided time.
		/// </summary>
		public void GrantAccessToUser( UserInfo user, TimeSpan accessTime, string notes )
		{
			// The privilege check is on the granting session user, not on the user receiving
			// access.
			Privilege.CheckPrivilege( this.Session, MedicalRecordsPrivilegeType.ChartAccess );

			var grant = new ChartAccess();
			grant.Session = this.Session;
			grant.ChartRequestID = 0;
			grant.ChartID = this.ID;
			grant.MasterPatientIndexID = this.MPIID;
			grant.MedicalRecordID = this.MRNumber;
			grant.UserID = user.ID;
			grant.GrantedDate = DateTime.Now;
			// The expiry is now plus accessTime; a zero or negative TimeSpan gives a grant that is
			// already expired or expires immediately.
			grant.AccessExpireDate = DateTime.Now + accessTime;
			grant.GrantingUserID = this.Session.User.ID;
			grant.GrantorNotes = notes;
			grant.Type = ChartAccessRequestType.Regular;

			var log = new ChartAccessLog();
			log.Session = this.Session;
			log.ChartID = grant.ChartID;
			log.MasterPatientIndexID = grant.MasterPatientIndexID;
			log.MedicalRecordID = grant.MedicalRecordID;
			log.UserID = grant.UserID;
			log.GrantedDate = grant.GrantedDate;
			log.AccessExpireDate = grant.AccessExpireDate;
			log.GrantingUserID = grant.GrantingUserID;
			log.GrantorNotes = grant.GrantorNotes;
			log.Type = grant.Type;
			log.ReasonID = 0;

			// Like emergency access, the grant is inserted before its log row.
			grant.Insert();
			log.Insert();
		}

		/// <summary>
		/// Finishes chart analysis.
		/// </summary>
		/// <remarks>Cannot finish the chart if the chart is on hold.</remarks>
		/// <exception cref="MedicalRecordsChartNotAssignedToCurrentUserException">
		///   The chart is not assigned to the current user.
		/// </exception>
		public void FinishChartAnalysis()
		{
			checkAccess();
			// Only the assigned analyst may finish; unassigned charts, with AnalystID 0, always
			// fail here.
			if( AnalystID != this.Session.User.ID )
				throw new MedicalRecordsChartNotAssignedToCurrentUserException( Strings.GetString( "STR_RC_ERROR_CHART_NOT_ASSIGNED_CURRENT_USER" ) );
			if (IsOnHold)
				throw new MedicalRecordsInvalidOptionException("The chart is suspended and cannot finish analysis until suspension is removed.");

			// Reanalysts are assigned before the status moves to post analysis.
			AutoAssignReanalystsForDeficiencies();

			UpdateToPostAnalysis(this.Session.User.ID);
		}

		/// <summary>
		/// Finishes the chart analysis.
		/// </summary>
		/// <param name="workflowQueueID">By ID, the queue the chart is being removed from.</param>
		/// <exception cref="MedicalRecordsChartNotAssignedToCurrentUserException">
		///   The chart is not assigned to the current user.  Use the FinishChartAnalysisAndRemoveChartFromWorkflow
		///   method for the overload which will allow removing the chart from a workflow queue regardless of the
		///   assigned analyst.
		/// </exception>
		/// <remarks>Cannot finish the chart if the chart is on hold.</remarks>
		public void FinishChartAnalysis( long workflowQueueID )
		{
			checkAccess();
			if( AnalystID != this.Session.User.ID )
				throw new MedicalRecordsChartNotAssignedToCurrentUserException( Strings.GetString( "STR_RC_ERROR_CHART_NOT_ASSIGNED_CURRENT_USER" ) );
			if (IsOnHold)
				throw new MedicalRecordsInvalidOptionException("The chart is suspended and cannot finish analysis until suspension is removed.");

			AutoAssignReanalystsForDeficiencies();

			// The chart leaves the workflow lifecycle before the status changes, so a failed
			// status update leaves the chart already out of the queue.
			RemoveChartFromWorkflowLifecycle( workflowQueueID );
			UpdateToPostAnalysis(this.Session.User.ID);
		}

		/// <summary>
		/// Finishes the coding of the chart by the active user. This method should be called for charts that are being coded
		/// directly from the "Queue" bookmark folder(s) or from the commercial coding queue in OnBase.
		/// </summary>
		/// <exception cref="MedicalRecordsChartNotAssignedToCurrentUserException">
		///   The chart is not assigned to the current user.
		/// </exception>
		/// <remarks>Cannot finish the chart if the chart is on hold.</remarks>
		public void FinishChartCoding()
		{
			checkAccess();
			if (CoderID != this.Session.User.ID)
				throw new MedicalRecordsChartNotAssignedToCurrentUserException(Strings.GetString("STR_RC_ERROR_CHART_NOT_ASSIGNED_CURRENT_USER"));

			if (IsOnCodingHold)
				throw new MedicalRecordsInvalidOptionException("The chart is suspended and cannot finish coding until suspension is removed.");

			ChartAnalysisDataAccess dataAccess = new ChartAnalysisDataAccess(this.Session);

			// Moves this chart from Coding to PostCoding for the current user; the -1 arguments
			// are passed as given.
			dataAccess.UpdateAnalysis_Status(this.ID, this.Session.User.ID, -1, 
				ChartAnalysisStatus.Coding, 
				ChartAnalysisStatus.PostCoding, false, -1);			
		}

		/// <summary>
		/// Finishes the coding chart from workflow.
		/// </summary>
		/// <param name="codingWorkflowQueueID">By ID, the queue the chart is being removed from.</param>
		/// <exception cref="MedicalRecordsChartNotAssignedToCurrentUserException">
		///   The chart is not assigned to the current user.  Use the FinishChartCodingFromWorkflow
		///   method for the overload which will allow removing the chart from a workflow queue regardless of the
		///   assigned coder.
		/// </exception>
		public void FinishWorkflowCoding( long codingWorkflowQueueID )
		{
			// this is a helper method used when the action handler is executing and does not support explicitly setting the value of the assigned user id
			// nor removing the chart from a specified queue

			// Finish coding of chart by user directly
			if (CoderID != this.Session.User.ID)
				throw new MedicalRecordsChartNotAssignedToCurrentUserException(Strings.GetString("STR_RC_ERROR_CHART_NOT_ASSIGNED_CURRENT_USER"));

			// The lock keeps queue removal and the coding-lifecycle transition together so two
			// threads cannot interleave them on this object.
			lock (_workflowCodingLock)
			{
				RemoveChartFromWorkflowLifecycle(codingWorkflowQueueID);
				transitionChartOutOfSystemCodingLifeCycle();
			}
			
			return;
		}

		/// <summary>
		/// Finishes chart analysis or coding from a Workflow queue.
		/// </summary>
		/// <param name="queue">The Workflow queue to finish processing from.</param>
		/// <param name="completeOnlyIfUnassigned">
		///   If true, a chart will only be marked as complete in Analysis or Coding if it has not yet been assigned.
		///   If false, the chart will always be marked as complete.
		/// </param>
		/// <param name="completeInCoding">
		///   If true, coding will be marked as complete for this chart.
		///   This can allow a chart to be marked as complete for analysis, while still retaining the coding lifecycle
		///   so that the coding can be completed later, after the chart has been approved, if needed.
		/// </param>
		/// <param name="completeInAnalysis">
		///   If true, analysis will be marked as complete for this chart.
		///   The lifecycle will only be updated for coding if completeInCoding is also set to true.
		/// </param>
		/// <returns>True if any lifecycle was changed, false if no lifecycles or no lifecycles were updated.</returns>
		/// <remarks><para>
		/// Calling this method will *not* automatically remove documents from the queue based on their deficiencies.
		/// This method will only interact with any lifecycles that were passed in.
		/// If using this method, call the RemoveDocumentDeficienciesFromWorkflowQueue method in order to remove documents from a queue.
		/// Calling the RemoveDocumentDeficienciesFromWorkflowQueue method only removes deficiencies required to be removed based on the deficiency states.
		/// </para></remarks>
		public bool FinishWorkflowAnalysisOrCodingFromWorkflow( IQueue queue, bool completeOnlyIfUnassigned, bool completeInCoding, bool completeInAnalysis )
		{
			bool result = false;

			if (completeInCoding)
			{
				// Now perform the check to see if the current chart is coding completed.
				ChartCodeFlow chartCodeFlow = ChartCodeFlow.GetChartCodeFlow( this.Session, this.ID, queue.ID, queue.LifeCycleID);
				// UserID values of 0 or 1 count as unassigned, as does a missing code-flow row.
				bool assignedCoder = !(chartCodeFlow == null || chartCodeFlow.UserID <= 1);
				bool isCodingComplete = !(chartCodeFlow == null || !chartCodeFlow.IsCodingComplete);

				if (!isCodingComplete)
				{
					// The chart is completed either unconditionally or, when
					// completeOnlyIfUnassigned is set, only if no coder is assigned.
					if (!completeOnlyIfUnassigned || (completeOnlyIfUnassigned && !assignedCoder))
					{
						TraceLogWriter.Write(string.Format("Set Analysis or Coding Complete for Chart: Chart ({0}) changed to Coding complete", this.ID));
						this.LogAction(DeficiencyTransactionLogAction.SetChartCodedAsCompleteStart);
						// chartCodeFlow can be null here when no code-flow row exists.
						ChartCodeFlow.CompleteChartWithoutTransition( this.Session, chartCodeFlow, this.ID, queue.ID );

						logChartRemovalFromWorkflowLifecycle(queue);

						transitionChartOutOfSystemCodingLifeCycle();

						this.LogAction(DeficiencyTransactionLogAction.SetChartCodedAsCompleteFinish);

						result = true;
					}
				}

				// These trace lines only report why nothing was done; they do not affect the
				// result.
				if (isCodingComplete)
					TraceLogWriter.Write(string.Format("Set Analysis or Coding Complete for Chart: Chart ({0}) is already set to Coding complete", this.ID));
				else if (completeOnlyIfUnassigned & assignedCoder)
					TraceLogWriter.Write(
						string.Format("Set Analysis or Coding Complete for Chart: Coding complete requires Chart ({0}) to be unassigned but this chart is assigned",
							this.ID) );
			}

			if (completeInAnalysis)
			{
				ChartAnalysis analysis = ChartAnalysis.GetAnalysisRow(this.Session, this.ID);

				// A missing analysis row counts as analyst 0, that is unassigned, and 0 is passed
				// on as the analyst for the update.
				long assignedAnalysis = ((analysis == null) ? 0 : analysis.AnalystID);
				bool assignedAnalyst = assignedAnalysis > 0;

				if ((!completeOnlyIfUnassigned) || (completeOnlyIfUnassigned && !assignedAnalyst))
				{
					// An on-hold chart or a queue ID below 1 returns false at once, even if the
					// coding branch above already made changes and set result to true.
					if (this.IsOnHold || queue.ID <= 0)
					{
						TraceLogWriter.Write( string.Format( "Set Analysis or Coding Complete for Chart: Chart ({0}) is on hold or queue.ID ({1}) < 1",
							this.ID, queue.ID ) );
						return false;
					}
					else
					{
						TraceLogWriter.Write(string.Format("Set Analysis or Coding Complete for Chart: Chart ({0}) changed to Analysis complete", this.ID));
						this.LogAction(DeficiencyTransactionLogAction.SetChartAnalyzedAsCompleteStart);
						logChartRemovalFromWorkflowLifecycle(queue);

						// The analyst recorded for post analysis is the one assigned to the chart,
						// not the session user.
						UpdateToPostAnalysis(assignedAnalysis);
						this.LogAction(DeficiencyTransactionLogAction.SetChartAnalyzedAsCompleteFinish);

						result = true;
					}
				}

				if (completeOnlyIfUnassigned & assignedAnalyst)
					TraceLogWriter.Write(
						string.Format("Set Analysis or Coding Complete for Chart: Analysis complete requires Chart ({0}) to be unassigned but this chart is assigned",
							this.ID) );
			}

			return result;
		}

		/// <summary>
		/// Sets the chart's decisioning flag from action handler ModifyChartDecision.
		/// </summary>
		public bool SetChartDecisioningFromWorkflow(bool? requiresAnalysisAfterDischarge, bool? requiresCodingAfterDischarge)
		{
			bool result = false;
			DecisioningFlags oldFlag = this.DecisioningFlag;
			// The flag is assigned before the comparison; it changes on the instance even when
			// nothing is saved.
			this.DecisioningFlag = this.computeDecisioning( requiresAnalysisAfterDischarge, requiresCodingAfterDischarge );
			// Status is recomputed and saved only when the flag actually changed; an identical
			// flag returns false with no save.
			if (oldFlag != this.DecisioningFlag)
			{ // If the value actually changed, we need to make a note of that and update the status item on the chart
				this.Status = this.computeChartStatus(requiresAnalysisAfterDischarge, requiresCodingAfterDischarge);
				this.Save();
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Computes the chart status value from two optional boolean flags.
		/// The first boolean flag is true if analysis is required after discharge,
		/// the second boolean flag is true if the chart must be coded after discharge.
		/// </summary>
		private ChartStatus computeChartStatus( bool? requiresAnalysisAfterDischarge, bool? requiresCodingAfterDischarge )
		{
			ChartStatus calculatedChartStatus = this.Status;

			ChartAnalysisList analysisItems = ChartAnalysis.GetAnalysisList(this.Session, this.ID);

			// The differing codes and anticipated statuses so far:
			//   Chart needs Coding - Status <= 1
			//   In Coding Workflow - Status >= 2 but not >= 12
			//   Chart needs Analysis - Status <= 11
			//   In Analysis Workflow - Status >= 12
			bool inCoding = false;
			// Coding covers every analysis row whose status lies from Coding to
			// DischargedInAnalysis inclusive; any one such row is enough.
			if (analysisItems.Count(r => r.Status >= ChartAnalysisStatus.Coding && r.Status <= ChartAnalysisStatus.DischargedInAnalysis) > 0)
				inCoding = true;

			bool inAnalysis = false;
			if (analysisItems.Count(r => r.Status >= ChartAnalysisStatus.AnalysisInProgress && r.Status <= ChartAnalysisStatus.OnHoldByAnalyst) > 0)
				inAnalysis = true;

			// The requiresAnalysisAfterDischarge and requiresCodingAfterDischarge choose between
			// choosing to use DecisioningFlag and the status we have now. On discharge the requiresAnalysisAfterDischarge
			// will always have a value, so we can assume that the decisioning flag is all that is needed.
			bool updateToDecisioning = false;
			// A non-null argument means the caller decided the question either way; the value
			// itself is not read here, only whether it was given.
			if (requiresCodingAfterDischarge.HasValue) updateToDecisioning = true;
			bool updateToAnalysis = false;
			if (requiresAnalysisAfterDischarge.HasValue) updateToAnalysis = true;

			TraceLogWriter.Write(string.Format("computeChartStatus: Chart ({0}), requiresCoding:{1}, inCoding:{2}, requiresAnalysis:{3}, inAnalysis:{4}",
				this.ID, updateToDecisioning, inCoding, updateToAnalysis, inAnalysis));

			// The branches are checked in order and the first match wins; when none match, the
			// current status is kept.
			if (!inCoding && !inAnalysis)
			{ // The chart is discharged and out of lifecycles.
				// An inactive chart with no active lifecycle becomes Unspecified rather than
				// Discharged.
				calculatedChartStatus = (this.Status != ChartStatus.Inactive ? ChartStatus.Discharged : ChartStatus.Unspecified);
			}
			else if (!inCoding && updateToDecisioning)
			{
				// The chart is either discharged and was coded, in which case it requiresCodingAfterDischarge.Value is false
				// or is ready for coding after discharge, requiresCodingAfterDischarge.Value is true
				calculatedChartStatus = (this.Status != ChartStatus.Inactive ? ChartStatus.CodingCompleted :
					ChartStatus.CodingCompletedInactive);
			}
			else if (!inAnalysis && updateToAnalysis)
			{
				// The chart is either discharged and was analyzed, in which case it requiresAnalysisAfterDischarge.Value is false,
				// or is ready for analysis after discharge, requiresAnalysisAfterDischarge.Value is true.
				calculatedChartStatus = (this.Status != ChartStatus.Inactive ? ChartStatus.ReanalyzeRequired :
					ChartStatus.ReanalyzedRequiredInactive);
				// Only the low 16 bits of AnalysisRequired are kept; for example 0x10003 becomes
				// 0x0003.
				this.AnalysisRequired &= 0xffff;
			}
			else if (inCoding && updateToDecisioning && !updateToAnalysis)
			{
				// Chart is being actively coded
				calculatedChartStatus = (this.Status != ChartStatus.Inactive ? ChartStatus.InCoding :
					this.Status);

				// DateReanalyzed is copied from the first CodingCompleted row, if there is one.
				ChartAnalysis completedAnalysis = analysisItems.FirstOrDefault(r => r.Status == ChartAnalysisStatus.CodingCompleted);
				if (completedAnalysis != null)
					this.DateReanalyzed = completedAnalysis.DateReanalyzed;
			}
			else if (inAnalysis && updateToAnalysis && !updateToDecisioning)
			{
				// Chart is being actively analyzed
				calculatedChartStatus = (this.Status != ChartStatus.Inactive ? ChartStatus.InAnalysis :
					this.Status);
			}

			TraceLogWriter.Write(string.Format("computeChartStatus: Chart ({0}), ChartStatus:{1} ",
				this.ID, calculatedChartStatus));

			return calculatedChartStatus;
		}

		/// <summary>
		/// Calculates the decisioning flag value based on whether the fle needs coding, will transition from coding to analysis upon completion,
		/// will transition from analysis to coding upon completion, or neither.
		/// </summary>
		private DecisioningFlags computeDecisioning( bool? requiresAnalysisAfterDischarge, bool? requiresCodingAfterDischarge )
		{
			DecisioningFlags calculatedDecisioningFlags = 0;

			// With no argument given, both decisions are cleared and the flag is None.
			if (!requiresAnalysisAfterDischarge.HasValue && !requiresCodingAfterDischarge.HasValue)
			{
				// Set DecisioningFlags to None
				calculatedDecisioningFlags = DecisioningFlags.None;
				TraceLogWriter.Write( string.Format( "Set Chart Decisioning: Chart ({0}) changed to not require Coding or Analysis", this.ID ) );
			}
			else
			{
				if (requiresAnalysisAfterDischarge.HasValue)
				{
					// True sets the after-discharge bit and false sets the after-admission bit, so
					// a given argument always sets exactly one of the two analysis bits.
					if (requiresAnalysisAfterDischarge.Value)
					{
						// Set DecisioningFlags bit ReanalysisRequired_AfterDischarge to true
						calculatedDecisioningFlags = calculatedDecisioningFlags.SetFlag(DecisioningFlags.ReanalysisRequired_AfterDischarge, true);
						TraceLogWriter.Write( string.Format( "Set Chart Decisioning: Chart ({0}) changed to require Analysis after discharge", this.ID ) );
					}
					else
					{
						// Set DecisioningFlags bit ReanalysisRequired_AfterAdmission to true
						calculatedDecisioningFlags = calculatedDecisioningFlags.SetFlag(DecisioningFlags.ReanalysisRequired_AfterAdmission, true);
						TraceLogWriter.Write( string.Format( "Set Chart Decisioning: Chart ({0}) changed to require Analysis after admission", this.ID ) );
					}
				}
				else
				{
					TraceLogWriter.Write( string.Format( "Set Chart Decisioning: Chart ({0}) changed to not require Analysis", this.ID ) );
				}

				// The coding bits are set on top of the analysis bits; both pairs can be present
				// in the result.
				if (requiresCodingAfterDischarge.HasValue)
				{
					if (requiresCodingAfterDischarge.Value)
					{
						// Set DecisioningFlags bit LastCodingRequired_AfterDischarge to true
						calculatedDecisioningFlags = calculatedDecisioningFlags.SetFlag(DecisioningFlags.LastCodingRequired_AfterDischarge, true);
						TraceLogWriter.Write( string.Format( "Set Chart Decisioning: Chart ({0}) changed to require Coding after discharge", this.ID ) );
					}
					else
					{
						// Set DecisioningFlags bit LastCodingRequired_AfterAdmission to true
						calculatedDecisioningFlags = calculatedDecisioningFlags.SetFlag(DecisioningFlags.LastCodingRequired_AfterAdmission, true);
						TraceLogWriter.Write( string.Format( "Set Chart Decisioning: Chart ({0}) changed to require Coding after admission", this.ID ) );
					}
				}
				else
				{
					TraceLogWriter.Write( string.Format( "Set Chart Decisioning: Chart ({0}) changed to not require Coding", this.ID ) );
				}
			}

			return calculatedDecisioningFlags;
		}
	}
}
