/*
 * Declares the internal contract for one deficiency in the deficiency list: identifiers,
 * delinquency data, type and status, chart and patient index fields, capability flags, and links
 * to the transcription, core document and backing deficiency. Only DeficiencyMessage and
 * DictationJobID have setters. Accept and Reject take the acting physician and a covering flag,
 * and Save is declared as a separate call.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using System;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
	internal interface IDeficiencyPopDeficiency
	{
		long ID { get; }
		long ChartID { get; }
		long DelinquencyLevelColor { get; }
		long DelinquencyLevel { get; }
		/// <summary>
		/// DocumentID is nullable, so a deficiency can carry no document, and code reading this
		/// value must handle null.
		/// </summary>
		long? DocumentID { get; }
		long FacilityID { get; }
		long ResidentAssignedID { get; }
		long PhysicianAssignedID { get; }
		DeficiencyType Type { get; }
		DeficiencyStatus Status { get; }
		bool Stat { get; }
		DateTime AdmitDate { get; }
		DateTime DischargeDate { get; }
		string ChartIDNumber { get; }
		string ChartAssigningAuthority { get; }
		/// <summary>
		/// The message and the dictation job ID are the only settable members, and writing them is
		/// declared apart from Save.
		/// </summary>
		string DeficiencyMessage { get; set; }
		string DictationJobID { get; set; }
		string MPINumber { get; }
		string MasterPatientIndexAssigningAuthority { get; }
		string MedicalRecordNumber { get; }
		string MedicalRecordAssigningAuthority { get; }
		bool IsPhysicianQuery { get; }
		bool IsDocumentDeficiency { get; }
		bool IsExternalDeficiency { get; }
		bool IsDeficiencyTextEditable { get; }
		bool IsDualDocumentDeficiency { get; }

		Transcription Transcription { get; }
		Document CoreDocument { get; }
		IDeficiency BackingDeficiency { get; }

		void Accept(Physician physician, bool isCovering);
		string GetChartMetaDataValueForDisplay(ChartMetaDataType chartMetaDataType);
		void Reject(Physician physician, string reason, bool isCovering);
		void Save();
	}
}
