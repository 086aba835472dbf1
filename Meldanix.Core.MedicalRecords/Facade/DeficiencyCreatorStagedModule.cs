/*
 * Exposes the staged-deficiency operations for one Session, forwarding each call to
 * StagedDocumentDeficiency or DocumentDeficiency with that session added. Each create method
 * passes its arguments through unchanged and returns nothing. GetStagedDeficiency loads one staged
 * deficiency and also chooses which physicians may be assigned to it, based on its type and a
 * data-source setting. SaveStagedDocumentDeficiency reloads a deficiency by ID, overwrites its
 * editable fields and saves it. The constructor runs the privilege and queue checks, so they
 * happen before any of these methods can be called on an instance.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Workflow;
using Meldanix.Core;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.Facade
{
	internal class DeficiencyCreatorStagedModule : MRMModuleBase
	{
		internal DeficiencyCreatorStagedModule(Session session)
			: base(session)
		{
			// These checks sit in the constructor, so every instance has gone through them before
			// any create, load or save method can run.
			CheckPrivilege(MedicalRecordsPrivilegeType.ChartCreation);
			CheckIndexingAndScanQueues();
		}

		/// <summary>
		/// The parameter order here is (documentID, documentTypeID), the reverse of
		/// GetStagedDeficiencyTypeInfo below, so callers must match each method's own order.
		/// </summary>
		internal StagedDocumentDeficiencyList GetValidatedStagedDeficiencies(long documentID, long documentTypeID)
		{
			return StagedDocumentDeficiency.GetValidatedStagedDeficiencies(Session, documentID, documentTypeID);
		}

		/// <summary>
		/// Takes (documentTypeID, documentID) and forwards them in that same order, with the
		/// session last rather than first.
		/// </summary>
		internal DeficiencyTypeInfo GetStagedDeficiencyTypeInfo(long documentTypeID, long documentID)
		{
			return DocumentDeficiency.GetDeficiencyTypeInfo(documentTypeID, documentID, Session);
		}

		/// <summary>
		/// The dual variants take a secondary signer ID in addition to the assigned physician, and
		/// the signature variants take no message text.
		/// </summary>
		internal void CreateStagedDualEditableTranscriptionDeficiency(long assignedPhysicianID, long secondarySignerID, long documentID, long pageNumber, long noteID, string message, bool isStat)
		{
			StagedDocumentDeficiency.CreateDualEditableTranscriptionDeficiency(Session, assignedPhysicianID, secondarySignerID, documentID, pageNumber, noteID, message, isStat);
		}

		internal void CreateStagedDualSignatureDeficiency(long assignedPhysicianID, long secondarySignerID, long documentID, long pageNumber, long noteID, bool isStat)
		{
			StagedDocumentDeficiency.CreateDualSignatureDeficiency(Session, assignedPhysicianID, secondarySignerID, documentID, pageNumber, noteID, isStat);
		}

		internal void CreateStagedEditableTranscriptionDeficiency(long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool isStat)
		{
			StagedDocumentDeficiency.CreateEditableTranscriptionDeficiency(Session, assignedPhysicianID, documentID, pageNumber, noteID, message, isStat);
		}

		internal void CreateStagedMissingDiagnosisDeficiency(long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool isStat)
		{
			StagedDocumentDeficiency.CreateMissingDiagnosisDeficiency(Session, assignedPhysicianID, documentID, pageNumber, noteID, message, isStat);
		}

		internal void CreateStagedMissingInfoDeficiency(long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool isStat)
		{
			StagedDocumentDeficiency.CreateMissingInfoDeficiency(Session, assignedPhysicianID, documentID, pageNumber, noteID, message, isStat);
		}

		internal void CreateStagedOtherDeficiency(long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool isStat)
		{
			StagedDocumentDeficiency.CreateOtherDeficiency(Session, assignedPhysicianID, documentID, pageNumber, noteID, message, isStat);
		}

		internal void CreateStagedSignatureDeficiency(long assignedPhysicianID, long documentID, long pageNumber, long noteID, bool isStat)
		{
			StagedDocumentDeficiency.CreateSignatureDeficiency(Session, assignedPhysicianID, documentID, pageNumber, noteID, isStat);
		}

		internal StagedDocumentDeficiency GetStagedDeficiency(long stagedDeficiencyID, out PhysicianList physicians)
		{
			StagedDocumentDeficiency deficiency = StagedDocumentDeficiency.GetDeficiency(Session, stagedDeficiencyID);
			// Both flags are null-guarded, so a missing deficiency gives false for each; the
			// method still fills the physician list and then returns null.
			bool isDualEditableTranscription = deficiency != null && deficiency.IsDualEditableTranscription;
			// A deficiency counts as transcription-type when its Type is TranscriptionCorrection
			// or EditableTranscriptionError, or when it is a dual editable transcription.
			bool isTranscriptionType = deficiency != null && (deficiency.Type == DeficiencyType.TranscriptionCorrection || deficiency.Type == DeficiencyType.EditableTranscriptionError || isDualEditableTranscription);
			// This empty list is replaced in both branches below, so the out parameter is never
			// left unassigned.
			physicians = new PhysicianList();
			// For example, a Signature deficiency with AllowSecondaryOnlyDeficiencies off takes
			// the else branch and gets nonresident physicians only; the same deficiency with the
			// setting on gets every physician, deactivated ones included.
			if (isTranscriptionType || MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).AllowSecondaryOnlyDeficiencies)
			{
				physicians = Physician.GetAllPhysicians(Session, includeDeactivated: true);
			}
			else
			{
				physicians = Physician.GetNonresidentPhysicians(Session, true);
			}
			return deficiency;
		}

		internal StagedDocumentDeficiency SaveStagedDocumentDeficiency(long deficiencyID, long physAssignedNum, long residentAssignedNum, long documentID, long pageNum, long noteNum, string deficiencyMessage, bool stat)
		{
			// Only an existing deficiency is updated; there is no path here that inserts a new
			// one.
			StagedDocumentDeficiency deficiency = StagedDocumentDeficiency.GetDeficiency(Session, deficiencyID);
			if (deficiency != null)
			{
				deficiency.PhysAssignedNum = physAssignedNum;
				deficiency.ResidentAssignedNum = residentAssignedNum;
				deficiency.DocumentID = documentID;
				deficiency.PageNum = pageNum;
				deficiency.NoteNum = noteNum;
				deficiency.DeficiencyMessage = deficiencyMessage;
				deficiency.Stat = stat;
				// Save runs only after all seven fields are set, so one call persists them
				// together.
				deficiency.Save();
			}
			// When no deficiency has that ID, nothing is saved and null is returned.
			return deficiency;
		}
	}
}
