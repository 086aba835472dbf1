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
using Meldanix.Common;using Meldanix.Common.Core.Healthcare;using Meldanix.Common.MedicalRecords;using Meldanix.Data.Legacy;using System;using System.Collections.Generic;using System.Data;using System.Xml;using Meldanix.Logging.Audit;namespace Meldanix.Core.MedicalRecords {


    public interface IDeficiency : ISessionState, ISearchResult {
        Session Session { get; set; }
        long ExternalMissingInfoDocumentTypeID { get; set; }
        long ID { get; set; }

        DeficiencyType Type { get; set; }
        string TypeAbbreviation { get; }

        DeficiencyStatus Status { get; set; }
        DeficiencyDisplayStatus DisplayStatus { get; }

        ReviewStatus ReviewStatus { get; set; }
        string StatusAbbreviation { get; }


        string DeficiencyMessage { get; set; }



        string ChartIDNumber { get; set; }
        string MedicalRecordNumber { get; }

        /// <summary>
        /// Read-only and derived from the deficiency's state.
        /// </summary>
        long HoursTillSuspend { get; }

        long ChartID { get; set; }

        /// <summary>
        /// An ID used to track this deficiency. This field is located on the Model tab.
        /// </summary>
        long TabID { get; set; }
        long DocumentTypeID { get; set; }
        string DocumentTypeName { get; }
        /// <summary>This is used primarily by the physician module as it filters on it.
        /// This value can be directly set, and by extension the chart can be set as well - on save. 
        /// all other modules just read it.</summary>
        long FacilityID { get; }

        long AnalystID { get; set; }
        DateTime DateAdded { get; set; }

        long PhysicianAssignedID { get; set; }
        long AttendingPhysicianID { get; set; }
        long ChartStatus { get; set; }
        bool CanAddDeficiency { get; }
        long PhysicianCompletedID { get; set; }
        DateTime PhysicianDecisionDate { get; set; }
        long ReanalystID { get; set; }
        DateTime DateReanalyzed { get; set; }

        DateTime DischargeDate { get; }
        string RejectReason { get; set; }

        /// <summary>
        /// Related to this deficiency. Getting will lazy load the chart as needed.
        /// </summary>
        Chart Chart { get; set; }

        /// <summary>
        /// Settable level; its colour and abbreviation are read-only views.
        /// </summary>
        long DelinquencyLevel { get; set; }
        long DelinquencyLevelColor { get; }
        string DelinquencyLevelAbbreviationName { get; }
        string SecondarySignerName { get; }
        long ResidentAssignedID { get; set; }
        DateTime ResidentDecisionDate { get; }
        bool IsPhysicianQuery { get; }
        string PatientFirstName { get; }
        string PatientMiddleName { get; }
        string PatientLastName { get; }
        DateTime ProcedureDate { get; }
        string DictationJobID { get; set; }
        bool Stat { get; set; }
        DateTime AdmitDate { get; }
        long AdmitPhysicianID { get; }
        string AdmitSource { get; }
        long AdmitTypeID { get; }
        string ChartTitle { get; }
        long DepartmentID { get; }
        string PatientDisposition { get; }
        string FinancialClass { get; }
        string ServiceDescription { get; }
        string MPINumber { get; }
        DateTime PatientDOB { get; }
        string PatientSSN { get; }
        string Payor { get; }
        long PrimaryCarePhysicianID { get; }
        long ReferringPhysicianID { get; }
        decimal TotalCharges { get; }


        void Save();
        void ReassignReanalyst(long userID);

        /// <remarks>
        /// The deficiency will only be deleted if it is a physician query or its status is unresolved or resolved. 
        /// Marking an UNRESOLVE or RESOLVED deficiency deleted will mark the chart to be sent out to the document management system during its next modification.
        /// ANY document deficiency will delete the deficiency and begin the required process to move the chart into analysis if it came from the coding queue or the completion queue (or reanalysis in this case)
        /// Example: The chart is in coding. The coding manager wants to make a chart that has been made complete -> analysis only. 
        /// The coding manager enters the Doc Defs window and deletes all deficiencies with no other comments, 
        /// which calls the BAL, this method, and then finally the deficiency cache Remove function.
        /// This method effectively move the chart out of coding and into analysis. 
        /// For this examples sake, pretend that the coder had to perform edits to documents which caused HL7s (since the deficiency was unresolved).
        /// This means that the chart is either in 'Coding Status' or has been there before in the form of edits to a chart. 
        /// The remove function then handles this (for unresolveds) by flagging it with the deletefromDOCUMENT flag so that the next time the chart is saved it will
        /// send the appropriate out of completion HL7.</remarks>
        /// <returns>True if the deficiency was deleted, otherwise false</returns>
        bool Delete();
        /// <summary>
        /// Unlike Delete, this returns nothing, so callers get no signal that it was applied.
        /// </summary>
        void DeleteSigned();

        void ResetToCompletion();

        XmlNode GetAsXML(XmlDocument parentXmlDoc);


        /// <summary>
        /// The overload without isCovering accepts as the physician, not on another's behalf.
        /// </summary>
        void Accept(Physician physician);

        void Accept(Physician physician, bool isCovering);

        void Reject(Physician physician, string reason, bool isCovering);

        void Confirm();
        /// <summary>
        /// Returns a long, unlike the other status actions, which return nothing.
        /// </summary>
        long Resubmit();

        void MarkStat(bool resubmitRejectedDeficiency);
        void ClearStat();
        void UpdateDeficiencyMessage();
        void UpdateDeficiencyMessageAndDictationJobID();

        /// <summary>
        /// Gets the value stored for this deficiency reference to this data source.
        /// </summary>
        /// <param name="dataSourceName">Name of a format in Arch.XXXFormat.</param>
        /// <param name="chartMetaDataType">ApplicationConfiguration.ChartMetaDataTypes enum type</param>
        /// <returns>A formatted value of type dataType</returns>
        string GetChartMetaDataValueForDisplay(string dataSourceName, ChartMetaDataType chartMetaDataType);

        /// <summary>
        /// Gets the meta data with respect to each format's field type. Structured or Unstructured retain data format integrity.
        /// Null is returned if attempting to get a Unstructured meta data point which is not of type "string".
        /// </summary>
        /// <param name="dataSourceName">Name of a format in Arch.XXXFormat.</param>
        /// <param name="chartMetaDataType">ApplicationConfiguration.ChartMetaDataTypes enum type</param>
        /// <returns>An object of type dataType.</returns>
        object GetChartMetaDataValue(string dataSourceName, ChartMetaDataType chartMetaDataType);
    }

    /// <summary>
    /// Read-only view of a transaction log row; the meaning of ExtraInfo1-3 depends on Action.
    /// </summary>
    public interface IDeficiencyTxLog {
        long ID { get; }
        long ChartID { get; }
        DateTime LogDate { get; }
        DeficiencyTransactionLogAction Action { get; }
        long UserID { get; }
        long DocumentID { get; }
        long DeficiencyID { get; }
        long ExtraInfo1 { get; }
        long ExtraInfo2 { get; }
        long ExtraInfo3 { get; }
        string MessageText { get; }
    }

    #region LooseDocumentReanalysisRuleFlags
    [Flags]
    internal enum LooseDocReanalysisRuleFlags {
        None = 0x00,
        RequiresReanalysis = 0x01,
    }
    #endregion
}
