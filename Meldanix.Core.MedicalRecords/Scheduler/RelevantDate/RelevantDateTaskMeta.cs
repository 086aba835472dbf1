/*
 * Describes the relevant-date task type to the scheduler. It supplies the localized name and the
 * license and permission check, and it stores, loads, deletes and reports that task's jobs, one
 * job per document type, each with its ordered steps. SetTaskConfiguration compares the configured
 * document types with the jobs that are Active or Suspended. LoadConfiguration fills DocumentTypes
 * and ItemTypeXClinicalMetaData only from those same running jobs, so a load followed by a save
 * leaves them untouched. The report and the loader turn each step into a display label in the same
 * way.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.RelevantDate
{
	/// <summary>
	/// Defined the Task Type for Relevant Date Tasks.
	/// </summary>
	internal class RelevantDateTaskMeta : ISchedulerTaskMeta
	{
		public string GetLocalizedTaskTypeName()
		{
			return Strings.GetString( "STR_RC_RELEVANTDATE_TASKPROVIDER_NAME" );
		}

		public string ProcessedCountLabel
		{
			get { return Strings.GetString( "STR_RC_DOCUMENTS_PROCESSED" ); }
		}

		/// <summary>
		/// The job list must be read before DeleteScheduledJobs runs, because the step deletion is
		/// keyed by the IDs of the jobs it returns.
		/// </summary>
		public void DeleteTaskConfiguration( Session session, long taskID )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentGreaterThanZero( taskID, nameof( taskID ) );

			foreach (var job in RelevantDateJob.GetRelevantDateJobList( session.DataSourceName, taskID ))
				RelevantDateJobStep.DeleteJobSteps( session.DataSourceName, job.ID );

			RelevantDateJob.DeleteScheduledJobs( session.DataSourceName, taskID );

		}

		public void SetTaskConfiguration( Session session, long taskID, ISchedulerTaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentGreaterThanZero( taskID, nameof( taskID ) );
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );

			// The cast throws if another task type's configuration is passed. If DocumentTypes is
			// null, nothing is created or cancelled.
			var config = (RelevantDateTaskConfiguration)configuration;

			if (config.DocumentTypes == null)
				return;

			// Running means Active or Suspended. Jobs in other states are ignored both when
			// matching and when cancelling. Example: configured types {A,B} with running jobs for
			// {B,C} creates a job for A, cancels C and leaves B untouched.
			var runningJobs = new RelevantDateJobListModel(
				config.RelevantDateJobs.Where( job => job.Status == RelevantDateJobStatus.Active
													  || job.Status == RelevantDateJobStatus.Suspended ) );

			// Cancel Jobs that we don't have configured anymore
			var jobsToRemove = new RelevantDateJobListModel(
				runningJobs.Where( job =>
					!config.DocumentTypes.Any( dt => dt.ID == job.DocumentTypeID ) ) );

			var jobList = new RelevantDateJobList( session.DataSourceName );

			var stepList = new RelevantDateJobStepList( session.DataSourceName );
			foreach (var dt in config.DocumentTypes
										   .Where( docType =>
												!runningJobs.Any( job => job.DocumentTypeID == docType.ID ) ) )
			{
				// Each new job is saved at once as Pending, before its steps are built from
				// job.ID. Running jobs keep their existing steps, so metadata changes for their
				// document types are not applied.
				var job = new RelevantDateJob( session.DataSourceName, taskID, dt.ID,
					RelevantDateJobStatus.Pending );
				job.Save();
				jobList.Add( job );
				// Every new job gets an Initiator step with keyword 0 first, then one step for
				// each metadata entry of its document type. Each entry's MethodType is cast
				// straight to a step type.
				stepList.Add( new RelevantDateJobStep( session.DataSourceName, job.ID,
													RelevantDateJobStepType.Initiator, 0 ) );

				foreach (var cmd in config.ItemTypeXClinicalMetaData
											.Where( x => x.DocumentTypeID == dt.ID ) )
				{
					stepList.Add( new RelevantDateJobStep( session.DataSourceName, job.ID,
						(RelevantDateJobStepType)cmd.MethodType, cmd.KeywordTypeID ) );
				}
			}



			var da = new RelevantDateJobDataAccess( session.DataSourceName );
			// Cancellation runs before the new steps are saved. New jobs are switched to Active
			// only after their steps are stored.
			jobsToRemove.SafeForEach( cj => da.CancelJobIfRunning( cj.ID ) );

			stepList.SaveAll();
			jobList.SafeForEach( j => j.Status = RelevantDateJobStatus.Active );
			jobList.SaveAll();
		}

		public ISchedulable FindSchedulableTask( Session session, long taskID )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentGreaterThanZero( taskID, "taskId" );

			// No lookup is done: the schedulable is built from the task ID alone on every call.
			return new RelevantDateSchedulable( taskID );
		}

		public ISchedulerTaskConfiguration GetTaskConfiguration( Session session, Element element )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotNull( element, nameof( element ) );
			return new RelevantDateTaskConfiguration( element );
		}

		public ISchedulerTaskConfiguration GetTaskConfiguration( Session session, long taskID )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentGreaterThanZero( taskID, nameof( taskID ) );

			var configuration = new RelevantDateTaskConfiguration();

			LoadConfiguration( configuration, session.DataSourceName, taskID );

			return configuration;
		}

		/// <summary>
		/// Returns true only when one of the two products is licensed and the session's user also
		/// holds the Configure right.
		/// </summary>
		public bool IsAvailableToUser( Session session )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );

			var licenseManager = LicenseManager.GetLicenseManager( session.DataSourceName );

			if (licenseManager.IsProductLicensed( ProductType.IndexMedicalRecords )
				|| licenseManager.IsProductLicensed( ProductType.HcmRecordsManagement ))
				if (User.AccessPermissions( session, ConfigurationRight.Configure ))
					return true;
			return false;
		}

		/// <summary>
		/// The class keeps no state, so a cache reset needs no action.
		/// </summary>
		public void OnCacheReset( string dataSourceName ) {}

		public void WriteTaskConfigurationToReport( Session session, long taskID, ReportItemGroup report )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentGreaterThanZero( taskID, nameof( taskID ) );
			Guard.VerifyArgumentNotNull( report, nameof( report ) );

			// The configuration is reloaded from storage. Every stored job gets its own section,
			// whatever its status.
			var config = (RelevantDateTaskConfiguration)GetTaskConfiguration( session, taskID );
			foreach (var job in config.RelevantDateJobs)
			{
				var documentType = DocumentType.FromID( session.DataSourceName, job.DocumentTypeID );
				var reportSection = ReportItemSection.Create( documentType.Name );

				reportSection.Add(
					ReportItemNameValue.Create( Strings.GetString( "STR_RC_STATUS" ),
						job.Status.LocalizeString() ) );

				reportSection.Add(
					ReportItemNameValue.Create( Strings.GetString( "STR_RC_LASTDOCUMENT" ),
						job.LastUpdatedDocumentID.ToString() ) );

				reportSection.Add(
					ReportItemNameValue.Create( Strings.GetString( "STR_RC_DOCUMENTS_PROCESSED" ),
						job.ProcessedDocumentCount.ToString() ) );

				// A start or end time for which IsBelviZaNull is true is shown as an empty value.
				if (BelviZaEmptyTime.IsBelviZaNull( job.StartTime ))
					reportSection.Add(
					ReportItemNameValue.Create( Strings.GetString( "STR_RC_START_TIME" ),
						string.Empty ) );
				else
					reportSection.Add(
					ReportItemNameValue.Create( Strings.GetString( "STR_RC_START_TIME" ),
						job.StartTime.ToSafeString() ) );

				if (BelviZaEmptyTime.IsBelviZaNull( job.EndTime ))
					reportSection.Add(
					ReportItemNameValue.Create( Strings.GetString( "STR_RC_END_TIME" ),
						string.Empty ) );
				else
					reportSection.Add(
					ReportItemNameValue.Create( Strings.GetString( "STR_RC_END_TIME" ),
						job.EndTime.ToSafeString() ) );

				// ElapsedTime is in milliseconds. 3,723,004 ms prints as "01:02:03.004". Hours are
				// TotalHours truncated, so 90,000,000 ms prints as "25:00:00.000" instead of
				// rolling over into days.
				if (job.ElapsedTime <= 0)
				{
					reportSection.Add(
						ReportItemNameValue.Create( Strings.GetString( "STR_RS_ELAPSED_TIME" ),
							string.Empty ) );
				}
				else
				{
					var totalMS = TimeSpan.FromMilliseconds( job.ElapsedTime );
					reportSection.Add(
						ReportItemNameValue.Create( Strings.GetString( "STR_RS_ELAPSED_TIME" ),
							string.Format( "{0:00}:{1:00}:{2:00}.{3:000}", (long)totalMS.TotalHours,
								totalMS.Minutes, totalMS.Seconds, totalMS.Milliseconds ) ) );
				}

				reportSection.Add(
					ReportItemNameValue.Create(
						Strings.GetString( "STR_RC_CLINICALLY_RELEVANT_DATE_CONFIGURATION" ),
						string.Empty ) );

				// Steps are numbered from 1 in stored order, skipping the Initiator step.
				long counter = 1;
				foreach (var cmd in job.RelevantDateJobSteps.Where( s => s.StepType != RelevantDateJobStepType.Initiator) )
				{
					var valueString = string.Empty;
					switch (cmd.StepType)
					{
						// Unknown step types fall back to the document-date label. A keyword step
						// whose keyword type is not found on the document type gets an empty
						// label.
						case RelevantDateJobStepType.DocumentDate:
						default:
							valueString = Strings.GetString( "STR_RC_DOCUMENTDATE" );
							break;
						case RelevantDateJobStepType.KeywordValue:
							var keyword = documentType.KeywordTypes.Find( cmd.KeywordTypeID );
							if (keyword != null)
								valueString = keyword.Name;
							break;
						case RelevantDateJobStepType.DateStored:
							valueString = Strings.GetString( "STR_RC_DATESTORED" );
							break;
						case RelevantDateJobStepType.TimelineDocumentDate:
						case RelevantDateJobStepType.TimelineMax:
						case RelevantDateJobStepType.TimelineMin:
							// Each timeline step type maps to one chart metadata type, with
							// EventDate as the default. The label stays empty unless that entry
							// exists and IsChartMetaDataType is true.
							var ct = ChartMetaDataType.Invalid;
							switch (cmd.StepType)
							{
								case RelevantDateJobStepType.TimelineDocumentDate:
								default:
									ct = ChartMetaDataType.EventDate;
									break;
								case RelevantDateJobStepType.TimelineMax:
									ct = ChartMetaDataType.EventDateEndDate;
									break;
								case RelevantDateJobStepType.TimelineMin:
									ct = ChartMetaDataType.EventDateAdmissionDate;
									break;
							}

							var cmdt = ChartMetaData.GetChartMetaData( session.DataSourceName ).Find( (long)ct );
							if (cmdt != null && cmdt.IsChartMetaDataType)
								valueString = cmdt.DisplayName;
							break;
					}
					reportSection.Add(
						ReportItemNameValue.Create( counter.ToString(), valueString ) );
					counter++;
				}

				report.Add( reportSection );
			}
		}

		/// <summary>
		/// Builds a model for every stored job with its non-Initiator steps. Only Active or
		/// Suspended jobs also add their document type, once per ID with the status stored as a
		/// long, and their step entries. This mirrors what SetTaskConfiguration treats as
		/// configured.
		/// </summary>
		private void LoadConfiguration( RelevantDateTaskConfiguration config,
			string dataSourceName, long taskID )
		{
			var docTypes = new ProcessingDocumentTypeListModel();
			var jobList = new RelevantDateJobListModel();
			var itemTypeCMD = new ItemTypeXClinicalMetaDataListModel();

			var savedJobs = RelevantDateJob.GetRelevantDateJobList( dataSourceName, taskID );
			foreach (var job in savedJobs)
			{
				var dt = DocumentType.FromID( dataSourceName, job.DocumentTypeID );
				var jobModel = new RelevantDateJobModel( job.ID, job.TaskID, job.DocumentTypeID,
					dt.Name, job.Status, job.LastItemIDUpdated, job.ProcessedCount, job.StartTime,
					job.EndTime, job.ElapsedTime, job.Flags );

				if (job.Status == RelevantDateJobStatus.Active ||
					job.Status == RelevantDateJobStatus.Suspended )
				{
					// The duplicate check keeps DocumentTypes unique when several running jobs
					// share a document type.
					if (!docTypes.Any( dt2 => dt2.ID == job.DocumentTypeID ))
						docTypes.Add( new ProcessingDocumentTypeModel( dt.ID, dt.Name, 
							dt.DocumentTypeGroupID, (long)job.Status ));
				}

				var steps = new RelevantDateJobStepListModel();
				foreach (var step in job.GetJobSteps().Where( x => x.StepType != RelevantDateJobStepType.Initiator ) )
				{
					var valueString = string.Empty;
					switch (step.StepType)
					{
						case RelevantDateJobStepType.DocumentDate:
						default:
							valueString = Strings.GetString( "STR_RC_DOCUMENTDATE" );
							break;
						case RelevantDateJobStepType.KeywordValue:
							var keyword = dt.KeywordTypes.Find( step.KeywordTypeID );
							if (keyword != null)
								valueString = keyword.Name;
							break;
						case RelevantDateJobStepType.DateStored:
							valueString = Strings.GetString( "STR_RC_DATESTORED" );
							break;
						case RelevantDateJobStepType.TimelineDocumentDate:
						case RelevantDateJobStepType.TimelineMax:
						case RelevantDateJobStepType.TimelineMin:
							var ct = ChartMetaDataType.Invalid;
							switch (step.StepType)
							{
								case RelevantDateJobStepType.TimelineDocumentDate:
								default:
									ct = ChartMetaDataType.EventDate;
									break;
								case RelevantDateJobStepType.TimelineMax:
									ct = ChartMetaDataType.EventDateEndDate;
									break;
								case RelevantDateJobStepType.TimelineMin:
									ct = ChartMetaDataType.EventDateAdmissionDate;
									break;
							}

							var cmdt = ChartMetaData.GetChartMetaData( dataSourceName ).Find( (long)ct );
							if (cmdt != null && cmdt.IsChartMetaDataType)
								valueString = cmdt.DisplayName;
							break;
					}

					if (job.Status == RelevantDateJobStatus.Active ||
						job.Status == RelevantDateJobStatus.Suspended)
					{
						// The step type is stored as a long. SetTaskConfiguration casts MethodType
						// back to a step type, so this round-trips on save.
						itemTypeCMD.Add( new ItemTypeXClinicalMetaDataModel(
							job.DocumentTypeID, step.KeywordTypeID,
							Meldanix.Common.Utility.Convert.ConvertToInt64InvariantCulture(step.StepType),
							valueString ) );
					}


					steps.Add( new RelevantDateJobStepModel( step.ID, step.RelevantDateJobID,
						step.StepType, step.KeywordTypeID, step.Status, step.Flags ) );
				}

				jobModel.RelevantDateJobSteps = steps;

				jobList.Add( jobModel );
			}

			// ExistingConfiguration is true whenever any job is stored, even if none of them is
			// running.
			config.ExistingConfiguration = savedJobs.Any();
			config.DocumentTypes = docTypes;
			config.ItemTypeXClinicalMetaData = itemTypeCMD;
			config.RelevantDateJobs = jobList;
		}
	}
}
