using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using System.Security;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core;
using Meldanix.Core.ReportCapture;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.DeficiencyPop;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Common.Core.MedicalRecords.Physician;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Provides an interface to the Epic SD4E server-side functionality.
	/// Use this object rather than calling the Workflow Server module routines
	/// to interface with SD4E.
	/// </summary>
	public class EpicSD4E
	{
		#region Private members

		private const string ANALYSIS_KEY = "SD4E_ANALYSIS_TAB_DOCUMENT_TYPES";

		private readonly string _chartIDNumber;
		private readonly Session _coreSession;

		private IEpicSD4EConfig _config;
		private PhysicianList _physicians;
		private Chart _epicChart;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes an instance of EpicSD4E from a chart ID number. Used for testing only.
		/// </summary>
		/// <param name="coreSession">The new local OnBase session</param>
		/// <param name="chartIDNumber">The IDNumber of the chart to open</param>
		/// <param name="config">The EpicSd4EConfig mock object</param>
		[Obsolete("This constructor is obsolete and should not be used for non-testing purposes.")]
		internal EpicSD4E(Session coreSession, string chartIDNumber, IEpicSD4EConfig config)
		{
			_coreSession = coreSession;
			_chartIDNumber = chartIDNumber;
			_config = config;
		}

		/// <summary>
		/// Initializes an instance of EpicSD4E from a chart ID number.
		/// </summary>
		/// <param name="coreSession">The new local OnBase session</param>
		/// <param name="chartIDNumber">The IDNumber of the chart to open</param>
		/// <param name="medRecPrivs">Specific medical records privileges the user must have to open this chart.</param>
		internal EpicSD4E(Session coreSession, string chartIDNumber, params MedicalRecordsPrivilegeType[] medRecPrivs)
		{
			_coreSession = coreSession;
			_chartIDNumber = chartIDNumber;
			_config = EpicSD4EConfig.Instance;

			verifySessionHasOneOf(medRecPrivs);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets the epic chart represented by this EpicSD4E instance
		/// </summary>
		public Chart EpicChart
		{
			get
			{
				if (_epicChart == null &&
					StringUtils.IsNotNullOrEmpty(_chartIDNumber))
				{
					Chart chart = Chart.GetChart(_coreSession, _chartIDNumber, _config.ChartAssigningAuthority, MedicalControlSystem.Epic);
					if (chart != null)
					{
						chart.AccessRights = hasChartAccess(chart);
					}

					_epicChart = chart;
				}

				return _epicChart;
			}
		}

		/// <summary>
		/// Allow a deficiency to be accepted -- should be used if
		/// the current user is a physician or resident of type '2'
		/// </summary>
		/// <param name="deficiencyID">The id of the deficiency to accept</param>
		/// <param name="message">The message associated with the deficiency</param>
		public void AcceptDeficiency(long deficiencyID, string message)
		{
			if (EpicChart != null)
			{
				validateSessionHasAccessToChart();
			}

			DocumentDeficiency deficiency = getDeficiencyForChart(deficiencyID);
			if (deficiency.Type == DeficiencyType.SignatureDeficiency)
			{
				acceptSignatureDeficiency(deficiency);
			}
			else if (deficiency.Type == DeficiencyType.MissingInfoDeficiency)
			{
				acceptMissingInfoDeficiency(deficiency, message);
			}
			else
			{
				throw new MedicalRecordsInvalidOptionException("The deficiency is invalid and cannot be signed.");
			}
		}

		/// <summary>
		/// Adds a new deficiency.
		/// </summary>
		/// <param name="deficiencyInfo">An Element of type 'deficiency'</param>
		public void AddDeficiency(Meldanix.Types.Element deficiencyInfo)
		{
			if (EpicChart != null)
			{
				validateSessionHasAccessToChart();
			}

			string deficiencyType = Convert.ToString(deficiencyInfo.Properties["dfTy"]);
			long documentID = Convert.ToInt64(deficiencyInfo.Properties["dcID"]);
			long noteID = Convert.ToInt64(deficiencyInfo.Properties["ntID"]);
			long physicianID = Convert.ToInt64(deficiencyInfo.Properties["phID"]);

			Document document = null;

			using (_coreSession.Security.OverrideDocumentQuerySecurityChecks())
			{
				document = Document.FromID(_coreSession, documentID);
			}

			Note note = document?.Notes?.Find(noteID);
			if (note == null)
			{
				throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
			}

			DocumentDeficiency deficiency = new DocumentDeficiency();
			deficiency.Session = _coreSession;
			deficiency.Status = DeficiencyStatus.PendingPhysicianResponse;
			deficiency.DateAdded = DateTime.Now;
			deficiency.ChartID = EpicChart.ID;
			deficiency.DocumentID = documentID;
			deficiency.PageNumber = Convert.ToInt64(deficiencyInfo.Properties["pNum"]);
			deficiency.NoteID = noteID;
			deficiency.DeficiencyMessage = Convert.ToString(deficiencyInfo.Properties["dfMg"]);
			deficiency.AnalystID = _coreSession.User.ID;
			deficiency.PhysicianAssignedID = physicianID;
			deficiency.PhysicianCompletedID = 0;
			deficiency.PhysicianDecisionDate = Meldanix.BelviZaEmptyTime.Value;
			deficiency.ReanalystID = 0;
			deficiency.ResidentCompletedID = 0;
			deficiency.ResidentDecisionDate = Meldanix.BelviZaEmptyTime.Value;
			deficiency.DateReanalyzed = Meldanix.BelviZaEmptyTime.Value;
			deficiency.RejectReason = String.Empty;

			if (deficiencyType == "Signature")
			{
				addSignatureDeficiency(note, deficiency, document, physicianID);
			}
			else if (deficiencyType == "MissingInfo")
			{
				addMissingInfoDeficiency(note, deficiency, document);
			}
		}

		/// <summary>
		/// Allow a deficiency to be deleted
		/// </summary>
		/// <param name="deficiencyID">The id of the deficiency to delete</param>
		public void DeleteDeficiency(long deficiencyID)
		{
			if (EpicChart != null)
			{
				validateSessionHasAccessToChart();
			}

			DocumentDeficiency deficiency = getDeficiencyForChart(deficiencyID);
			deficiency.Delete(MedicalControlSystem.Epic);
		}

		/// <summary>
		/// Modify a deficiency by changing the physician it is assigned to.
		/// </summary>
		/// <param name="deficiencyID">The ID of the deficiency.</param>
		/// <param name="physicianID">The new physician id.</param>
		public void EditDeficiency(long deficiencyID, long physicianID)
		{
			if (EpicChart != null)
			{
				validateSessionHasAccessToChart();
			}

			DocumentDeficiency deficiency = getDeficiencyForChart(deficiencyID);

			deficiency.PhysicianAssignedID = physicianID;
			deficiency.Status = DeficiencyStatus.PendingPhysicianResponse;
			deficiency.Save(MedicalControlSystem.Epic);
		}

		/// <summary>
		/// Get all pending deficiencies on this chart
		/// </summary>
		/// <returns>ElementList containing the pending deficiencies</returns>
		public ElementList GetDeficiencies()
		{
			ElementList deficiencyList = new ElementList("deficiencies");

			if (EpicChart == null)
			{
				return deficiencyList;
			}

			validateSessionHasAccessToChart();

			List<long> analysisDocTypes;
			if (EpicChart.FacilityNumber <= 0)
			{
				analysisDocTypes = new List<long>();
			}
			else
			{
				// Try to use a cached doc types
				string key = ANALYSIS_KEY + EpicChart.FacilityNumber.ToString();
				CacheMap cacheMap = null;
				if (_coreSession.Cache.TryGetItem(CoreCacheKey.CacheMap, out cacheMap))
				{
					if (!cacheMap.TryGetValue(key, out analysisDocTypes))
					{
						analysisDocTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
						cacheMap.Add(key, analysisDocTypes);
					}
				}
				else
				{
					analysisDocTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
					_coreSession.Cache.AddItem(CoreCacheKey.CacheMap, new CacheMap { { key, analysisDocTypes } });
				}
			}

			DocumentDeficiencyList deficiencies = EpicChart.GetDocumentDeficiencies();
			foreach (DocumentDeficiency deficiency in deficiencies)
			{
				// NoteRight.CanIRead doesn't check if you're the admin and uses the OEM (on document) settings,
				// so you might not have access to the note but your job may
				if (deficiency.Note == null || hasRequiredNoteTypePrivileges(deficiency.Note.Type.GetPrivileges(_coreSession), NoteTypePrivilege.Read))
				{
					DocumentType analysisDocType = deficiency.CoreDocument.DocumentType;

					// If there are no approved doc types, we can just ignore the analysis doc types above
					if (analysisDocTypes.Count <= 0 || analysisDocTypes.Contains(analysisDocType.ID))
					{
						PropertyBag properties = new PropertyBag();
						properties["phID"] = deficiency.PhysicianAssignedID;

						Physician physician = Physician.FromID(_coreSession, deficiency.PhysicianAssignedID, true);
						if (physician == null)
						{
							throw new MedicalRecordsException(
								string.Format("Physician {0} not found in physician table", deficiency.PhysicianAssignedID));
						}

						properties["physnumber"] = physician.PhysicianID;
						properties["physname"] = physician.FullName;
						properties["dcID"] = deficiency.DocumentID;
						properties["ntID"] = deficiency.NoteID;
						properties["dfID"] = deficiency.ID;
						properties["dcTy"] = analysisDocType.NameLocalized;
						properties["date"] = deficiency.DateAdded.ToString();
						properties["type"] = deficiency.Type.ToString();
						properties["message"] = deficiency.DeficiencyMessage;
						properties["rjtRs"] = deficiency.RejectReason;
						properties["sts"] = deficiency.Status;

						// Chart information for VIP charts
						properties["cID"] = deficiency.Chart.ChartIDNumber;
						properties["fc"] = deficiency.Chart.Facility.Name;
						properties["ptFn"] = deficiency.Chart.PatientFirstName;
						properties["ptLn"] = deficiency.Chart.PatientLastName;

						Element deficiencyInfo = new Element("deficiency", properties);

						deficiencyList.Add(deficiencyInfo);
					}
				}
			}

			return deficiencyList;
		}

		/// <summary>
		/// Gets the demographic information for this chart.
		/// </summary>
		/// <returns>Element containing the demographic information</returns>
		public Element GetDemographics()
		{
			PropertyBag attributes = new PropertyBag();

			if (EpicChart != null)
			{
				validateSessionHasAccessToChart();

				attributes.Add("fN", EpicChart.PatientFirstName ?? "Unknown");
				attributes.Add("lN", EpicChart.PatientLastName ?? "Unknown");
				attributes.Add("fac", EpicChart.Facility == null ? "Unknown" : EpicChart.Facility.Name);
				attributes.Add("wMI", EpicChart.Facility != null && EpicChart.Facility.WarnPhysicianWhenAcceptingMissingInfoDeficiency);
				attributes.Add("actNum", EpicChart.ChartIDNumber);
				attributes.Add("bdate", EpicChart.PatientDOB.ToString());

				var gender = Healthcare.Gender.GenderProvider.FromID(_coreSession.DataSourceName, EpicChart.PatientGender);
				attributes.Add("gdr", gender?.Name);

				attributes.Add("dpt", EpicChart.Department == null ? "Unknown" : EpicChart.Department.Name);
				attributes.Add("admTyp", EpicChart.AdmitType == null ? "Unknown" : EpicChart.AdmitType.Name);
				attributes.Add("admDate", EpicChart.AdmitDate.ToString());
				attributes.Add("dcDate", EpicChart.DischargeDate.ToString());

				attributes.Add("MPI", EpicChart.MasterPatientIndexNumber == null ? "Unknown" : EpicChart.MasterPatientIndexNumber.ToString());
				attributes.Add("MRN", EpicChart.MedicalRecordNumber == null ? "Unknown" : EpicChart.MedicalRecordNumber.ToString());

				Physician physician = Meldanix.Core.MedicalRecords.Physician.FromID(_coreSession, EpicChart.AttendingPhysicianID, true);
				attributes.Add("phy", physician != null ? physician.FullName : "");
			}

			return new Meldanix.Types.Element("cInf", attributes);
		}

		/// <summary>
		/// Gets a list of the analysis documents in a chart
		/// </summary>
		/// <returns>ElementList containing the analysis documents</returns>
		public ElementList GetDocuments()
		{
			ElementList documents = new ElementList("documents");

			if (EpicChart != null)
			{
				validateSessionHasAccessToChart();

				List<long> analysisDocTypes;
				if (EpicChart.FacilityNumber <= 0)
				{
					analysisDocTypes = new List<long>();
				}
				else
				{
					// Try to use a cached doc types
					string key = ANALYSIS_KEY + EpicChart.FacilityNumber.ToString();
					CacheMap cacheMap = null;
					if (_coreSession.Cache.TryGetItem(CoreCacheKey.CacheMap, out cacheMap))
					{
						if (!cacheMap.TryGetValue(key, out analysisDocTypes))
						{
							analysisDocTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
							cacheMap.Add(key, analysisDocTypes);
						}
					}
					else
					{
						analysisDocTypes = getAnalysisDocTypes(EpicChart.FacilityNumber);
						_coreSession.Cache.AddItem(CoreCacheKey.CacheMap, new CacheMap { { key, analysisDocTypes } });
					}
				}

				ChartXItemDataList chartItems = EpicChart.GetChartItems();
				foreach (ChartXItemData chartItem in chartItems)
				{
					// Analysis tab document types should be filtered
					// If there are no approved doc types, we can just ignore the analysis doc types above
					if (analysisDocTypes.Count <= 0 || analysisDocTypes.Contains(chartItem.DocumentTypeID))
					{
						if (DocumentType.FromID(_coreSession.DataSourceName, chartItem.DocumentTypeID).FileTypeID != DocumentFileType.SnapshotFT)
						{
							MedicalRecordsDocument document = chartItem.Document;

							PropertyBag properties = new PropertyBag();
							properties["name"] = document.NameLocalized;
							properties["ID"] = document.ID;
							properties["ptLvl"] = false;

							Element documentElement = new Element("document", properties);
							documents.Add(documentElement);
						}
					}
				}

				// Get Patient-level documents filtered by Analysis Tabs
				MedicalRecordsDocumentList patientLevelDocs = EpicChart.GetPatientLevelDocuments();
				foreach (MedicalRecordsDocument patientLevelDoc in patientLevelDocs)
				{
					// Analysis tab document types should be filtered
					// If there are no approved doc types, we can just ignore the analysis doc types above
					if (analysisDocTypes.Count <= 0 || analysisDocTypes.Contains(patientLevelDoc.DocumentTypeID))
					{
						if (DocumentType.FromID(_coreSession.DataSourceName, patientLevelDoc.DocumentTypeID).FileTypeID != DocumentFileType.SnapshotFT)
						{
							PropertyBag properties = new PropertyBag();
							properties["name"] = patientLevelDoc.NameLocalized;
							properties["ID"] = patientLevelDoc.ID;
							properties["ptLvl"] = true;

							Element documentElement = new Element("document", properties);
							documents.Add(documentElement);
						}
					}
				}
			}

			return documents;
		}

		/// <summary>
		/// Gets a list of physicians associated with the current chart's facility,
		/// including the current user if indicated by 'includeUser'.
		/// </summary>
		/// <param name="includeUser">true means to include the current user, regardless of privileges</param>
		/// <returns>The list of physicians</returns>
		public PhysicianList GetEligiblePhysicians(bool includeUser)
		{
			PhysicianList physicians = null;

			if (_config.IsFilterPhysiciansByFacility &&
				EpicChart != null && EpicChart.FacilityNumber > 0)
			{
				physicians = Meldanix.Core.MedicalRecords.Physician.GetPhysiciansForFacilityID(_coreSession,
					EpicChart.FacilityNumber, includeUser);
			}

			return physicians;
		}

		/// <summary>
		/// Gets a sorted list of all physicians
		/// </summary>
		/// <param name="includeDeactivated">Inclue deactivated physicians</param>
		/// <param name="sort">Whether or not to sort the phyisicans</param>
		/// <returns></returns>
		public PhysicianList GetAllPhysicians(bool includeDeactivated, bool sort)
		{
			PhysicianList physicians = Meldanix.Core.MedicalRecords.Physician.GetAllPhysicians(_coreSession, includeDeactivated);

			if (sort)
			{
				return GetSortedPhysicians(physicians);
			}
			
			return physicians;
		}

		/// <summary>
		/// Gets a sorted list of Physicians that were either on the chart or been added recently.
		/// </summary>
		/// <param name="physicianIds">Ids for the list of recently added Physicians.</param>
		/// <returns></returns>
		public PhysicianList GetChartAndRecentPhysiciansByPhysicianIds(string[] physicianIds)
		{
			ChartPhysicians chartPhysicians = new ChartPhysicians(EpicChart);
			_physicians = GetAllPhysicians(true, true);
			DistinctPhysicianList physicians = new DistinctPhysicianList();
			Physician currentPhysician;

			foreach (string phyisicianID in physicianIds)
			{
				if (!String.IsNullOrWhiteSpace(phyisicianID) && TryGetPhysicianByPhysicianId(phyisicianID, out currentPhysician))
				{
					physicians.Add(currentPhysician);
				}
			}

			if (chartPhysicians.AttendingPhysicianID > 0 && !IsPhysicianExist(chartPhysicians.AttendingPhysicianID, physicians) && TryGetPhysicianById(chartPhysicians.AttendingPhysicianID, out currentPhysician))
			{
				physicians.Add(currentPhysician);
			}

			if (chartPhysicians.AdmittingPhysicianID > 0 && !IsPhysicianExist(chartPhysicians.AdmittingPhysicianID, physicians) && TryGetPhysicianById(chartPhysicians.AdmittingPhysicianID, out currentPhysician))
			{
				physicians.Add(currentPhysician);
			}

			if (chartPhysicians.PrimaryCarePhysicianID > 0 && !IsPhysicianExist(chartPhysicians.PrimaryCarePhysicianID, physicians) && TryGetPhysicianById(chartPhysicians.PrimaryCarePhysicianID, out currentPhysician))
			{
				physicians.Add(currentPhysician);
			}

			if (chartPhysicians.ReferringPhysicianID > 0 && !IsPhysicianExist(chartPhysicians.ReferringPhysicianID, physicians) && TryGetPhysicianById(chartPhysicians.ReferringPhysicianID, out currentPhysician))
			{
				physicians.Add(currentPhysician);
			}

			return GetSortedPhysicians(physicians);
		}

		private bool IsPhysicianExist(long id, PhysicianList physicians)
		{
			return physicians.Any(p => p.ID == id);
		}

		private bool TryGetPhysicianById(long id, out Physician physician)
		{
			physician = null;

			try
			{
				physician = _physicians.First(s => s.ID == id);
				return true;
			}
			catch
			{
				return false;
			}
		}

		private bool TryGetPhysicianByPhysicianId(string phyisicianID, out Physician physician)
		{
			physician = null;

			try
			{
				physician = _physicians.First(s => s.PhysicianID.Equals(phyisicianID, StringComparison.CurrentCultureIgnoreCase));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Sorts the physicians based on the configuration sort settings.
		/// </summary>
		/// <param name="physicians">List of physicians to sort.</param>
		/// <returns>Sorted Physician List.</returns>
		public PhysicianList GetSortedPhysicians(PhysicianList physicians)
		{
			switch (_config.Sort)
			{
				case EpicSD4ESortType.PhysicianIDAlpha:
					physicians.Sort(new PhysNumberAlphaComparer());
					break;
				case EpicSD4ESortType.PhysicianIDNumeric:
					physicians.Sort(new PhysNumberNumericComparer());
					break;
				case EpicSD4ESortType.SignatureName:
					physicians.Sort(new SignatureNameComparer());
					break;
			}

			return physicians;
		}

		/// <summary>
		/// Perform a physician search.  Wrapper function for calling the provided ISearchPhysicanProvider by Meldanix.
		/// </summary>
		/// <param name="physicians">Array of physicians to be searched.</param>
		/// <param name="provider">The ISearchPhysicianProvider instance performing the actual search.</param>
		/// <param name="criteria">The search criteria (user input).</param>
		/// <param name="specialty">The filter specialty (from the HC_CustomAnalysisMetaData object).</param>
		/// <returns>A list of IPhysician objects (PhysiciansearchResultsList) that match the params provided.</returns>
		public IPhysicianSearchResults Search(IEnumerable<IPhysician> physicians, IPhysicianSearchProvider provider, string criteria, string specialty)
		{
			Logger.ILogger.LogTrace("Enter EpicSD4E.Search()");
			Logger.ILogger.LogDebug("Server Side Physician Search Enabled = {0}", _config.IsServerSidePhysicianSearchEnabled);
			if (!_config.IsServerSidePhysicianSearchEnabled)
			{
				throw new MedicalRecordsBadConfigurationException("Server Side Physician Search disabled. Configuration setting 'enableServerSidePhysicianSearch' is missing or set to false.");
			}

			// Verify arguments
			Guard.VerifyArgumentNotNull(physicians, "physicians");
			Guard.VerifyArgumentNotNull(provider, "provider");

			return provider.Search(physicians, criteria, specialty);
		}

		/// <summary>
		/// Allow a deficiency to be rejected
		/// </summary>
		/// <param name="deficiencyID">The id of the deficiency to reject</param>
		/// <param name="rejectReason">The reason the deficiency was rejected</param>
		public void RejectDeficiency(long deficiencyID, string rejectReason)
		{
			if (EpicChart != null)
			{
				validateSessionHasAccessToChart();
			}

			// Validate deficiency
			DocumentDeficiency deficiency = getDeficiencyForChart(deficiencyID);
			if (deficiency.Status != DeficiencyStatus.PendingPhysicianResponse
				&& deficiency.Status != DeficiencyStatus.RejectedForPhysicianCompletion)
			{
				throw new MedicalRecordsInvalidOptionException("The deficiency is not pending completion.");
			}

			Physician cspo = Physician.FromUser(_coreSession, _coreSession.User);
			if (cspo == null)
			{
				throw new MedicalRecordsNoPermissionException("User does not have permission to reject a deficiency.");
			}

			bool isOnBehalfOf = cspo.UserID != deficiency.PhysicianAssignedID;

			cspo.CheckPhysicianAssignment(_coreSession, deficiency, isOnBehalfOf);

			deficiency.PhysicianCompletedID = cspo.UserID;
			deficiency.PhysicianDecisionDate = DateTime.Now;
			deficiency.ResidentCompletedID = 0;
			deficiency.ResidentDecisionDate = Meldanix.BelviZaEmptyTime.Value;
			deficiency.Status = DeficiencyStatus.RejectedForRehabilitation;
			deficiency.RejectReason = rejectReason;

			deficiency.DeficiencyMessage = deficiency.DeficiencyMessage + " \r\n" + rejectReason;
			deficiency.DirtyKey = 1;
			deficiency.Save(MedicalControlSystem.Epic);

			deficiency.ResetNoteTypeForRejectDeficiency();

			new DeficiencyTransactionLog(_coreSession, deficiency.ChartID, DeficiencyTransactionLogAction.PhysicianRejectedDeficiency)
			{
				DocumentID = deficiency.DocumentID,
				DeficiencyID = deficiency.ID
			}.Save();
		}

		#endregion // Public methods

		#region Private methods

		private void acceptMissingInfoDeficiency(DocumentDeficiency deficiency, string message)
		{
			Document document = Document.FromID(_coreSession, deficiency.DocumentID);
			Note note = document.Notes.Find(deficiency.NoteID);

			verifyMissingInfoDeficiency(deficiency, note);

			Physician cspo = Physician.FromUser(_coreSession, _coreSession.User);
			bool isOnBehalfOf = cspo.UserID != deficiency.PhysicianAssignedID;
			cspo.CheckPhysicianAssignment(_coreSession, deficiency, isOnBehalfOf);

			string approvedNoteText = cspo.GetApprovedSignatureDeficiencyNoteText(_coreSession, isOnBehalfOf, deficiency.PhysicianAssignedID);
			deficiency.DeficiencyMessage = deficiency.DeficiencyMessage + "~~~" + approvedNoteText;

			NoteType missingInfoApprovedNoteType = NoteType.GetNoteTypes(_coreSession).Find(NoteTypeID.MissingInfoDeficiencyApprovedNote);
			if (missingInfoApprovedNoteType == null ||
				!missingInfoApprovedNoteType.CanI(_coreSession, NoteTypePrivilege.WriteCreate))
			{
				ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, "User [" + _coreSession.User.DisplayName + "] does not have create rights to the Missing Info Approved deficiency note type.");
				throw new MedicalRecordsBadConfigurationException();
			}

			using (_coreSession.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.ReadWrite | NoteTypePrivilege.Create))
			{
				note.NoteType = missingInfoApprovedNoteType;
				note.Text = message ?? String.Empty;
				document.StoreNotes();

				deficiency.Status = DeficiencyStatus.Completed;
				deficiency.PhysicianCompletedID = _coreSession.User.ID;
				deficiency.PhysicianDecisionDate = DateTime.Now;
				deficiency.RejectReason = String.Empty;

				deficiency.DirtyKey = 1;
				deficiency.Save(MedicalControlSystem.Epic);
				new DeficiencyTransactionLog(_coreSession, deficiency.ChartID, DeficiencyTransactionLogAction.PhysicianAcceptedDeficiency)
				{
					DocumentID = deficiency.DocumentID,
					DeficiencyID = deficiency.ID
				}.Save();
			}
		}

		private void acceptSignatureDeficiency(DocumentDeficiency deficiency)
		{
			Document document = null;

			using (_coreSession.Security.OverrideDocumentQuerySecurityChecks())
			{
				document = Document.FromID(_coreSession, deficiency.DocumentID);
			}

			Note note = document.Notes.Find(deficiency.NoteID);

			verifySignatureDeficiency(deficiency, note);

			Physician cspo = Physician.FromUser(_coreSession, _coreSession.User);

			bool isOnBehalfOf = cspo.UserID != deficiency.PhysicianAssignedID;

			cspo.CheckPhysicianAssignment(_coreSession, deficiency, isOnBehalfOf);

			NoteType acceptedNoteType = NoteType.GetNoteTypes(_coreSession).Find(NoteTypeID.SignatureDeficiencyApprovedNote);

			string approvedNoteText = cspo.GetApprovedSignatureDeficiencyNoteText(_coreSession, isOnBehalfOf, deficiency.PhysicianAssignedID);

			if (acceptedNoteType == null ||
				!acceptedNoteType.CanI(_coreSession, NoteTypePrivilege.WriteCreate))
			{
				ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, "User [" + _coreSession.User.DisplayName + "] does not have create rights to the Signature Approved deficiency note type.");
				throw new MedicalRecordsBadConfigurationException();
			}

			using (_coreSession.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.ReadWrite | NoteTypePrivilege.Create))
			{
				note.NoteType = acceptedNoteType;
				note.Text = approvedNoteText;
				document.StoreNotes();

				deficiency.Status = DeficiencyStatus.Completed;
				deficiency.PhysicianCompletedID = _coreSession.User.ID;
				deficiency.PhysicianDecisionDate = DateTime.Now;

				deficiency.DirtyKey = 1;
				deficiency.Save(MedicalControlSystem.Epic);

				new DeficiencyTransactionLog(_coreSession, deficiency.ChartID, DeficiencyTransactionLogAction.PhysicianAcceptedDeficiency)
				{
					DocumentID = deficiency.DocumentID,
					DeficiencyID = deficiency.ID
				}.Save();
			}
		}

		private void addSignatureDeficiency(Note note, DocumentDeficiency deficiency, Document document, long physicianID)
		{
			if (note.NoteType.ID != NoteTypeID.SignatureNotApproved)
			{
				throw new MedicalRecordsInvalidOptionException(
					"The note on the deficiency is not of type 'signature not approved'.");
			}

			deficiency.Type = DeficiencyType.SignatureDeficiency;
			deficiency.Save(MedicalControlSystem.Epic);
			deficiency.LogCreated();

			note.Text = Physician.GetPendingSignatureDeficiencyNoteText(_coreSession, physicianID);
			document.StoreNotes();
		}

		private void addMissingInfoDeficiency(Note note, DocumentDeficiency deficiency, Document document)
		{
			if (note.NoteType.ID != NoteTypeID.MissingInformation)
			{
				throw new MedicalRecordsInvalidOptionException(
					"The note on the deficiency is not of type 'missing info'.");
			}

			deficiency.Type = DeficiencyType.MissingInfoDeficiency;
			deficiency.Save(MedicalControlSystem.Epic);
			deficiency.LogCreated();

			note.Text = deficiency.DeficiencyMessage;
			document.StoreNotes();
		}

		private List<long> getAnalysisDocTypes(long facilityID)
		{
			List<long> analysisDocTypes = new List<long>();
			UIPreference prefs = UIPreference.GetUIPreferenceForFacilityID(facilityID, _coreSession.DataSourceName);
			if (prefs != null)
			{
				UITabList tabList = UITab.GetTabsByUIPreferenceID(_coreSession, prefs.ID);
				foreach (UITab tab in tabList)
				{
					if (tab.IsAnalysisTab)
					{
						DocumentTypeList tabDocTypes = tab.GetDocumentTypes(_coreSession);
						foreach (DocumentType docType in tabDocTypes)
						{
							if (!analysisDocTypes.Contains(docType.ID))
							{
								analysisDocTypes.Add(docType.ID);
							}
						}
					}
				}
			}
			return analysisDocTypes;
		}

		private void verifyMissingInfoDeficiency(DocumentDeficiency deficiency, Note note)
		{
			if (deficiency.Type != DeficiencyType.MissingInfoDeficiency)
			{
				throw new MedicalRecordsInvalidOptionException("The deficiency is not a missing info deficiency.");
			}

			if (DeficiencyStatus.PendingPhysicianResponse != deficiency.Status)
			{
				throw new MedicalRecordsInvalidOptionException("The deficiency is not pending completion.");
			}

			if (note.NoteType.ID != NoteTypeID.MissingInformation)
			{
				throw new MedicalRecordsInvalidOptionException("The note on the deficiency is invalid! Cannot sign deficiency.");
			}
		}

		private static void verifySignatureDeficiency(DocumentDeficiency deficiency, Note note)
		{
			if (deficiency.Type != DeficiencyType.SignatureDeficiency)
			{
				throw new MedicalRecordsInvalidOptionException("The deficiency is not a signature deficiency.");
			}

			if (DeficiencyStatus.PendingPhysicianResponse != deficiency.Status)
			{
				throw new MedicalRecordsInvalidOptionException("The deficiency is not pending completion.");
			}

			if (note.NoteType.ID != NoteTypeID.SignatureNotApproved)
			{
				throw new MedicalRecordsInvalidOptionException("The note on the deficiency is invalid! Cannot sign deficiency.");
			}
		}

		private bool hasRequiredNoteTypePrivileges(NoteTypePrivilege currentPrivileges, NoteTypePrivilege requiredPrivileges)
		{
			return currentPrivileges.IsFlagSet(requiredPrivileges);
		}

		/// <summary>
		/// Verifies that the user's session has at least one of the required privileges.
		/// </summary>
		/// <param name="medRecPrivs">Privilege requirement for the medical records functionality.</param>
		private void verifySessionHasOneOf(params MedicalRecordsPrivilegeType[] medRecPrivs)
		{
			if (!medRecPrivs.Any(priv => Meldanix.Core.MedicalRecords.Privilege.HasPrivilege(_coreSession, priv)))
			{
				TraceLogWriter.Write("Session does not have privileges to view deficiencies.");
				throw new MedicalRecordsNoPermissionException("The user does not have the requested medical records privileges.");
			}
		}

		/// <summary>
		/// Determines whether the current user may access the given chart.
		/// </summary>
		private bool hasChartAccess(Chart chart)
		{
			if (chart == null)
			{
				return false;
			}

			// check for chart access for this user
			ChartAccessList chartAccessList = ChartAccess.GetChartAccessForUser(_coreSession);
			ILookup<long, ChartAccess> chartAccessLookup = chartAccessList.ToLookup(a => a.ChartID);
			if (chartAccessLookup.Contains(chart.ID))
			{
				return true;
			}

			// check if chart is marked as VIP before checking facility
			// if chart is VIP facility doesn't matter
			if (!chart.IsVIP)
			{
				// Verify that the user has access to the chart's facility
				MedicalFacilityList authorizedFacilities = MedicalFacility.GetAuthorizedFacilities(_coreSession);
				ILookup<long, MedicalFacility> facilityLookup = authorizedFacilities.ToLookup(f => f.ID);
				if (facilityLookup.Contains(chart.FacilityNumber))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Loads a deficiency and verifies that it belongs to this chart, or, when no chart
		/// is open, that the user has access to the deficiency's chart.
		/// </summary>
		private DocumentDeficiency getDeficiencyForChart(long deficiencyID)
		{
			DocumentDeficiency deficiency = DocumentDeficiency.GetDeficiency(_coreSession, deficiencyID);

			Chart chart = EpicChart;
			bool allowed = chart != null
				? deficiency.ChartID == chart.ID
				: hasChartAccess(deficiency.Chart);

			if (!allowed)
			{
				TraceLogWriter.Write($"Deficiency with Id: [{deficiencyID}] is not on a chart accessible in this context.");
				throw new MedicalRecordsNoPermissionException("Unable to verify access to the specified chart.");
			}

			return deficiency;
		}

		/// <summary>
		/// VIP charts by default cannot be searched by users without the proper facility rights;
		/// This throws an exception when the user does not have sufficient privileges to access
		/// the deficiencies off of the chart.
		/// </summary>
		private void validateSessionHasAccessToChart()
		{
			if (!EpicChart.AccessRights)
			{
				TraceLogWriter.Write($"Session does not have access to the chart with Id: [{EpicChart.ID}], so no deficiencies off of this chart can be read by the user.");
				throw new MedicalRecordsNoPermissionException("Unable to verify access to the specified chart.");
			}
		}

		#endregion // Private methods

		#region Private comparer classes

		private class PhysNumberAlphaComparer : IComparer<Physician>
		{
			#region IComparer<Physician> Members

			public int Compare(Physician x, Physician y)
			{
				return x.PhysicianID.CompareTo(y.PhysicianID);
			}

			#endregion
		}

		private class PhysNumberNumericComparer : IComparer<Physician>
		{
			#region IComparer<Physician> Members

			public int Compare(Physician x, Physician y)
			{
				return Convert.ToInt64(x.PhysicianID).CompareTo(Convert.ToInt64(y.PhysicianID));
			}

			#endregion
		}

		private class SignatureNameComparer : IComparer<Physician>
		{
			#region IComparer<Physician> Members

			public int Compare(Physician x, Physician y)
			{
				return x.SignatureName.CompareTo(y.SignatureName);
			}

			#endregion
		}

		#endregion // Private comparer classes
	}
}
