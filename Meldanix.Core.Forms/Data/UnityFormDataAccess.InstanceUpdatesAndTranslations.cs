/*
 * Moves stored form instances from one template revision to another (form instance update), and
 * reads and writes the translation tables of form templates. UpdateFormInstances is the driver. It
 * queries the instances for the chosen update type, reports a progress object and inserts a
 * uffiulog header row. It then locks each instance's document and rewrites its revision numbers
 * while logging per item. Afterwards it stores a verification report and closes the header row
 * with final counts. The translation methods set translation flags, read translation rows grouped
 * by string, and apply a change set of strings, references, deletions and locales in one
 * transaction scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Datalogics.PDFL;
using Meldanix.Common;
using Meldanix.Common.Core.UnityForms.VerificationReports;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Meldanix.Core.Forms.Data.UnityFormDataAccess;

namespace Meldanix.Core.Forms.Data
{

	public partial class UnityFormDataAccess : Meldanix.Data.Legacy.DataAccessBase, IUnityFormDataAccess
	{
		// Get a list of objects of the restricted type for the specified form
		public Meldanix.Data.Legacy.DataObjectList<usergroup> GetRestrictedUserGroupsName(long formnum)
		{
			// Runs the prebuilt query on a fresh data operation with formnum as its only parameter
			// and returns the rows as usergroup objects.
			return GetRestrictedUserGroupsNameQuery.ExecuteList<usergroup>(NewDataOperation(), formnum);
		}

		/// <summary>
		/// Gets the distinct collection of UFF Rev Nums for the given formnum.
		/// </summary>
		/// <param name="formnum">The UF Form number to get the list of.</param>
		/// <returns>A list of rev nums for the given formnum.</returns>
		public IEnumerable<AggregateDataObject> GetFIUSourceRevisionList(long formnum)
		{
			return GetFIUSourceRevisionListQuery.ExecuteList(NewDataOperation(), formnum);
		}

		/// <summary>
		/// Chooses one of three queries by update type. Any other value leaves revisions null, so
		/// the caller gets null rather than an empty sequence.
		/// </summary>
		public IEnumerable<FormRevisionInfo> GetFIUDestinationRevionList(long formnum, long revisionID, FormInstanceUpdateType updateType)
		{
			IEnumerable<FormRevisionInfo> revisions = null;
			if (updateType == FormInstanceUpdateType.Specific)
			{
				// Specific rows are converted one to one; Select is deferred, so the conversion
				// runs only when the caller enumerates.
				revisions = GetFIUSpecificRevisionListQuery.ExecuteList(NewDataOperation(), formnum, revisionID).Select(row => FormRevisionInfo.ConvertToFormRevisionInfo(row));
			}
			else if (updateType == FormInstanceUpdateType.Previous)
			{
				// Previous and Original rows go through the converter below, which merges rows
				// whose revision reads as 0.
				var aggregateData = GetFIUPreviousRevisionListQuery.ExecuteList(NewDataOperation(), formnum, revisionID);
				revisions = ConvertPreviousAndOriginalRevisionToFormRevisionInfo(aggregateData, updateType, formnum, revisionID);
			}
			else if (updateType == FormInstanceUpdateType.Original)
			{
				var aggregateData = GetFIUOriginalRevisionListQuery.ExecuteList(NewDataOperation(), formnum, revisionID);
				revisions = ConvertPreviousAndOriginalRevisionToFormRevisionInfo(aggregateData, updateType, formnum, revisionID);
			}

			return revisions;
		}

		/// <summary>
		/// Keeps rows with a nonzero revision in query order and folds every zero-revision row into
		/// one entry appended last. Example: rows (5, count 3), (0, count 0), (0, count 2). The
		/// second row has count 0, so FixAndGetNullReferences runs and returns, say, 4. The third
		/// row adds 2, and the result is [(5,3), (0,6)].
		/// </summary>
		private IEnumerable<FormRevisionInfo> ConvertPreviousAndOriginalRevisionToFormRevisionInfo(IEnumerable<AggregateDataObject> revisions, FormInstanceUpdateType updateType, long formnum, long revisionID)
		{
			List<FormRevisionInfo> listOfFormRevisionInfos = new List<FormRevisionInfo>();
			FormRevisionInfo nullRevision = null;
			foreach(var row in revisions)
			{
				var instance = row.GetDataObject<ufforminstance>();
				var revisionInfo = new FormRevisionInfo();
				if(updateType == FormInstanceUpdateType.Previous)
				{
					revisionInfo.RevNum = instance.prevformrevnum;
					// GetValueOrDefault turns a missing count into 0, and a count of 0 is what
					// triggers the fix-up query below.
					revisionInfo.InstanceCount = row.GetSqlCount(ufforminstance.Columns.PREVFORMREVNUM).GetValueOrDefault();
				}
				else
				{
					revisionInfo.RevNum = instance.origformrevnum;
					revisionInfo.InstanceCount = row.GetSqlCount(ufforminstance.Columns.ORIGFORMREVNUM).GetValueOrDefault();
				}
				if (revisionInfo.RevNum == 0)
				{
					// We found a null revision. Let's take this opportunity to fix it up before reporting its count.
					if (revisionInfo.InstanceCount == 0) // Correct a sql perf hack.
						revisionInfo.InstanceCount = FixAndGetNullReferences(formnum, revisionID, updateType);
					// The first zero-revision row becomes the shared entry; later ones only add
					// their counts to it.
					if (nullRevision == null)
						nullRevision = revisionInfo;
					else
						nullRevision.InstanceCount += revisionInfo.InstanceCount;
				}
				else
				{
					listOfFormRevisionInfos.Add(revisionInfo);
				}
			}
			
			// Appending after the loop puts the zero-revision entry at the end of the list.
			if (nullRevision != null)
				listOfFormRevisionInfos.Add(nullRevision);
			return listOfFormRevisionInfos;
		}

		/// <summary>
		/// Executes the update query that matches the update type and returns the count its Execute
		/// gives back. The caller uses that count as the instance count of the zero revision. The
		/// Specific type, or any other value, throws a plain Exception.
		/// </summary>
		private long FixAndGetNullReferences(long formnum, long revisionID, FormInstanceUpdateType updateType)
		{
			long count = 0;
			if (updateType == FormInstanceUpdateType.Previous)
				count = SetNullPreviousRevisionToZero.Execute(NewDataOperation(), formnum, revisionID);
			else if (updateType == FormInstanceUpdateType.Original)
				count = SetNullOriginalRevisionToZero.Execute(NewDataOperation(), formnum, revisionID);
			else
				throw new Exception("This method should only be called for Previous or Original FIUs");
			return count;
		}

		/// <summary>
		/// Returns the origformrevnum or prevformrevnum of each instance row the matching query
		/// yields. The sequence is lazy and not de-duplicated here. Specific and other types throw
		/// UnityFormDataException.
		/// </summary>
		public IEnumerable<long> GetRevisionIDsForFIU(long templateID, long revisionID, FormInstanceUpdateType updateType)
		{
			IEnumerable<long> revisionIDs;
			if (updateType == FormInstanceUpdateType.Original)
			{
				revisionIDs = GetRevisionIDsForFIUOriginalRevisionQuery.ExecuteList<ufforminstance>(NewDataOperation(), templateID, revisionID)
				                                                       .Select((p) => p.origformrevnum);
			}
			else if (updateType == FormInstanceUpdateType.Previous)
			{
				revisionIDs = GetRevisionIDsForFIUPreviousRevisionQuery.ExecuteList<ufforminstance>(NewDataOperation(), templateID, revisionID)
				                                                       .Select((p) => p.prevformrevnum);
			}
			else
			{
				throw new UnityFormDataException($"The update type specified, {updateType} is not supported by Form Instance Update.");
			}
			return revisionIDs;
		}

		/// <summary>
		/// The instance query runs first so its count can seed both the progress object and the log
		/// row. createdOn is read once from the data source clock, so every item of the run shares
		/// that timestamp.
		/// </summary>
		public FIUProgress UpdateFormInstances(Meldanix.Core.Session session, FIUParameters parameters, CancellationToken cancellation, IProgress<FIUProgress> progress)
		{
			var itemsToUpdate = GetInstancesToBeUpdated(parameters);
			long formsToUpdateCount = itemsToUpdate.Count();
			long userID = session.User.ID;
			DateTime createdOn = DataSource.GetDataSourceTime(DataSourceName);
			// Progress is reported once here; later counter changes mutate the same object instead
			// of reporting again.
			var fiuProgress = CreateAndAttachProgress(progress, formsToUpdateCount);
			// The header row is inserted before the loop because each item log needs its
			// uffiulognum.
			var uffiulog = CreateAndInsertUFFIULog(parameters, userID, createdOn, formsToUpdateCount);
			var verificationReport = FIUVerificationReport.StartReport(parameters);
			TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Information, $"Updating all form instances. Total number of instances to be updated: {formsToUpdateCount}.");
			foreach (var item in itemsToUpdate)
			{
				// Cancellation is checked only between instances, so an instance already being
				// updated always finishes.
				if (cancellation.IsCancellationRequested)
				{
					verificationReport.AddErrorToReportSummary(Strings.GetString("STR_UC_FORMS_FIU_CANCELLED"));
					break;
				}
				// Per-instance exceptions are caught inside this call, so one failing instance
				// does not stop the loop.
				UpdateFormInstance(session, item, verificationReport, fiuProgress, parameters, userID, createdOn, uffiulog.uffiulognum);
			}
			var document = StoreVerificationReport(verificationReport, session);
			UpdateProgressWithVerificationReportInformation(session, document, fiuProgress);
			// The status flag depends only on cancellation: a run that was not cancelled is marked
			// Complete even when FormsFailed is above zero.
			UpdateUFFIULog(uffiulog, fiuProgress, document, !cancellation.IsCancellationRequested);
			// The report and log are written before this throw, so a cancelled run still leaves a
			// closed log row and a report; the caller then gets OperationCanceledException instead
			// of the progress.
			if (cancellation.IsCancellationRequested)
			{
				cancellation.ThrowIfCancellationRequested();
			}
			return fiuProgress;
		}

		/// <summary>
		/// Encodes the report outcome in ReportID. It holds the document ID when the user may
		/// retrieve that document type, 0 when they may not, and -1 when no report document was
		/// created.
		/// </summary>
		private void UpdateProgressWithVerificationReportInformation(Meldanix.Core.Session session, Meldanix.Core.Document document, FIUProgress progress)
		{
			if (document != null)
			{
				if (User.GetDocumentTypePrivileges(session, DocumentPrivilege.Retrieve, document.DocumentTypeID))
				{
					progress.ReportID = document.ID;
				}
				else
				{
					progress.ReportID = 0; // The User does not have permission to retrieve the document type of the report.
				}
			}
			else
			{
				progress.ReportID = -1;
			}
		}

		private void UpdateFormInstance(Meldanix.Core.Session session, AggregateDataObject item, FIUVerificationReport verificationReport, FIUProgress fiuProgress, FIUParameters parameters, long userID, DateTime createdOn, long uffiulognum)
		{
			var instance = item.GetDataObject<ufforminstance>();
			// Both revision IDs are computed before the try block so the catch block can include
			// the destination in its error entries.
			long destinationRevisionID = GetDestinationRevisionID(instance, parameters.UpdateType, parameters.DestinationRevisionID);
			long originalRevisionID = GetOriginalRevisionID(instance, parameters.SourceRevisionID);
			try
			{
				// Query security checks are overridden only inside this using block, which covers
				// loading, locking and updating the document.
				using (session.Security.OverrideDocumentQuerySecurityChecks())
				{
					bool isLocked = false;
					Meldanix.Core.Document document = Meldanix.Core.Document.FromID(session, instance.itemnum);
					try
					{
						document.Lock(Meldanix.LockTypes.Exclusive);
						// isLocked is set only after Lock returns, so the finally block never
						// unlocks a document whose lock attempt threw.
						isLocked = true;
						// The revision change and its item log commit in their own transaction
						// before the form field log entry is saved separately.
						UpdateFormInstance(parameters.TemplateID, parameters.SourceRevisionID, destinationRevisionID, originalRevisionID, instance.itemnum, userID, createdOn, uffiulognum);
						CreateAndInsertUFLog(session, parameters.TemplateID, parameters.SourceRevisionID, destinationRevisionID, instance.itemnum, createdOn);
						fiuProgress.FormsUpdated++;
						verificationReport.AddSuccessfulUpdate(destinationRevisionID);
					}
					finally
					{
						if (isLocked)
						{
							document.Unlock(Meldanix.LockTypes.Exclusive);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any exception, from loading, locking, the update or the logging, counts the
				// instance as failed and adds it to the report summary.
				fiuProgress.FormsFailed++;
				verificationReport.AddErrorToReportSummary(instance.itemnum, parameters.TemplateID, parameters.SourceRevisionID, destinationRevisionID);
				TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Error, Strings.GetString("STR_UC_FORMS_FIU_UPDATE_FAILED_INSTANCE", instance.itemnum, parameters.TemplateID, parameters.SourceRevisionID, destinationRevisionID));
				ErrorViewerWriter.Write(e);
			}
		}

		/// <summary>
		/// Writes the item log and the instance's new revision IDs inside one transaction scope;
		/// Commit is reached only if both calls return.
		/// </summary>
		private void UpdateFormInstance(long templateID, long revisionID, long newRevisionID, long originalRevisionID, long itemnum, long userID, DateTime createdOn, long uffiulognum)
		{
			using (TransactionScope scope = ObtainTransactionScope())
			{
				CreateAndInsertUFFIUItemLog(uffiulognum, itemnum, revisionID, newRevisionID);
				// Sets the instance's current revision to newRevisionID and its original revision
				// to originalRevisionID. The original may be the source revision supplied by
				// GetOriginalRevisionID.
				UpdateFormInstanceRevisionIDs.Execute(NewDataOperation(), newRevisionID, originalRevisionID, itemnum);
				scope.Commit();
			}
		}

		private void CreateAndInsertUFLog(Meldanix.Core.Session session, long templateID, long revisionID, long newRevisionID, long itemnum, DateTime createdOn)
		{
			// The old and new revision numbers are formatted with the invariant culture, so the
			// stored text does not depend on the server's culture.
			var log = FormFieldLogEntry.CreateEntry(session, Common.Forms.Actions.ModifyingFormTemplate, templateID, revisionID, itemnum, createdOn, 
				revisionID.ToString(System.Globalization.CultureInfo.InvariantCulture),
				newRevisionID.ToString(System.Globalization.CultureInfo.InvariantCulture));
			log.Save();
		}

		private void CreateAndInsertUFFIUItemLog(long uffiulognum, long itemnum, long revisionID, long newRevisionID)
		{
			var log = new uffiuitemlog();
			log.uffiulognum = uffiulognum;
			log.itemnum = itemnum;
			log.fromformrevnum = revisionID;
			log.toformrevnum = newRevisionID;
			NewDataOperation().Insert<uffiuitemlog>(log);
		}

		/// <summary>
		/// Builds the run's header row with status InProgress. itemnum stays -1 until a report
		/// document ID is known.
		/// </summary>
		private uffiulog CreateAndInsertUFFIULog(FIUParameters parameters, long userID, DateTime createdOn, long formsToUpdatedCount)
		{
			var log = new uffiulog();
			log.updatetype = (long)parameters.UpdateType;
			log.ufformnum = parameters.TemplateID;
			log.formrevnum = parameters.SourceRevisionID;
			log.updatestatus = Convert.ToInt64(UFFiuLogStatus.InProgress);
			log.formstoupdate = formsToUpdatedCount;
			log.itemnum = -1;
			//uffiulog.startdate and uffiulog.enddate is the datetime when the update was started, which was passed to the DAL method
			log.startdate = createdOn;
			log.enddate = createdOn;
			log.usernum = userID;
			log.flags = 0;
			log.parentuffiulognum = 0;
			// A target revision is recorded only for Specific updates. For Previous and Original,
			// each instance's destination comes from its own row.
			if(parameters.UpdateType == FormInstanceUpdateType.Specific)
			{
				log.targetformrevnum = parameters.DestinationRevisionID;
			}

			NewDataOperation().Insert<uffiulog>(log);
			return log;
		}

		/// <summary>
		/// Closes the header row with the final counters and an end time from the data source
		/// clock. Status is Complete or CompleteWithErrors depending on isSuccess.
		/// </summary>
		private void UpdateUFFIULog(uffiulog log, FIUProgress progress, Meldanix.Core.Document document, bool isSuccess)
		{
			log.formsupdated = progress.FormsUpdated;
			log.formsfailed = progress.FormsFailed;
			log.enddate = DataSource.GetDataSourceTime(DataSourceName);
			var status = isSuccess ? UFFiuLogStatus.Complete : UFFiuLogStatus.CompleteWithErrors;
			log.updatestatus = Convert.ToInt64(status);
			// Without a report document, itemnum keeps the -1 written at insert time.
			if (document != null)
			{
				log.itemnum = document.ID;
			}
			NewDataOperation().Update<uffiulog>(log);
		}

		/// <summary>
		/// Example: an instance with origformrevnum 0 updated from source revision 7 gets 7 as its
		/// original revision, which the update then persists.
		/// </summary>
		private long GetOriginalRevisionID(ufforminstance instance, long sourceRevisionID)
		{
			long originalRevisionID = instance.origformrevnum;
			if (originalRevisionID == 0)
			{
				//If the original revision id was null, set the original revision (we are fixing up the data as we go)
				//this should only happen when the first FIU occurs on a template - we didn't fix it up because the revision numbers
				//stayed the same.
				originalRevisionID = sourceRevisionID; 
			}
			return originalRevisionID;
		}

		/// <summary>
		/// Report is called with the object that the loop later mutates, so observers holding it
		/// see the counters change.
		/// </summary>
		private FIUProgress CreateAndAttachProgress(IProgress<FIUProgress> progress, long formsToBeUpdatedCount)
		{
			var fiuProgress = new FIUProgress(formsToBeUpdatedCount);
			progress.Report(fiuProgress);
			return fiuProgress;
		}

		/// <summary>
		/// For Specific every instance goes to the same revision. For Previous and Original each
		/// goes to the revision stored on its own row. An unrecognized type yields 0.
		/// </summary>
		private long GetDestinationRevisionID(ufforminstance instance, FormInstanceUpdateType updateType, long specificRevisionID)
		{
			long destinationRevisionID = 0;
			if (updateType == FormInstanceUpdateType.Specific)
			{
				destinationRevisionID = specificRevisionID;
			}
			else if (updateType == FormInstanceUpdateType.Previous)
			{
				destinationRevisionID = instance.prevformrevnum;
			}
			else if (updateType == FormInstanceUpdateType.Original)
			{
				destinationRevisionID = instance.origformrevnum;
			}
			return destinationRevisionID;
		}

		/// <summary>
		/// The Original and Previous queries take the source revision twice before the template ID,
		/// while the Specific query takes it once. Unsupported types throw NotImplementedException.
		/// </summary>
		private IEnumerable<AggregateDataObject> GetInstancesToBeUpdated(FIUParameters parameters)
		{
			TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Information, "Retrieving form instances to update.");
			IEnumerable<AggregateDataObject> query;
			if (parameters.UpdateType == FormInstanceUpdateType.Specific)
			{
				query = GetInstanceIDsForSpecificRevisionUpdateQuery.ExecuteList(NewDataOperation(), parameters.SourceRevisionID, parameters.TemplateID);
			}
			else if (parameters.UpdateType == FormInstanceUpdateType.Original)
			{
				query = GetInstanceIDsForOriginalRevisionUpdateQuery.ExecuteList(NewDataOperation(), parameters.SourceRevisionID,
					parameters.SourceRevisionID, parameters.TemplateID);
			}
			else if (parameters.UpdateType == FormInstanceUpdateType.Previous)
			{
				query = GetInstanceIDsForPreviousRevisionUpdateQuery.ExecuteList(NewDataOperation(),
					parameters.SourceRevisionID, parameters.SourceRevisionID, parameters.TemplateID);
			}
			else
			{
				throw new NotImplementedException($"Form Instance Update does not support update type of {parameters.UpdateType}");
			}
			return query;
		}
		
		/// <summary>
		/// Any exception from report creation is logged and swallowed, and null is returned.
		/// Callers map that null to ReportID -1 and leave the log row's itemnum at -1.
		/// </summary>
		private Meldanix.Core.Document StoreVerificationReport(FIUVerificationReport verificationReport, Meldanix.Core.Session session)
		{
			Meldanix.Core.Document document = null;
			try
			{
				document = FIUVerificationReportUtility.CreateOnBaseDocument(verificationReport, session);
			}
			catch (Exception e)
			{
				TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Error, $"An error occurred while generating the verification report. Message: '{e.Message}'.");
				ErrorViewerWriter.Write(e);
				// Allow the FIU process to succeed, even if there was an error creating the report.
			}
			return document;
		}

		/// <summary>
		/// Processes all template changes inside one transaction scope. A template without an
		/// active form row throws before Commit is reached.
		/// </summary>
		public void UpdateTranslationSettings(IEnumerable<TranslationSettingsChange> changes)
		{
			using (TransactionScope scope = ObtainTransactionScope())
			{
				foreach (var change in changes)
				{
					DataOperation dataOperation = NewDataOperation();
					ufform form = GetActiveFormByFormIDQuery.Execute<ufform>(dataOperation, change.TemplateId);
					if (form == null)
					{
						throw new UnityFormDataException($"Failed to retrieve row for form template {change.TemplateId}.");
					}

					// Sets or clears the DoesUseTranslationFeature bit in the existing flags,
					// leaving the other bits as they were.
					long flags = FlagUtility.SetFlag(form.flags, UnityFormFlags.DoesUseTranslationFeature, change.IsTranslated);
					// Turning translation off writes only the flags; turning it on also writes the
					// primary locale and its name.
					if (!change.IsTranslated)
					{
						UpdateFlagsForFormQuery.Execute(dataOperation, flags, change.TemplateId);
					}
					else
					{
						UpdateTranslationSettingsForFormQuery.Execute(dataOperation, flags, change.PrimaryLocale, change.PrimaryLocaleName, change.TemplateId);
					}
				}

				scope.Commit();
			}
		}
		
		public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormAndLanguage(long formId, long languageId)
		{
			var groupedResults = GetTranslationTableByFormAndLanguageQuery.ExecuteList(NewDataOperation(), formId, languageId);
			return GroupTranslationData(groupedResults);
		}

		/// <summary>
		/// Groups rows by ufstringnum. The first row of each group supplies the ufstring, and every
		/// row adds its ufstringref. Example: rows (s1,r1), (s1,r2), (s2,r3) become [(s1,[r1,r2]),
		/// (s2,[r3])], with groups kept in first-seen order.
		/// </summary>
		private static IList<Tuple<ufstring, IList<ufstringref>>> GroupTranslationData(IEnumerable<AggregateDataObject> data)
		{
			var groupedResults = data.GroupBy(
				keyItem => keyItem.GetDataObject<ufstring>().ufstringnum,
				(unusedKey, groupedItems) =>
				{
					var stringResult = groupedItems.First().GetDataObject<ufstring>();
					var referenceResults = new List<ufstringref>();
					foreach (var item in groupedItems)
					{
						referenceResults.Add(item.GetDataObject<ufstringref>());
					}
					return new Tuple<ufstring, IList<ufstringref>>(stringResult, referenceResults);
				}).ToList();
			return groupedResults;
		}

		public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormRevisionAndLanguage(long formId, long revisionNum, long languageId)
		{
			var groupedResults = GetTranslationTableByFormRevisionAndLanguageQuery.ExecuteList(NewDataOperation(), formId, revisionNum, languageId);
			return GroupTranslationData(groupedResults);
		}

		public IList<Tuple<ufstring, IList<ufstringref>>> GetTranslationTableByFormRevisionSetAndLanguage(long formId, long maxRevNum, long languageId)
		{
			var groupedResults = GetTranslationTableByFormRevisionSetAndLanguageQuery.ExecuteList(NewDataOperation(), formId, maxRevNum, languageId);
			return GroupTranslationData(groupedResults);
		}

		public IList<long> GetRevisionsForFormAndLanguage(long formId, long languageId)
		{
			// Returns the formrevnum of each uflocale row the query returns, as a materialized
			// list.
			return GetRevisionsForFormAndLanguageQuery
				.ExecuteList<uflocale>(NewDataOperation(), formId, languageId)
				.Select(r => r.formrevnum)
				.ToList();
		}

		/// <summary>
		/// Uses one data operation inside one transaction scope, in a fixed order. New strings and
		/// their references come first, then reference changes for existing strings, then string
		/// deletions, then new locale rows.
		/// </summary>
		public void UpdateTranslationsAndReferences(FormTranslationChangeSet changeSet)
		{
			using (TransactionScope scope = ObtainTransactionScope())
			{
				DataOperation dataOp = NewDataOperation();

				ProcessTranslationChanges(changeSet.NewStrings, dataOp, true);
				ProcessTranslationChanges(changeSet.ExistingStrings, dataOp, false);
				foreach (var row in changeSet.DeleteStrings)
				{
					DeleteStringByIdQuery.Execute(dataOp, row.ufstringnum);
				}
				foreach (var row in changeSet.NewLocales)
				{
					dataOp.Insert(row);
				}

				scope.Commit();
			}
		}

		/// <summary>
		/// Reference updates are limited to the ufstringnum column, so an update can only repoint a
		/// reference to another string.
		/// </summary>
		private static void ProcessTranslationChanges(
			IEnumerable<FormTranslationChange> changes,
			DataOperation dataOp,
			bool newStrings)
		{
			var columnsToUpdate = new[] { "ufstringnum" };

			foreach (var change in changes)
			{
				if (newStrings)
				{
					// Any string ID the caller set is cleared before the insert. The references
					// then copy the row's ufstringnum as it stands after the insert.
					change.Row.ufstringnum = 0;
					dataOp.Insert(change.Row);
				}

				// Inserts run before updates for each change; both use the same newStrings flag to
				// decide whether references take or must match the row's ID.
				InsertStringReferences(change.Row, change.NewReferences, dataOp, newStrings);
				UpdateStringReferences(change.Row, change.UpdateReferences, dataOp, columnsToUpdate, newStrings);
			}
		}

		private static void InsertStringReferences(ufstring row, IEnumerable<ufstringref> references, DataOperation dataOp, bool newString)
		{
			foreach (var reference in references)
			{
				HandleStringId(row, reference, newString);
				dataOp.Insert(reference);
			}
		}

		/// <summary>
		/// Finds each existing reference by form, revision, its original string ID and string type,
		/// plus one key that depends on the type. It then overwrites that reference's ufstringnum
		/// with the ID from item.Row.
		/// </summary>
		private static void UpdateStringReferences(
			ufstring row,
			IEnumerable<FormTranslationReferenceUpdate> references,
			DataOperation dataOp,
			string[] columns,
			bool newString)
		{
			foreach (var item in references)
			{
				HandleStringId(row, item.Row, newString);

				var whereClause = new WhereClause();
				whereClause.Add(ufstringref.Columns.UFFORMNUM, item.Row.ufformnum);
				whereClause.Add(ufstringref.Columns.FORMREVNUM, item.Row.formrevnum);
				whereClause.Add(ufstringref.Columns.UFSTRINGNUM, item.OriginalStringId);
				whereClause.Add(ufstringref.Columns.UFSTRINGTYPE, item.Row.ufstringtype);
				// Form and field labels match on the field key, attachment strings on the
				// attachment document type, and child action options on the action option.
				var referenceType = (UnityFormStringType) item.Row.ufstringtype;
				switch (referenceType)
				{
					case UnityFormStringType.FormLabel:
					case UnityFormStringType.FieldLabel:
						whereClause.Add(ufstringref.Columns.UFFIELDKEY, item.Row.uffieldkey);
						break;
					case UnityFormStringType.AttachmentDocumentType:
					case UnityFormStringType.AttachmentDescription:
						whereClause.Add(ufstringref.Columns.UFATTACHDTNUM, item.Row.ufattachdtnum);
						break;
					case UnityFormStringType.ChildActionOption:
						whereClause.Add(ufstringref.Columns.UFUSERACTOPTNUM, item.Row.ufuseractoptnum);
						break;
					default:
						// An unhandled string type throws here, which leaves the surrounding
						// transaction without its Commit.
						throw new UnityFormTranslationException(
							$"Unknown string type '{item.Row.ufstringtype}' when setting where clause.");
				}

				dataOp.Update(item.Row, whereClause, columns);
			}
		}

		/// <summary>
		/// For a new string the reference takes the row's ID. For an existing string the IDs must
		/// already agree, otherwise ArgumentException is thrown.
		/// </summary>
		private static void HandleStringId(ufstring row, ufstringref reference, bool newString)
		{
			if (newString)
			{
				reference.ufstringnum = row.ufstringnum;
			}
			else if (reference.ufstringnum != row.ufstringnum)
			{
				throw new ArgumentException($"String row ID {row.ufstringnum} does not match reference string ID {reference.ufstringnum}", nameof(reference));
			}
		}
	}
}
