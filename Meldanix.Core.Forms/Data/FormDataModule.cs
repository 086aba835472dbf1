/*
 * Exposes form-template operations bound to one Session: listing revisions eligible for form
 * instance update, validating and running that update, and assembling template details. Each
 * public entry point checks its arguments, then verifies license and configuration rights through
 * the session before reading data. The update path runs parameter checks, a license and form-type
 * check, and a comparison of the source revision against its destination revisions. Only when all
 * of these pass does it lock the template, update instances through the data access layer and
 * release the lock. Failures in each phase are rethrown as phase-specific exceptions, which the
 * execution method turns into localized messages.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Holds only the session. Every data access object is created fresh from the session's data
	/// source name, so no query state is shared between methods.
	/// </summary>
	public class FormDataModule : Module
	{
		public FormDataModule( Session session )
		{
			Session = session;
		}

		/// <summary>
		/// Supplies the data source name, the identity used by license checks and the owner of
		/// template locks taken during an update.
		/// </summary>
		public Session Session { get; }

		#region Form Instance Update

		/// <summary>
		/// Gets the available FIU source revision info.
		/// </summary>
		/// <param name="templateID">Template ID to retrieve the FIU source revision info.</param>
		/// <returns>The collection of available FIU source revision info.</returns>
		public IEnumerable<FormRevisionInfo> GetFIUSourceRevisionList( long templateID )
		{
			// Rejects zero or negative IDs before any data access object is created or any query
			// runs.
			Guard.VerifyArgumentGreaterThanZero( templateID, nameof( templateID ) );

			var formDataAccess = GetDataAccess();

			Utility.VerifyLicenseAndConfiguration( Session, formDataAccess, templateID,
				"The current user does not have sufficient privileges to retrieve this type of document." );

			IEnumerable<AggregateDataObject> fiuSourceResults =
				formDataAccess.GetFIUSourceRevisionList( templateID );

			var fiuRevList = new List<FormRevisionInfo>();

			foreach( AggregateDataObject dataObject in fiuSourceResults )
			{
				FormRevisionInfo revision = FormRevisionInfo.ConvertToFormRevisionInfo( dataObject );
				// Each aggregate row carries a SQL count over the instance item number column; a
				// null count becomes 0.
				revision.InstanceCount = dataObject.GetSqlCount( ufforminstance.Columns.ITEMNUM ).GetValueOrDefault();
				fiuRevList.Add( revision );
			}

			return fiuRevList;
		}

		/// <summary>
		/// Gets the available FIU destination revision info.
		/// </summary>
		/// <param name="parameters">The parameters to retrieve the FIU destination revision info.</param>
		/// <returns>The collection of available FIU destination revision info.</returns>
		public IEnumerable<FormRevisionInfo> GetFIUDestinationRevisionList( FIUParameters parameters )
		{
			// Only the base checks run here, so DestinationRevisionID is never examined; the data
			// access picks destinations from the source revision and the update type.
			ValidateFormInstanceUpdateBaseParameters( parameters );

			var formDataAccess = GetDataAccess();

			Utility.VerifyLicenseAndConfiguration( Session, formDataAccess, parameters.TemplateID,
				"The current user does not have sufficient privileges to retrieve this type of document." );

			return formDataAccess.GetFIUDestinationRevionList( parameters.TemplateID,
				parameters.SourceRevisionID, parameters.UpdateType );
		}

		/// <summary>
		/// Validates the form template update.
		/// </summary>
		/// <param name="parameters">The update parameters.</param>
		/// <returns>The validation result.</returns>
		/// <exception cref="FIUValidationFailedException">Any issue while validating the parameters, the license and configuration rights or the logical rules.</exception>
		public FIUValidationResult ValidateFormInstanceUpdate( FIUParameters parameters )
		{
			TraceLogWriter.Write( LogLevel.Information, "Starting validation for Form Instance Update process.", Array.Empty<object>() );

			try
			{
				ValidateFormInstanceUpdateParameters( parameters );

				ValidateCanRunFormInstanceUpdate( parameters.TemplateID );

				// Unlike the execution path, a result whose HasErrors is set is returned rather
				// than thrown, so callers must inspect it themselves.
				return RunValidationFormInstanceUpdate( parameters );
			}
			catch( Exception ex )
			{
				// Every failure, including guard, license and form-type failures, collapses into
				// one FIUValidationFailedException with a fixed message. The original message and
				// stack trace reach only the trace and error viewer logs.
				string errMsg =
					$"An error occurred during validation logic for Form Instance Update process. Message: '{ex.Message}'.";
				TraceLogWriter.Write( LogLevel.Information, errMsg, Array.Empty<object>() );
				ErrorViewerWriter.WriteMessage( LogLevel.Error, errMsg, Array.Empty<object>() );
				ErrorViewerWriter.Write( ex, null, LogLevel.Error );

				throw new FIUValidationFailedException(
					"Failed to run validation logic for Form Instance Update process." );
			}
			finally
			{
				TraceLogWriter.Write( LogLevel.Information, "Validation for Form Instance Update finished.", Array.Empty<object>() );
			}
		}

		private FIUValidationResult RunValidationFormInstanceUpdate( FIUParameters parameters )
		{
			// One repository serves the source load and all destination loads within a single
			// validation run.
			var repository = new FormTemplateRepository( Session );

			TraceLogWriter.Write( LogLevel.Information, "Retrieving source revision.", Array.Empty<object>() );
			var templateToUpdate = RetrieveFormTemplate( repository, parameters.TemplateID, parameters.SourceRevisionID );

			TraceLogWriter.Write( LogLevel.Information, "Retrieving all destination revisions.", Array.Empty<object>() );
			var updatedTemplates = LoadDestinationRevisions( repository, parameters );

			TraceLogWriter.Write( LogLevel.Information, "Comparing the source revision against the destination revisions.", Array.Empty<object>() );

			// Compares the one source template with each destination.
			// ValidateFormInstanceUpdateConfiguration later treats the result's HasErrors flag as
			// fatal.
			return FIUValidation.Validate( Session.DataSourceName, templateToUpdate, updatedTemplates );
		}

		private void ValidateCanRunFormInstanceUpdate( long templateID )
		{
			TraceLogWriter.Write( LogLevel.Information, $"Verifying license and configuration rights for template {templateID}.",
				Array.Empty<object>() );

			UnityFormDataAccess formDataAccess = GetDataAccess();

			Utility.VerifyLicenseAndConfiguration( Session, formDataAccess, templateID,
				"The current user does not have sufficient privileges to retrieve this type of document." );

			(FormType targetType, DataSourceType targetFormType) = formDataAccess.GetFormTypeAndDataSourceType( templateID );

			// The form type and data source type decide eligibility. A template whose data source
			// cannot create documents has no instances to update, so it is refused with
			// InvalidOperationException. Callers wrap this as a license failure or a validation
			// failure.
			bool dataSourceCanHasFormInstances =
				DataSourceTypeTraits.CanCreateDocuments( targetFormType, targetType );

			if( !dataSourceCanHasFormInstances )
			{
				throw new InvalidOperationException(
					$"Form template {templateID} with target type '{targetType}' and form target '{targetFormType}' is not supported by form instance update process." );
			}
		}

		private IEnumerable<UnityForm> LoadDestinationRevisions( FormTemplateRepository repository, FIUParameters parameters )
		{
			TraceLogWriter.Write( LogLevel.Information, $"Retrieving {parameters.UpdateType} revision.", Array.Empty<object>() );

			var retval = new List<UnityForm>();

			// SelectedRevision targets exactly DestinationRevisionID. Every other non-Unknown type
			// asks the data access for the revision IDs that follow from the source revision and
			// the type.
			if( parameters.UpdateType == FormInstanceUpdateType.SelectedRevision )
			{
				retval.Add( RetrieveFormTemplate( repository, parameters.TemplateID, parameters.DestinationRevisionID ) );
			}
			else
			{
				retval.AddRange( LoadRevisions( repository, parameters.TemplateID,
					parameters.SourceRevisionID, parameters.UpdateType ) );
			}

			return retval;
		}

		private IEnumerable<UnityForm> LoadRevisions( FormTemplateRepository repository, long templateID, long revisionID,
			FormInstanceUpdateType updateType )
		{
			var retval = new List<UnityForm>();

			UnityFormDataAccess dataAccess = GetDataAccess();

			// Each returned ID is loaded in turn. An empty ID list yields an empty destination
			// list, and any revision that fails to load aborts the whole list.
			IEnumerable<long> revisionIDs = dataAccess.GetRevisionIDsForFIU( templateID, revisionID, updateType );

			foreach( long currentRevID in revisionIDs )
			{
				retval.Add( RetrieveFormTemplate( repository, templateID, currentRevID ) );
			}

			return retval;
		}

		private static UnityForm RetrieveFormTemplate( FormTemplateRepository repository, long templateID,
			long revisionID )
		{
			TraceLogWriter.Write( LogLevel.Information, $"Retrieving revision {revisionID} for template {templateID}.",
				Array.Empty<object>() );

			UnityForm retval = repository.GetFormTemplateByID( templateID, revisionID, true, true );

			// A missing revision is an error rather than being skipped, so validation never runs
			// against a partial set of templates.
			if( retval == null )
			{
				throw new UnityFormDataException(
					$"Unable to load form template {templateID}, revision {revisionID}." );
			}

			// Any revision loaded through this method, source or destination, is refused when
			// IsDraft is set.
			bool isDraftButNotLatestPublished = retval.IsDraft;

			if( isDraftButNotLatestPublished )
			{
				throw new FormInvalidRevisionTypeException(
					"Form instance update does not support the source revision type to be draft." );
			}

			return retval;
		}

		/// <summary>
		/// Task wrapper for the ExecuteFormInstanceUpdate.
		/// </summary>
		public Task<FIUProgress> ExecuteFormInstanceUpdateAsync( FIUParameters parameters, CancellationToken cancellation,
			IProgress<FIUProgress> progress )
		{
			// The token goes both to RunAsync and into the update itself, where it is passed on to
			// UpdateFormInstances together with the progress reporter.
			return AsyncUtility.RunAsync( () =>
				{
					return ExecuteFormInstanceUpdate( parameters, cancellation, progress );
				},
				cancellation
			);
		}

		/// <summary>
		/// Executes the form template update.
		/// </summary>
		/// <param name="parameters">The update parameters.</param>
		/// <returns>The FIUProgress containing a Summary of the process and details in case of error.</returns>
		/// <exception cref="OperationCanceledException">The update process has been cancelled.</exception>
		/// <exception cref="FormInstanceUpdateFailed">Any other issue while the update process is running, with a localized message.</exception>
		private FIUProgress ExecuteFormInstanceUpdate( FIUParameters parameters, CancellationToken cancellation, IProgress<FIUProgress> progress )
		{
			TraceLogWriter.Write( LogLevel.Information, "Starting Form Instance Update process.", Array.Empty<object>() );

			FIUProgress retval = null;

			try
			{
				// Validation runs again here, independently of any earlier
				// ValidateFormInstanceUpdate call, so anything that changed between the two calls
				// is rechecked before the template is locked.
				ValidateFormInstanceUpdateConfiguration( parameters );

				retval = ExecuteFormInstanceUpdateCore( parameters, cancellation, progress );

				return retval;
			}
			catch( OperationCanceledException ex )
			{
				// Cancellation is logged but rethrown unchanged, so callers can tell it apart from
				// failures. This clause must stay ahead of the general Exception clause, or
				// cancellation would be wrapped as a generic failure.
				LogException( ex );
				throw;
			}
			catch( FUITemplateLockedOtherUserFailed ex )
			{
				// The template is lock by some other user.
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_LOCK_DIFF_USER" );
				// Each FUI exception maps to its own localized string. The thrown
				// FormInstanceUpdateFailed carries only that message, and the details stay in the
				// error viewer log. These specific clauses must come before the catch-all.
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			catch( FUITemplateLockedSameUserDifferentSession ex )
			{
				// The template is lock by the SAME user but NOT the same session.
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_LOCK_CURRENT_USER_DIFF_SESSION" );
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			catch( FUITemplateLockedSameUserSameSession ex )
			{
				// The template is already lock by the same user.
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_LOCK_CURRENT_USER" );
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			catch( FUITemplateLockedGeneric ex )
			{
				// Something went very wrong while trying to lock the template.
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_LOCK_GENERIC" );
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			catch( FUIParameterValidationFailed ex )
			{
				// There is a validation error in the parameters (null, wrong value, etc).
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_PARAMETERS" );
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			catch( FUILicenseValidationFailed ex )
			{
				// The license and configuration checks failed or the form type is not supported.
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_LICENSE" );
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			catch( FUILogicalValidationFailed ex )
			{
				// There is a validation error with the logic (mismatched ODM fields, required fields added, etc).
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_LOGICAL_VALIDATION" );
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			catch( Exception ex )
			{
				// Something went very wrong running the update process.
				string message = Strings.GetString( "STR_FORMS_FIU_FAILED_GENERIC" );
				// Covers anything not classified above, such as an exception from
				// UpdateFormInstances or from unlocking in the core method's finally block.
				LogException( ex );
				throw new FormInstanceUpdateFailed( message );
			}
			finally
			{
				TraceLogWriter.Write( LogLevel.Information, "Form Instance Update process finished.", Array.Empty<object>() );
			}
		}

		private static void LogException( Exception e )
		{
			// Writes both a summary line and the full exception, so a localized failure message
			// shown to users can be traced back to its cause.
			ErrorViewerWriter.WriteMessage( LogLevel.Error,
				$"An error occurred while executing the Form Instance Update process. Message: '{e.Message}'." );
			ErrorViewerWriter.Write( e, null, LogLevel.Error );
		}

		private void ValidateFormInstanceUpdateConfiguration( FIUParameters parameters )
		{
			try
			{
				// Each phase is wrapped so that its failure becomes the category exception
				// ExecuteFormInstanceUpdate maps to a message, with the original kept as the inner
				// exception. The order matters: the license check relies on a validated
				// TemplateID, and the comparison relies on the template being eligible.
				ValidateFormInstanceUpdateParameters( parameters );
			}
			catch( Exception ex )
			{
				throw new FUIParameterValidationFailed( ex.Message, ex );
			}

			try
			{
				ValidateCanRunFormInstanceUpdate( parameters.TemplateID );
			}
			catch( Exception ex )
			{
				throw new FUILicenseValidationFailed( ex.Message, ex );
			}

			FIUValidationResult result;

			try
			{
				result = RunValidationFormInstanceUpdate( parameters );
			}
			catch( Exception ex )
			{
				throw new FUILogicalValidationFailed( ex.Message, ex );
			}

			// Errors in the comparison result block the update. This check sits outside the try,
			// so its own FUILogicalValidationFailed is not wrapped a second time.
			if( result.HasErrors )
			{
				string msg = $"The validation result for template {parameters.TemplateID}, source revision ID {parameters.SourceRevisionID} contains errors. " +
				             $"No instances updated.";

				TraceLogWriter.Write( LogLevel.Information, msg, Array.Empty<object>() );
				throw new FUILogicalValidationFailed( msg );
			}
		}

		private FIUProgress ExecuteFormInstanceUpdateCore( FIUParameters parameters, CancellationToken cancellation,
			IProgress<FIUProgress> progress )
		{
			FIUProgress retval = null;

			// Locking happens before the try. If BeginRunUpdate throws, EndRunUpdate is not
			// called, so any existing lock is left untouched. Once the lock is taken, the finally
			// block unlocks even when the update fails or is cancelled.
			BeginRunUpdate( parameters.TemplateID );

			try
			{
				TraceLogWriter.Write( LogLevel.Information,
					$"Updating form instances that have a revision of {parameters.SourceRevisionID}, using {parameters.UpdateType} revision update type, for template ID {parameters.TemplateID}.",
					Array.Empty<object>() );

				// Cancellation and progress are passed straight to UpdateFormInstances, and
				// whatever FIUProgress it produces is returned.
				retval = GetDataAccess().UpdateFormInstances( Session, parameters, cancellation, progress );
			}
			finally
			{
				EndRunUpdate( parameters.TemplateID );
			}

			return retval;
		}

		private void BeginRunUpdate( long templateID )
		{
			TraceLogWriter.Write( LogLevel.Information, $"Locking form template {templateID}.", Array.Empty<object>() );

			// A failed attempt is classified by LockStatus: locked by another user, locked by the
			// same user in another session, or anything else as generic.
			if( !Utility.TryLockFormTemplate( Session, templateID, out LockableItem lockInfo ) )
			{
				// FAILED TO LOCK! So throw...

				if( lockInfo.LockStatus == LockStatus.LockedByOtherUser )
				{
					throw new FUITemplateLockedOtherUserFailed(
						$"Unable to retrieve the lock for template {templateID}. Lock status: {lockInfo.LockStatus}." );
				}

				if( lockInfo.LockStatus == LockStatus.LockedByCurrentUserFromDifferentSession )
				{
					throw new FUITemplateLockedSameUserDifferentSession(
						$"Unable to retrieve the lock for template {templateID}. Lock status: {lockInfo.LockStatus}." );
				}

				throw new FUITemplateLockedGeneric(
					$"Unable to retrieve the lock for template {templateID}. Lock status: {lockInfo.LockStatus}." );
			}

			// Even a successful attempt is refused when the status reports LockedByCurrentUser.
			// Because this throw happens before the core method's try, no unlock follows it.
			if( lockInfo.LockStatus == LockStatus.LockedByCurrentUser )
			{
				throw new FUITemplateLockedSameUserSameSession(
					"The template is already locked by the same user, which is not permitted by the form instance update process." );
			}
		}

		private void EndRunUpdate( long templateID )
		{
			TraceLogWriter.Write( LogLevel.Information, $"Unlocking form template {templateID}.", Array.Empty<object>() );
			// Runs only from the finally block in ExecuteFormInstanceUpdateCore, which means
			// BeginRunUpdate has already succeeded.
			Utility.UnlockFormTemplate( Session, templateID );
		}

		private static void ValidateFormInstanceUpdateParameters( FIUParameters parameters )
		{
			TraceLogWriter.Write( LogLevel.Information, "Validating form instance update parameters.", Array.Empty<object>() );

			// A null parameters object fails here, before the logging below reads its properties.
			Guard.VerifyArgumentNotNull( parameters, nameof( parameters ) );

			TraceLogWriter.Write( LogLevel.Information, "Parameters to verify: " +
			                                     $"template ID '{parameters.TemplateID}', " +
			                                     $"source revision ID '{parameters.SourceRevisionID}', " +
			                                     $"update type '{parameters.UpdateType}', " +
			                                     $"destination revision ID '{parameters.DestinationRevisionID}'.", Array.Empty<object>() );

			ValidateFormInstanceUpdateBaseParameters( parameters );

			// Only SelectedRevision uses DestinationRevisionID. For example, source 4 with
			// destination 4 throws InvalidConfigurationException, while destination 0 fails the
			// guard first.
			if( parameters.UpdateType == FormInstanceUpdateType.SelectedRevision )
			{
				Guard.VerifyArgumentGreaterThanZero( parameters.DestinationRevisionID, nameof( parameters.DestinationRevisionID ) );

				if( parameters.SourceRevisionID == parameters.DestinationRevisionID )
				{
					throw new InvalidConfigurationException(
						$"The source and destination revisions for template '{parameters.TemplateID}' must be different. They both are {parameters.SourceRevisionID}." );
				}
			}
		}

		private static void ValidateFormInstanceUpdateBaseParameters( FIUParameters parameters )
		{
			// Shared by destination listing and full validation: both IDs must be positive and
			// UpdateType must not be Unknown. These checks read properties without a null check of
			// their own.
			Guard.VerifyArgumentGreaterThanZero( parameters.TemplateID, nameof( parameters.TemplateID ) );
			Guard.VerifyArgumentGreaterThanZero( parameters.SourceRevisionID, nameof( parameters.SourceRevisionID ) );

			Guard.VerifyArgumentNotTrue( parameters.UpdateType == FormInstanceUpdateType.Unknown, nameof( parameters.UpdateType ) );
		}

		#endregion

		#region Form Template Details

		/// <summary>
		/// Gets the template details of the provided template ID.
		/// </summary>
		/// <param name="templateID">Template ID to retrieve the template details </param>
		/// <returns>The template details.</returns>
		public TemplateDetails GetTemplateDetails( long templateID )
		{
			Guard.VerifyArgumentGreaterThanZero( templateID, nameof( templateID ) );

			var dataAccess = GetDataAccess();

			Utility.VerifyLicenseAndConfiguration( Session, dataAccess, templateID,
				"The current user does not have sufficient privileges to retrieve this type of document." );

			var templateDetails = dataAccess.GetForm( templateID, true );

			TemplateDetails templateDetail = TemplateDetails.Create( templateDetails );
			// RevisionCount is the highest revision number. SetCreatedAndModifiedInformation uses
			// it as the upper bound of its query, so it must be set before that call.
			templateDetail.RevisionCount = dataAccess.GetMaxRevisionNum( templateID );

			SetCreatedAndModifiedInformation( dataAccess, templateDetail, templateID );

			// Each count is queried only when the data source and form type support it; otherwise
			// the property keeps whatever TemplateDetails.Create gave it.
			bool shouldCalculateFormInstanceCount =
				DataSourceTypeTraits.CanCreateDocuments( templateDetail.DataSourceType, templateDetail.FormType );

			if( shouldCalculateFormInstanceCount )
			{
				templateDetail.FormInstanceCount = dataAccess.GetFormInstanceCount( templateID );
			}

			bool shouldCalculateIntegrationsCount =
				DataSourceTypeTraits.SupportsIntegrations( templateDetail.DataSourceType, templateDetail.FormType );

			if( shouldCalculateIntegrationsCount )
			{
				templateDetail.FormIntegrationsCount = dataAccess.GetFormIntegrationsCount( templateID );
			}

			// User group names are loaded only when visibility is supported and creation is
			// restricted; otherwise RestrictOnCreateUserGroups is not replaced here.
			bool shouldCalculateCreateUserGroups =
				DataSourceTypeTraits.SupportsFormVisibility( templateDetail.DataSourceType, templateDetail.FormType ) &&
				templateDetail.RestrictOnCreate;

			if( shouldCalculateCreateUserGroups )
			{
				templateDetail.RestrictOnCreateUserGroups = new List<string>();

				foreach( usergroup group in dataAccess.GetRestrictedUserGroupsName( templateID ) )
				{
					templateDetail.RestrictOnCreateUserGroups.Add( group.usergroupname );
				}
			}

			return templateDetail;
		}

		private void SetCreatedAndModifiedInformation( UnityFormDataAccess dataAccess, TemplateDetails details, long templateID )
		{
			// Requests revisions 1 through RevisionCount, each row pairing the revision with its
			// user account.
			IEnumerable<AggregateDataObject> values =
				dataAccess.GetCreatedAndModifiedInformation( templateID, 1, details.RevisionCount );

			foreach( AggregateDataObject obj in values )
			{
				ufformrev revision = obj.GetDataObject<ufformrev>();
				useraccount userAccount = obj.GetDataObject<useraccount>();

				// Revision 1 supplies the creation info. Modified info comes from any later
				// revision, with the last one enumerated winning, or from revision 1 when it is
				// the only one. For example, RevisionCount 1 sets both pairs from revision 1,
				// while RevisionCount 3 with rows 1, 2, 3 takes created from 1 and modified from
				// 3.
				if( revision.formrevnum == 1 )
				{
					details.DateCreated = revision.lastmodifieddate;
					details.CreatedBy = userAccount.username;
				}

				if( details.RevisionCount == 1 || revision.formrevnum > 1 )
				{
					details.DateModified = revision.lastmodifieddate;
					details.ModifiedBy = userAccount.username;
				}
			}
		}

		#endregion

		private UnityFormDataAccess GetDataAccess()
		{
			// Builds a new instance on each call, bound to the session's data source name.
			return new UnityFormDataAccess( Session.DataSourceName );
		}
	}
}
