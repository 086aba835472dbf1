/*
 * Links a deficiency reported by an external system to a local chart deficiency and keeps the two
 * in step. SynchronizeExternalDeficiencies resolves one chart from account and record identifiers,
 * then for each provider resolves a physician and routes each incoming deficiency by its parsed
 * type and status to removal, signed-or-rejected handling, or unsigned handling. Each handler
 * first finds the stored link row through the three-key fallback in GetExternalDeficiencyData,
 * then creates, updates, resubmits or deletes the chart deficiency and writes the link row back.
 * RemoveExternalDocuments drives the same removal path from a list of document IDs. Every method
 * builds its data access from Session, so Session must be set first.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    public class ExternalDeficiencyData : CoreDataObjectContainerSessionBased<extdfcydata>
    {
        /// <summary>
        /// Names for the bool results collected by RemoveExternalDocuments, so the aggregate flag
        /// reads as an outcome.
        /// </summary>
        private const bool FAILURE = false;
        private const bool SUCCESS = true;

        /// <summary>
        /// Leaves Session unset; assign it before Insert, Update, Delete or any synchronize method,
        /// since each of those builds its data access object from Session.
        /// </summary>
        public ExternalDeficiencyData() { }

        public ExternalDeficiencyData(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// Number of the local chart deficiency this external entry is tied to; the removal and
        /// decision paths load the chart deficiency by it, and a resubmit in the unsigned path can
        /// replace it with a new number.
        /// </summary>
        public long ChartDeficiencyID
        {
            get { return dataObject.dfcynum; }
            set { dataObject.dfcynum = value; }
        }

        /// <summary>
        /// Kept in a long column and cast both ways, so the stored number is the enum's underlying
        /// value.
        /// </summary>
        public DeficiencyType DeficiencyType
        {
            get { return (DeficiencyType)dataObject.extdfcytype; }
            set { dataObject.extdfcytype = (long)value; }
        }

        public string DocumentID
        {
            get { return dataObject.dfcyobjectid; }
            set { dataObject.dfcyobjectid = value; }
        }

        public string DocumentName
        {
            get { return dataObject.dfcyobjectname; }
            set { dataObject.dfcyobjectname = value; }
        }

        /// <summary>
        /// Maps to the description column; CreateChartDeficiency fills it from the incoming Desc
        /// text, the same text SynchronizeDeficiency parses into DeficiencyType.
        /// </summary>
        public string DocumentType
        {
            get { return dataObject.extdfcydesc; }
            set { dataObject.extdfcydesc = value; }
        }

        /// <summary>
        /// External system's identifier for the deficiency; it is the first key tried by the
        /// three-argument lookup and is rewritten there when a row is found by a fallback key.
        /// </summary>
        public string ExternalDeficiencyNumber
        {
            get { return dataObject.extdfcyid; }
            set { dataObject.extdfcyid = value; }
        }

        /// <summary>
        /// Raw status text as last received; the unsigned path compares it with the incoming text
        /// to decide whether anything changed.
        /// </summary>
        public string Status
        {
            get { return dataObject.extdfcystatus; }
            set { dataObject.extdfcystatus = value; }
        }

        /// <summary>
        /// Removes only this link row; the related chart deficiency is removed separately, before
        /// this call, in SynchronizeExternalDeficiencyByRemoving.
        /// </summary>
        public void Delete()
        {
            var dataAccess = new ExternalDeficiencyDataDataAccess(Session);
            dataAccess.Delete(this);
        }

        /// <summary>
        /// Used for new link rows in CreateChartDeficiency; rows that already exist go through
        /// Update instead.
        /// </summary>
        public void Insert()
        {
            var dataAccess = new ExternalDeficiencyDataDataAccess(Session);
            dataAccess.Insert(this);
        }

        [Obsolete]
        public void Save()
        {
            ExternalDeficiencyDataDataAccess dataAccess = new ExternalDeficiencyDataDataAccess(Session);
            dataAccess.Save(this);
        }

        public void Update()
        {
            var dataAccess = new ExternalDeficiencyDataDataAccess(Session);
            dataAccess.Update(this);
        }

        public static ExternalDeficiencyData GetExternalDeficiencyData(Session session, long deficiencyID)
        {
            ExternalDeficiencyDataDataAccess dataAccess = new ExternalDeficiencyDataDataAccess(session);
            return dataAccess.GetExternalDeficiencyData(deficiencyID);
        }

        public static ExternalDeficiencyDataList GetExternalDeficiencyData(Session session, System.Collections.Generic.IEnumerable<string> externalDeficiencyNumbers)
        {
            ExternalDeficiencyDataDataAccess dataAccess = new ExternalDeficiencyDataDataAccess(session);
            return dataAccess.GetExternalDeficiencyData(externalDeficiencyNumbers);
        }

        /// <summary>
        /// Finds the stored link row by trying three keys with the same string lookup: the external
        /// deficiency number, then objectId alone, then objectId joined with providerId. Returns
        /// null when all three miss. When a fallback key matches, the returned object's
        /// ExternalDeficiencyNumber is set to the passed number in memory; it reaches storage only
        /// through a later Update, such as the one in the signed-or-rejected path.
        /// </summary>
        public static ExternalDeficiencyData GetExternalDeficiencyData(Session session, string externalDeficiencyNumber, string objectId, string providerId)
        {
            ExternalDeficiencyDataDataAccess dataAccess = new ExternalDeficiencyDataDataAccess(session);
            ExternalDeficiencyData dfcyData = dataAccess.GetExternalDeficiencyData(externalDeficiencyNumber);

            if (dfcyData == null)
            {
                dfcyData = dataAccess.GetExternalDeficiencyData(objectId);
                if (dfcyData == null) // if we did not find the deficiency with just the objectId, try the concatenation of the objectId and the provider
                {
                    // Plain concatenation with no separator: objectId "D1" and providerId "P7"
                    // give the key "D1P7".
                    string objectIdPlusProvider = objectId + providerId;
                    dfcyData = dataAccess.GetExternalDeficiencyData(objectIdPlusProvider);
                }
                if (dfcyData != null)
                {
                    // Only a row found by a fallback key gets here, so the external number it is
                    // stored under is brought up to date on the object.
                    dfcyData.ExternalDeficiencyNumber = externalDeficiencyNumber;
                }
            }

            return dfcyData;
        }

        /// <summary>
        /// Loads every link row for each document ID and runs the removal path on each. A failed
        /// removal does not stop the loop; the result is false if any single removal failed and
        /// true otherwise, including for an empty list or when no rows match.
        /// </summary>
        public bool RemoveExternalDocuments(SynchronizeExternalDocumentList externalDocuments)
        {
            bool allRemovesSuccessful = SUCCESS;
            ExternalDeficiencyDataDataAccess dataAccess = new ExternalDeficiencyDataDataAccess(Session);
            foreach (SynchronizeExternalDocument doc in externalDocuments)
            {
                // One document ID can yield several link rows; each is removed on its own, and
                // each removal logs its own failure.
                foreach (ExternalDeficiencyData dfcyData in dataAccess.GetExternalDeficiencyDataList(doc.docID))
                {
                    if (!SynchronizeExternalDeficiencyByRemoving(dfcyData))
                    {
                        allRemovesSuccessful = FAILURE;
                    }
                }
            }
            return allRemovesSuccessful;
        }

        /// <summary>
        /// Returns false when the identifiers do not match exactly one chart or when any provider
        /// has no physician. Failures inside the per-deficiency handlers do not change the result,
        /// and a closed chart stops processing while leaving success true. requireChartInAnalysis
        /// reaches only the unsigned path.
        /// </summary>
        public bool SynchronizeExternalDeficiencies(SynchronizeDeficiencyInfo synchDfcyInfo, bool requireChartInAnalysis = false)
        {
            Chart chart = null;
            var success = true;

            // A transient Chart serves as the search template built from account and medical
            // record numbers with their assigning authorities; MPI is not part of the match and
            // appears only in the log message.
            ChartList charts = new Chart(Session)
            {
                ChartIDNumber = synchDfcyInfo.ACCT,
                ChartAssigningAuthority = synchDfcyInfo.AccountAssigningAuthority,
                MedicalRecordNumber = synchDfcyInfo.MRN,
                MedicalRecordAssigningAuthority = synchDfcyInfo.MRNAssigningAuthority
            }.GetMatchingCharts();

			// Exactly one match is required; zero or several both log the identifiers and return
			// false without touching any deficiency.
			if (charts.Count == 1)
			{
				chart = charts[0];
			}
			else
			{
                string message = (charts.Count > 1) ? "Found multiple charts for" : "Unable to find chart for";

				TraceLogWriter.Write(string.Format("{0} MPI = '{1}' AA='{2}', MRN = '{3}' AA='{4}', Account# = '{5}' AA='{6}'",
					message, synchDfcyInfo.MPI, synchDfcyInfo.MPIAssigningAuthority,
					synchDfcyInfo.MRN, synchDfcyInfo.MRNAssigningAuthority,
					synchDfcyInfo.ACCT, synchDfcyInfo.AccountAssigningAuthority));
				success = false;
			}

			if (success)
			{
				// Each provider's ID is used as a user name to find the physician and also as the
				// provider part of the fallback lookup key.
				foreach (SynchronizeProvider synchSysDr in synchDfcyInfo.DrList)
				{
					// The chart is the same for every provider, so a closed chart ends the loop on
					// its first pass and no provider is processed.
					if (chart.Status == ChartStatus.Closed)
					{
						TraceLogWriter.Write(string.Format("Unable to add deficiencies: chart (MPI = '{0}', MRN = '{1}', Account# = '{2}') is closed",
							chart.MasterPatientIndexNumber,
							chart.MedicalRecordNumber,
							chart.ChartIDNumber));
						break;
					}
					else
					{
						// Get the physician for the user
						Physician physician = Physician.FromUserName(Session, synchSysDr.ID);

						// A missing physician marks failure but skips only this provider; the loop
						// goes on to the next one.
						if (physician == null)
						{
							TraceLogWriter.Write(string.Format("Unable to find physician with Provider Name = '{0}'", synchSysDr.ID));
							success = false;
						}
						else
						{
							foreach (SynchronizeDeficiency synchDfcy in synchSysDr.ExtDfcyList)
							{
                                // Order matters: an unknown type is only logged, before status is
                                // looked at, and a status parsed as NoStatus means removal. Given
                                // the parsing in SynchronizeDeficiency, every entry of known type
                                // falls into exactly one of the three remaining branches.
                                if (synchDfcy.DeficiencyType == DeficiencyType.Unknown)
								{
                   				    TraceLogWriter.Write(string.Format("Invalid Deficiency ObjectType = '{0}' for External Deficiency CompletionObjectID = '{1}', ObjectName = '{2}', ObjectGUID = '{3}', CompletionStatus = '{4}'",
										synchDfcy.Desc, synchDfcy.Number, synchDfcy.Name, synchDfcy.ID, synchDfcy.Status));
								}
                                else if (synchDfcy.IsDfcyStatusToRemove())
                                {
                                    // The removal result is not read here, so a failed removal
                                    // leaves success unchanged.
                                    SynchronizeExternalDeficiencyByRemoving(synchDfcy, synchSysDr.ID, chart.ID);
                                }
                                else if ((synchDfcy.DeficiencyStatus == DeficiencyStatus.Signed) || (synchDfcy.DeficiencyStatus == DeficiencyStatus.Rejected))
								{
									SynchronizeSignedOrRejectedExternalDeficiency(chart, synchDfcy, physician, synchSysDr.ID);
								}
								else if (synchDfcy.DeficiencyStatus == DeficiencyStatus.Unsigned)
								{
									SynchronizeUnsignedExternalDeficiency(chart, synchDfcy, physician, requireChartInAnalysis, synchSysDr.ID);
								}
							}

							if (physician != null) // should always happen
							{
							    ChartAnalysisDataAccess chartAnalysisDA = new ChartAnalysisDataAccess(Session);
								// After all of this provider's entries are handled, the chart's
								// analysis row for this physician, if one exists, refreshes its
								// open deficiency state.
								ChartAnalysis chartAnalysis = chartAnalysisDA.GetAnalysis(chart.ID, physician.ID);
								if (chartAnalysis != null)
								{
									chartAnalysis.UpdateOpenDeficiencyStatus();
								}
							}
						}
					}
				}
			}

            return success;
        }

        /// <summary>
        /// Deletes the local counterpart of a link row, then the link row itself. It tries the live
        /// chart deficiency first, then a completed deficiency with the same number, and when
        /// neither exists it saves a DocumentDeleted transaction log entry for chartID instead. Any
        /// exception is logged with the row's fields and gives false; a null row returns false
        /// without logging. Calls from RemoveExternalDocuments use the default chartID of 0, so
        /// their log entries carry chart 0.
        /// </summary>
        private bool SynchronizeExternalDeficiencyByRemoving(ExternalDeficiencyData dfcyData, long chartID = 0)
        {
            bool completed = false;
            if (dfcyData != null)
            {
                try
                {
                    //if the OnBase deficiency exists already
                    ChartDeficiency onBaseDfcy = ChartDeficiency.GetDeficiency(Session, dfcyData.ChartDeficiencyID);
                    if (onBaseDfcy != null)
                    {
                        onBaseDfcy.DeleteChartDeficiencyForcibly();
                    }
                    else
                    {
                        var dfcyDataAccess = new CompletedChartDeficiencyDataAccess(Session);
                        CompletedChartDeficiency completedDfcyDocument = dfcyDataAccess.ForDocumentDfcyNum(dfcyData.ChartDeficiencyID);
                        if (completedDfcyDocument != null)
                        {
                            completedDfcyDocument.Delete();
                        }
                        else
                        {
                            //If the deficiency was still not found, log a audit trail message as it has been deleted from the same
                            DeficiencyTransactionLog dtl = new DeficiencyTransactionLog(Session, chartID,
                                DeficiencyTransactionLogAction.DocumentDeleted);
                            dtl.DeficiencyID = dfcyData.ChartDeficiencyID;
                            dtl.Save();
                        }
                    }

                    // Reached only when the counterpart step did not throw; if it throws, the link
                    // row stays and the catch logs it.
                    dfcyData.Delete();
                    completed = true;
                }
                catch (Exception ex)
                {
                    TraceLogWriter.Write(string.Format("Encountered an exception while attempting to delete the OnBase deficiency (dfcynum={0}) for External Deficiency with extdfcytype = '{1}', extdfcyid = '{2}', dfcyobjectname = '{3}', dfcyobjectid = '{4}', extdfcystatus = '{5}'" + Environment.NewLine +
                                                         "Exception = '{6}'",
                        dfcyData.ChartDeficiencyID,
                        dfcyData.DeficiencyType,
                        dfcyData.ExternalDeficiencyNumber,
                        dfcyData.DocumentName,
                        dfcyData.DocumentID,
                        dfcyData.Status,
                        ex.Message));
                }
            }

            return completed;
        }

        /// <summary>
        /// Resolves the link row through the three-key fallback first; when nothing is found, the
        /// inner method receives null and does nothing.
        /// </summary>
        private void SynchronizeExternalDeficiencyByRemoving(SynchronizeDeficiency synchDfcy, string providerID, long chartID = 0)
        {
            ExternalDeficiencyData dfcyData = GetExternalDeficiencyData(Session, synchDfcy.Number, synchDfcy.ID, providerID);
            SynchronizeExternalDeficiencyByRemoving(dfcyData, chartID);
        }

        /// <summary>
        /// Applies a signed or rejected decision from the external system. With an existing link
        /// row, the linked chart deficiency, if still present, receives the decision and, when
        /// signed, has its chart holds auto-completed; the stored status text is updated either
        /// way. Without a link row, a new chart deficiency and link row are created unless the
        /// chart is closed, and the decision is applied at once, with no chart hold auto-completion
        /// in that branch.
        /// </summary>
        private void SynchronizeSignedOrRejectedExternalDeficiency(Chart chart, SynchronizeDeficiency synchDfcy, Physician physician, string providerID)
        {
            ExternalDeficiencyData dfcyData = GetExternalDeficiencyData(Session, synchDfcy.Number, synchDfcy.ID, providerID);

            ChartDeficiency deficiency = null;
            long dfcyID = -1;
            if (dfcyData != null)
            {
                dfcyID = dfcyData.ChartDeficiencyID;
                deficiency = ChartDeficiency.GetDeficiency(Session, dfcyID);

                if (deficiency != null)
                {
                    UpdateSignedOrRejectedExternalDeficiency(deficiency, physician, synchDfcy);

                    // Chart holds are only auto-completed for signed deficiencies.
                    if (deficiency.IsSigned)
                    {
                        ChartHold.AutoCompleteDeficiencyChartHolds(Session, deficiency);
                    }
                }

                // This Update also stores any ExternalDeficiencyNumber rewritten by a fallback
                // lookup.
                dfcyData.Status = synchDfcy.Status;
                dfcyData.Update();
            }
            else
            {
                // A closed chart blocks creating new chart deficiencies here, while the branch
                // above still updates existing ones.
                if (chart.Status == ChartStatus.Closed)
                {
                    TraceLogWriter.Write(string.Format("Unable to add deficiencies: chart (MPI = '{0}', MRN = '{1}', Account# = '{2}') is closed",
                        chart.MasterPatientIndexNumber,
                        chart.MedicalRecordNumber,
                        chart.ChartIDNumber));
                }
                else
                {
                    deficiency = CreateChartDeficiency(chart, physician, synchDfcy);
                    // Creation gives null when the create call returns -1, and then no decision is
                    // applied.
                    if (deficiency != null)
                    {
                        UpdateSignedOrRejectedExternalDeficiency(deficiency, physician, synchDfcy);
                    }
                }
            }
        }

        /// <summary>
        /// Handles an unsigned entry. Closed charts are refused, and when requireChartInAnalysis is
        /// set, so are charts with no analysis row. With no link row, a chart deficiency is
        /// created. With a link row, a change in status text resubmits a signed, rejected or
        /// incomplete chart deficiency to this physician and stores the new status; with unchanged
        /// text nothing is written.
        /// </summary>
        private void SynchronizeUnsignedExternalDeficiency(Chart chart, SynchronizeDeficiency synchDfcy, Physician physician, bool requireChartInAnalysis, string providerID)
        {
            if (chart.Status == ChartStatus.Closed)
            {
                TraceLogWriter.Write(string.Format("Unable to add deficiencies: chart (MPI = '{0}', MRN = '{1}', Account# = '{2}') is closed",
                    chart.MasterPatientIndexNumber,
                    chart.MedicalRecordNumber,
                    chart.ChartIDNumber));
                return;
            }

            if (requireChartInAnalysis)
            {
                if (ChartAnalysis.GetAnalysisRow(Session, chart.ID) == null)
                {
                    TraceLogWriter.Write(string.Format("Unable to add deficiencies: chart (MPI = '{0}', MRN = '{1}', Account# = '{2}') is not in Analysis",
                        chart.MasterPatientIndexNumber,
                        chart.MedicalRecordNumber,
                        chart.ChartIDNumber));
                    return;
                }
            }

            ExternalDeficiencyData dfcyData = GetExternalDeficiencyData(Session, synchDfcy.Number, synchDfcy.ID, providerID);
            if (dfcyData != null)
            {
                #region Unsigned External Deficiency Record Exists
                bool statusChanged = false;
                //Check to see if the named status has changed for this entry
                if (dfcyData.Status != synchDfcy.Status)
                {
                    statusChanged = true;
                }

                ChartDeficiency onBaseDfcy = ChartDeficiency.GetDeficiency(Session, dfcyData.ChartDeficiencyID);
                if (onBaseDfcy != null)
                {
                    if (statusChanged)
                    {
                        //record is signed, rejected or incomplete, resubmit the deficiency and indicate assigned to user
                        if (onBaseDfcy.Status == DeficiencyStatus.Rejected ||
                            onBaseDfcy.Status == DeficiencyStatus.Signed ||
                            onBaseDfcy.Status == DeficiencyStatus.InCompleted)
                        {
                            //first update the physician
                            onBaseDfcy.PhysicianAssignedID = physician.IsResident ? 0 : physician.ID;
                            // Exactly one of the two assignee fields receives the physician ID and
                            // the other is set to 0, chosen by IsResident.
                            onBaseDfcy.ResidentAssignedID = physician.IsResident ? physician.ID : 0;
                            
                            //then resubmit which is gonna create a new deficiency for the user and delete the current assigned one.
                            var dfcyID = onBaseDfcy.Resubmit();
                            // The link row is repointed only when resubmit returns a positive
                            // number; otherwise it keeps the old deficiency number. The Update
                            // below stores the new number, and it always runs here because this
                            // branch needs statusChanged.
                            if (dfcyID > 0)
                            {
                                dfcyData.ChartDeficiencyID = dfcyID;
                            }
                        }
                    }
                }
                
                //if the status has changed, update the stored status
                if (statusChanged)
                {
                    dfcyData.Status = synchDfcy.Status;
                    dfcyData.Update();
                }
                #endregion
            }
            else
            {
                #region Unsigned External Deficiency Record Does Not Exist

                // The created deficiency is not used further; unlike the signed path, no decision
                // is applied to a new unsigned entry.
                CreateChartDeficiency(chart, physician, synchDfcy);

                #endregion
            }
        }

        /// <summary>
        /// Creates the local chart deficiency and records its link. The chart type text is the
        /// Message of the configured external type entry matching the entry's DeficiencyType,
        /// loaded by data source name. When the create call returns an ID other than -1, a link row
        /// holding every incoming field, raw Status included, is inserted and the chart deficiency
        /// is reloaded by that ID and returned; otherwise null is returned and no link row is
        /// written.
        /// </summary>
        private ChartDeficiency CreateChartDeficiency(Chart chart, Physician physician, SynchronizeDeficiency synchDfcy)
        {
            ChartDeficiency dfcy = null;
            long dfcyID = -1;

            string chartType;

            chartType = ExternalChartDeficiencyType.GetExternalChartDeficiencyTypes(Session.DataSourceName).FindFromType(synchDfcy.DeficiencyType).Message;
            dfcyID = ChartDeficiency.CreateExternalDeficiency(Session, chart.ID, physician.ID, chartType, synchDfcy);

            if (dfcyID != -1)
            {
                ExternalDeficiencyData dfcyData = new ExternalDeficiencyData(Session);
                dfcyData.ChartDeficiencyID = dfcyID;
                dfcyData.ExternalDeficiencyNumber = synchDfcy.Number;
                dfcyData.DocumentName = synchDfcy.Name;
                dfcyData.DocumentID = synchDfcy.ID;
                dfcyData.DeficiencyType = synchDfcy.DeficiencyType;
                dfcyData.DocumentType = synchDfcy.Desc;
                dfcyData.Status = synchDfcy.Status;
                dfcyData.Insert();

                dfcy = ChartDeficiency.GetDeficiency(Session, dfcyID);
            }
            return dfcy;
        }

        /// <summary>
        /// Writes the external decision onto the chart deficiency: status, completing user,
        /// decision time and reject reason. Each call also saves a DeficiencyRejected or
        /// DeficiencySigned transaction log entry for the deficiency's chart, before the deficiency
        /// itself is saved.
        /// </summary>
        private void UpdateSignedOrRejectedExternalDeficiency(ChartDeficiency deficiency, Physician physician, SynchronizeDeficiency synchDfcy)
        {
            if (deficiency != null)
            {
                deficiency.Status = synchDfcy.DeficiencyStatus;
                // The completing ID is the physician's user ID, falling back to the already
                // assigned physician ID when no physician is passed.
                deficiency.PhysicianCompletedID = physician != null ? physician.UserID : deficiency.PhysicianAssignedID;
                // Local time from DateTime.Now, not UTC.
                deficiency.PhysicianDecisionDate = DateTime.Now;

                if (synchDfcy.DeficiencyStatus == DeficiencyStatus.Rejected)
                {
                    deficiency.RejectReason = "Rejected in external system.";
                    DeficiencyTransactionLog deficiencyRejectedTransactionLog = new DeficiencyTransactionLog(
                        Session,
                        deficiency.ChartID,
                        DeficiencyTransactionLogAction.DeficiencyRejected);
                    deficiencyRejectedTransactionLog.DeficiencyID = deficiency.ID;
                    deficiencyRejectedTransactionLog.Save();
                    
                }
                else
                {
                    // Callers reach this method only with Signed or Rejected entries, so this
                    // branch covers Signed: the reject reason is cleared and the action logged as
                    // signed.
                    deficiency.RejectReason = string.Empty;
                    DeficiencyTransactionLog deficiencyRejectedTransactionLog = new DeficiencyTransactionLog(
                        Session,
                        deficiency.ChartID,
                        DeficiencyTransactionLogAction.DeficiencySigned);
                    deficiencyRejectedTransactionLog.DeficiencyID = deficiency.ID;
                    deficiencyRejectedTransactionLog.Save();
                }
                deficiency.Save();
            }
        }
    }
}
