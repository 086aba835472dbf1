/*
 * Defines builder chains that turn deficiency objects into serialized elements: a base field set,
 * a wider set with chart and patient fields, a variant for staged document deficiencies, and two
 * serializers built once from these chains. Each Get method starts a fresh chain, so a caller can
 * extend the returned builder and call CreateSerializer without affecting other serializers.
 * Chart-derived values are written under the key names from the chart data constants, so consumers
 * read deficiency and chart fields by one naming scheme.
 */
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
using System;
using Meldanix.Common.MedicalRecords;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    /// <summary>
    /// Holds no state apart from the two cached serializers, which are read-only through their
    /// properties.
    /// </summary>
    public static class DeficiencySerializer
    {
        /// <summary>
        /// Built once during static initialization and shared by all callers; it holds exactly the
        /// base deficiency fields.
        /// </summary>
        private static ElementSerializer<IDeficiency> _iDeficiencySerializer = GetBaseDeficiency().CreateSerializer();
        /// <summary>
        /// Extends its own base chain with facility name, discharge date, department name and
        /// status for the deficiency admin list.
        /// </summary>
        private static ElementSerializer<IDeficiency> _deficiencyAdminDeficiencyListSerializer = GetBaseDeficiency()
            .AddFacilityName(DataConstants.Chart.FacilityName, "FacilityID")
            .AddProperty("DischargeDate")
            .AddDepartmentName("DepartmentName", "DepartmentID")
            .AddProperty("Status")
            .CreateSerializer();

        public static ElementSerializer<IDeficiency> IDeficiencySerializer
        {
            get { return _iDeficiencySerializer; }
        }

        /// <summary>
        /// Returns the shared static instance, so every caller gets the same serializer object.
        /// </summary>
        public static ElementSerializer<IDeficiency> DeficiencyAdminDeficiencyListSerializer
        {
            get { return _deficiencyAdminDeficiencyListSerializer; }
        }

        // This query retrieves and serializes columns from Chart and Deficiency tables.
        //    - Deficiency is the base serializer, with all of its fields included
        //    - Chart fields are named the same as in Deficiency object.
        //    - Fields which were conflicting between popularation with Chart alias are now choosen intentionally 
        public static IPostAddValue<IDeficiency> GetBaseDeficiencyWithChart()
        {
            // Returns the builder rather than a serializer, so the caller can add more fields
            // before calling CreateSerializer. Each RenameTo changes only the output key of the
            // property just added; for example, the PatientSSN value is written under
            // DataConstants.Chart.SSN. Lookup helpers such as AddPhysicianFullName pair an output
            // key with the ID property whose value they resolve to a name.
            return GetBaseDeficiency()
                .AddProperty("ExternalMissingInfoDocumentTypeID")
                .AddProperty("AttendingPhysicianID")
                .AddProperty("RejectReason")
                .AddProperty("ReanalystID")
                .AddProperty("AdmitSource")
                .AddProperty("ChartTitle")
                .AddProperty("AdmitDate")
                .AddProperty("DischargeDate")
                .AddProperty("FinancialClass")
                .AddProperty("MPINumber")
                .AddProperty("Payor")
                .AddProperty("TotalCharges")
                .AddProperty("PatientSSN").RenameTo(DataConstants.Chart.SSN)
                .AddProperty("PatientDOB").RenameTo(DataConstants.Chart.DOB)
                .AddProperty("ServiceDescription").RenameTo(DataConstants.Chart.MedicalService)
                .AddProperty("PatientDisposition").RenameTo(DataConstants.Chart.Disposition)
                .AddProperty("MedicalRecordNumber").RenameTo(DataConstants.Chart.MedRecNumber)
                .AddProperty("PatientMiddleName").RenameTo(DataConstants.Chart.MiddleName)
                .AddFacilityName(DataConstants.Chart.FacilityName, "FacilityID")
                .AddDisplayName(DataConstants.ReanalysisChart.ReanalysisUser, "ReanalystID", "STR_RC_NOT_APPLICABLE")
                .AddPhysicianFullName(DataConstants.Chart.AdmitPhysician, "AdmitPhysicianID")
                .AddPhysicianFullName(DataConstants.Chart.AttendPhysician, "AttendingPhysicianID")
                .AddAdmitTypeName("AdmitType", "AdmitTypeID")
                .AddDepartmentName("DepartmentName", "DepartmentID")
                .AddPhysicianFullName(DataConstants.Chart.PrimaryCarePhysician, "PrimaryCarePhysicianID")
                .AddPhysicianFullName(DataConstants.Chart.ReferringPhysician, "ReferringPhysicianID");
        }

        public static IPostAddValue<IDeficiency> GetBaseDeficiency()
        {
            // The nine names passed here are emitted under their own names, and every later step
            // is chained onto this same builder.
            return Serializer.CreateIPostAddProperty<IDeficiency>("ID", "ChartID", "TabID", "Type", "DateAdded", "DelinquencyLevel", "DelinquencyLevelAbbreviationName", "Stat", "DelinquencyLevelColor")
                .AddProperty("DisplayStatus")
                .AddPhysicianFullName("PhysicianAssigned", "PhysicianAssignedID", string.Empty)
                .AddPhysicianFullName("SecondarySignerName", "ResidentAssignedID", string.Empty)
                .AddProperty("ChartIDNumber").RenameTo(DataConstants.Chart.ChartNumber)
                .AddProperty("PatientFirstName").RenameTo(DataConstants.Chart.FirstName)
                .AddProperty("PatientLastName").RenameTo(DataConstants.Chart.LastName)
                .AddProperty("DocumentTypeName")
                .AddProperty("DocumentTypeID")
                .AddValue("DocumentID", (IDeficiency dfcy) =>
                {
                    // Only DocumentDeficiency carries document, note and page values. Any other
                    // IDeficiency gets 0, so every element still has the DocumentID, NoteID and
                    // PageNumber keys. For example, a non-document deficiency serializes as
                    // DocumentID=0, NoteID=0 and PageNumber=0.
                    DocumentDeficiency doc = dfcy as DocumentDeficiency;
                    if (doc != null)
                        return doc.DocumentID;
                    return 0;
                })
                .AddValue("NoteID", (IDeficiency dfcy) =>
                {
                    DocumentDeficiency doc = dfcy as DocumentDeficiency;
                    if (doc != null)
                        return doc.NoteID;
                    return 0;
                })
                .AddValue("PageNumber", (IDeficiency dfcy) =>
                {
                    DocumentDeficiency doc = dfcy as DocumentDeficiency;
                    if (doc != null)
                        return doc.PageNumber;
                    return 0;
                })
                .AddValue("TypeDisplayName", (IDeficiency deficiency) => { return deficiency.GetDeficiencyTypeDisplayName(); });
        }

        /// <summary>
        /// Mirrors GetBaseDeficiency for staged deficiencies so that both produce the same output
        /// keys. It omits DocumentTypeID and maps NoteNum and PageNum onto the NoteID and
        /// PageNumber keys.
        /// </summary>
        public static IPostAddValue<StagedDocumentDeficiency> GetBaseStagedDeficiency()
        {
            return Serializer.CreateIPostAddProperty<StagedDocumentDeficiency>("ID", "ChartID", "TabID", "Type", "DateAdded", "DelinquencyLevel", "DelinquencyLevelAbbreviationName", "Stat", "DelinquencyLevelColor")
                .AddProperty("DisplayStatus")
                .AddPhysicianFullName("PhysicianAssigned", "PhysicianAssignedID", string.Empty)
                .AddPhysicianFullName("SecondarySignerName", "ResidentAssignedID", string.Empty)
                .AddProperty("ChartIDNumber").RenameTo(DataConstants.Chart.ChartNumber)
                .AddProperty("PatientFirstName").RenameTo(DataConstants.Chart.FirstName)
                .AddProperty("PatientLastName").RenameTo(DataConstants.Chart.LastName)
                .AddProperty("DocumentTypeName")
                .AddValue("DocumentID", (StagedDocumentDeficiency dfcy) =>
                {
                    // A null item yields 0 instead of throwing; the note and page values below
                    // handle null the same way.
                    StagedDocumentDeficiency doc = dfcy;
                    if (doc != null)
                        return doc.DocumentID;
                    return 0;
                })
                .AddValue("NoteID", (StagedDocumentDeficiency dfcy) =>
                {
                    StagedDocumentDeficiency doc = dfcy;
                    if (doc != null)
                        return doc.NoteNum;
                    return 0;
                })
                .AddValue("PageNumber", (StagedDocumentDeficiency dfcy) =>
                {
                    StagedDocumentDeficiency doc = dfcy;
                    if (doc != null)
                        return doc.PageNum;
                    return 0;
                })
                .AddValue("TypeDisplayName", (StagedDocumentDeficiency deficiency) => { return deficiency.GetDeficiencyTypeDisplayName(); });
        }
    }
}
