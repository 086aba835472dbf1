/*
 * Wraps one failed-to-burn record (an mrfailedtoburn row) with the chart, chart extension, note,
 * document and deficiency it belongs to, and exposes their fields as properties for a burn-error
 * work queue. The static helpers each create a BurnErrorsDataAccess on the given session to list,
 * fetch, count or delete these records by facility, note, item or deficiency number. OnUpdateNote
 * and MarkAsFixed write changes back through the same data-access class. Most properties read the
 * objects passed to the full constructor, so an instance built with the parameterless constructor
 * has none of them set.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// The stored record lives in the base's dataObject; ID, DocumentID, NoteID, DeficiencyID,
	/// UserID and FailureDate read and write that row directly, so a later Save or Update persists
	/// their values.
	/// </summary>
	public class BurnError : CoreDataObjectContainerSessionBased<mrfailedtoburn>
	{
		private readonly DocumentDeficiency _docDeficiency;

		private readonly MedicalRecordsDocument _medicalRecordsDocument;

		private readonly chart _chart;

		private readonly chtextension _chartExtension;

		private readonly notetable _note;

		private bool _containsTranscriptionOrForm;

		/// <summary>
		/// -1 means the document type has not been loaded yet; DocumentTypeID fills it from the
		/// document on first read.
		/// </summary>
		private long _documentTypeID = -1L;

		private string _reDropNoteText;

		public BurnError()
		{
		}

		/// <summary>
		/// The chart's number keys the MedicalRecordsDocument and DocumentDeficiency wrappers, so
		/// chart must not be null here.
		/// </summary>
		public BurnError(Session session, mrfailedtoburn failedToBurn, chart chart, docdeficiency docDeficiency, itemdata itemDataRow, notetable note, chtextension chartExtension)
		{
			base.SessionObject = session;
			base.dataObject = failedToBurn;
			_chart = chart;
			_chartExtension = chartExtension;
			_medicalRecordsDocument = new MedicalRecordsDocument(session, chart.chtnum, itemDataRow);
			_docDeficiency = new DocumentDeficiency(session, docDeficiency, chart);
			_note = note;
		}

		/// <summary>
		/// Builds the facility choices for a queue picker: an "all" entry with ID -2 comes first,
		/// followed by the data source's facilities in the order GetMedicalFacilities returns them.
		/// </summary>
		internal static MedicalFacilityList GetAuthorizedFacilities(Session session)
		{
			MedicalFacilityList obj = new MedicalFacilityList();
			MedicalFacility[] collection = new MedicalFacility[1]
			{
				new MedicalFacility
				{
					ID = -2L,
					Name = Meldanix.Localization.Strings.GetString("STR_RC_ALL")
				}
			};
			((DataObjectListBase<MedicalFacility>)obj).AddRange((IEnumerable<MedicalFacility>)collection);
			((DataObjectListBase<MedicalFacility>)obj).AddRange((IEnumerable<MedicalFacility>)MedicalFacility.GetMedicalFacilities(session.DataSourceName));
			return obj;
		}

		/// <summary>
		/// Takes the session as an untyped state object. It returns the facility's burn-error count
		/// as text. It returns null when state is not a Session, when queue is null, or when the
		/// system settings turn queue counts off.
		/// </summary>
		internal static string GetFacilityBurnErrorsCount(MedicalFacility queue, object state)
		{
			Session session = state as Session;
			if (session != null && queue != null && MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).ShowQueueCounts)
			{
				BurnErrorsDataAccess burnErrorsDataAccess = new BurnErrorsDataAccess(session);
				return burnErrorsDataAccess.GetFacilityBurnErrorsCount(queue.ID).ToString();
			}
			return null;
		}

		internal static BurnErrorList GetBurnErrors(Session session, long facilityID)
		{
			BurnErrorsDataAccess burnErrorsDataAccess = new BurnErrorsDataAccess(session);
			return burnErrorsDataAccess.GetFailedToBurnErrors(session, facilityID);
		}

		internal static BurnError GetBurnError(Session session, long burnErrorID)
		{
			BurnErrorsDataAccess burnErrorsDataAccess = new BurnErrorsDataAccess(session);
			return burnErrorsDataAccess.GetFailedToBurnError(burnErrorID);
		}

		internal static BurnErrorList GetBurnErrorsByNoteID(Session session, long noteID)
		{
			BurnErrorsDataAccess burnErrorsDataAccess = new BurnErrorsDataAccess(session);
			return burnErrorsDataAccess.GetFailedToBurnErrorsByNoteID(noteID);
		}

		internal static void DeleteByItemNum(Session session, long itemnum)
		{
			BurnErrorsDataAccess burnErrorsDataAccess = new BurnErrorsDataAccess(session);
			burnErrorsDataAccess.DeleteBurnErrorByItemNum(itemnum);
		}

		internal static void DeleteByDfcyNum(Session session, long dfcynum)
		{
			BurnErrorsDataAccess burnErrorsDataAccess = new BurnErrorsDataAccess(session);
			burnErrorsDataAccess.DeleteBurnErrorByDfcyNum(dfcynum);
		}

		internal static void DeleteByNoteNum(Session session, long notenum)
		{
			BurnErrorsDataAccess burnErrorsDataAccess = new BurnErrorsDataAccess(session);
			burnErrorsDataAccess.DeleteBurnErrorByNoteNum(notenum);
		}

		/// <summary>
		/// Copies the note's current document ID onto each burn error linked to the note's ID and
		/// saves each one separately.
		/// </summary>
		internal static void OnUpdateNote(Session session, Note note)
		{
			foreach (BurnError burnError in GetBurnErrorsByNoteID(session, note.ID))
			{
				burnError.DocumentID = note.DocumentID;
				new BurnErrorsDataAccess(session).Save(burnError);
			}
		}

		/// <summary>
		/// Stamps the current session user as the one who fixed the record. It reports success only
		/// when the update affects exactly one row; zero or several rows both give false.
		/// </summary>
		public bool MarkAsFixed()
		{
			UserID = base.Session.User.ID;
			return new BurnErrorsDataAccess(base.Session).Update(this) == 1;
		}

		public long DeficiencyTypeName => _docDeficiency.GetDeficiencyTypeDisplayName();

		public long DeficiencyTypeID => (long)_docDeficiency.Type;

		public DeficiencyType DeficiencyType => _docDeficiency.Type;

		public long DocumentTypeID
		{
			get
			{
				// A stored -1 causes a read from the document, whether the value was never set or
				// was set back to -1. Any other value, including one assigned through the setter,
				// is returned unchanged.
				if (_documentTypeID == -1)
				{
					_documentTypeID = _medicalRecordsDocument.DocumentTypeID;
				}
				return _documentTypeID;
			}
			set
			{
				_documentTypeID = value;
			}
		}

		public long PageNumber => _docDeficiency.PageNumber;

		public long PrimaryAssignedID => _docDeficiency.PhysicianAssignedID;

		public long ResidentAssignedID => _docDeficiency.ResidentAssignedID;

		public long ResidentCompletedID => _docDeficiency.ResidentCompletedID;

		public bool ContainsTranscriptionOrForm
		{
			get
			{
				return _containsTranscriptionOrForm;
			}
			set
			{
				_containsTranscriptionOrForm = value;
			}
		}

		/// <summary>
		/// True only when the chart's control system is MRMS and the chart status is not closed.
		/// </summary>
		public bool CanAddDeficiency => ((MedicalControlSystem)_chart.mrcontrolsys).IsMRMS() && ((ChartStatus)(int)_chart.chtstatus).IsNotClosed();

		public long ChartID
		{
			get
			{
				return _chart.chtnum;
			}
			set
			{
				_chart.chtnum = value;
			}
		}

		public string ChartNumber => _chart.chtidnumber;

		public long DeficiencyID
		{
			get
			{
				return base.dataObject.dfcynum;
			}
			set
			{
				base.dataObject.dfcynum = value;
			}
		}

		public long MPIID => _chart.mpinum;

		public long DocumentID
		{
			get
			{
				return base.dataObject.itemnum;
			}
			set
			{
				base.dataObject.itemnum = value;
			}
		}

		public long FacilityID => base.dataObject.facilitynum;

		public DateTime FailureDate
		{
			get
			{
				return base.dataObject.failuredate;
			}
			set
			{
				base.dataObject.failuredate = value;
			}
		}

		public string FinancialClass => _chartExtension.financialclass;

		public long UserID
		{
			get
			{
				return base.dataObject.usernum;
			}
			set
			{
				base.dataObject.usernum = value;
			}
		}

		public long ID
		{
			get
			{
				return base.dataObject.failedburnnum;
			}
			set
			{
				base.dataObject.failedburnnum = value;
			}
		}

		public string MedRecNumber => _chart.medrecnumber;

		public string MPINumber => _chart.mpinumber;

		public long NoteID
		{
			get
			{
				return base.dataObject.notenum;
			}
			set
			{
				base.dataObject.notenum = value;
			}
		}

		public string NoteType
		{
			get
			{
				NoteType noteType = null;
				string result = string.Empty;
				// A positive note type number is looked up among the data source's note types, and
				// the result stays empty if no type matches. Zero or negative numbers give the
				// localized "not applicable" text instead.
				if (_note.notetypenum > 0)
				{
					noteType = Meldanix.Core.NoteType.GetNoteTypes(base.Session.DataSourceName).Find(_note.notetypenum);
					if (noteType != null)
					{
						result = noteType.NameLocalized;
					}
				}
				else
				{
					result = Meldanix.Localization.Strings.GetString("STR_RC_NOT_APPLICABLE");
				}
				return result;
			}
		}

		/// <summary>
		/// The raw integer stored in the record is cast straight to the enum, without any range
		/// check.
		/// </summary>
		public BurnFailureReason Reason => (BurnFailureReason)base.dataObject.failurereason;

		public string FirstName => _chart.ptfirstname;

		public string LastName => _chart.ptlastname;

		public string ReDropNoteText
		{
			get
			{
				return _reDropNoteText;
			}
			set
			{
				_reDropNoteText = value;
			}
		}

		public string NoteText => _note.notetext;

		public long NoteTypeID => _note.notetypenum;

		public bool AllowSecondaryOnlySigner
		{
			get
			{
				// Allowed only when the settings enable secondary-only deficiencies and neither
				// exclusion below applies.
				bool result = false;
				MedicalSystemSettings medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(base.Session.DataSourceName);
				if (medicalSystemSettings.AllowSecondaryOnlyDeficiencies)
				{
					// This excludes a primary-group failure where the deficiency was completed by
					// a different physician than the assigned one, with both IDs non-zero. For
					// example, with assigned 5 and completed 7 the result is false. With assigned
					// 5 and completed 5, or with completed 0, this check passes and the next one
					// decides.
					if ((Reason == BurnFailureReason.PrimaryGroupNotAssigned || Reason == BurnFailureReason.PrimaryGroupNotInCurrentGroup) && _docDeficiency.PhysicianAssignedID != 0L && _docDeficiency.PhysicianCompletedID != 0L && _docDeficiency.PhysicianAssignedID != _docDeficiency.PhysicianCompletedID)
					{
						result = false;
					}
					else if (_docDeficiency.Type == DeficiencyType.Centricity || _docDeficiency.IsDualEditableTranscription)
					{
						result = false;
					}
					else
					{
						result = true;
					}
				}
				else
				{
					result = false;
				}
				return result;
			}
		}
	}
}
