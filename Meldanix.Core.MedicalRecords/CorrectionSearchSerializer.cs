/*
 * Builds, once, the static serializer for correction tasks. It copies thirteen named properties
 * and adds derived display fields: the primary and secondary signer names, the assigned user's
 * name with an unassigned string key as fallback, the localized request type and status, the
 * facility name and the document type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Types.Serialization;
namespace Meldanix.Core.MedicalRecords
{
	internal class CorrectionSearchSerializer
	{
		/// <summary>
		/// Static field, so the fluent chain runs once when the type initializes, and
		/// CreateSerializer produces the shared instance.
		/// </summary>
		internal static ElementSerializer<CorrectionTask> Serializer = Serialization.Serializer.CreateIPostAddProperty<CorrectionTask>("ID", "ChartID", "DateCreated", "MRN", "ChartNumber", "RequestType", "Status", "DischargeDate", "AdmitDate", "DocumentID", "MPINumber", "FirstName", "LastName").AddPhysicianFullName("PrimarySignerName", "PrimarySigner")
			.AddPhysicianFullName("SecondarySignerName", "SecondarySigner")
			.AddDisplayName("UserAssignedName", "UserAssigned", "STR_RC_UNASSIGNED")
			.AddValue("RequestTypeName", (CorrectionTask p) => p.RequestType.LocalizeString())
			.AddValue("StatusName", (CorrectionTask p) => p.Status.LocalizeString())
			.AddFacilityName("FacilityName", "FacilityNumber")
			.AddValue("DocumentTypeName", delegate(CorrectionTask p, object o)
			{
				Session session = p.Session;
				// An ID of 0 yields an empty string and no lookup.
				if (p.DocumentTypeID == 0L)
				{
					return string.Empty;
				}
				DocumentType documentType = DocumentType.FromID(session.DataSourceName, p.DocumentTypeID);
				// When the type ID doesn't resolve, a trace line is logged and the type is taken
				// from the task's document instead. If the document or its type is missing, the
				// value is null rather than an empty string.
				if (documentType == null)
				{
					Meldanix.Logging.TraceLogWriter.Write("Unable to find Document Type ID '{0}' for correction task '{1}'. Attempting doc type retrieval from document '{2}'", p.DocumentTypeID, p.ID, p.DocumentID);
					documentType = Document.FromID(session, p.DocumentID)?.DocumentType;
				}
				return documentType?.NameLocalized;
			}).CreateSerializer();
	}
}
