/*
 * Describes why an operation on a chart, deficiency, correction task, chart hold, request
 * assignment or PDF burn failed. Each class extends FailureReasonBase, which holds an ID and a
 * reason text. Classes whose items have no single numeric key pass -1 as the ID and expose their
 * own identifying fields instead. Several classes wrap a source object or Element and compute
 * their properties on each read, so the values reflect that object at the time they are read.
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
using System.Data;
using Meldanix.Common.MedicalRecords;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Serialization
{ 
    public class FailureReasonBase
    {
        /// <summary>
        /// Set only through the constructor; it is -1 in subclasses that identify their item by
        /// other fields.
        /// </summary>
        public long ID { get; private set; }
        public string Reason { get; private set; }

        public FailureReasonBase(long id, string reason)
        {
            ID = id;
            Reason = reason;
        }
    }

    public class ChangeChartFailureReason : FailureReasonBase
    {
        /// <summary>
        /// The ID is fixed at -1, and the chart is identified by ChartID and ChartNumber instead.
        /// </summary>
        public ChangeChartFailureReason(long chartID, string chartNumber, string reason)
            : base (-1, reason)
        {
            ChartID = chartID;
            ChartNumber = chartNumber;
        }

        public long ChartID { get; private set; }
        public string ChartNumber { get; private set; }
    }

    public class ChangeDeficiencyFailureReason : FailureReasonBase
    {
        /// <summary>
        /// The deficiency must be non-null because its ID is read in the base call, so a null
        /// argument throws before the body runs.
        /// </summary>
        public ChangeDeficiencyFailureReason(IDeficiency deficiency, string reason)
            : base (deficiency.ID, reason)
        {
            Deficiency = deficiency;
        }

        /// <summary>
        /// For a deficiency that could not be loaded: only the ID is known, and the properties
        /// below read as empty.
        /// </summary>
        public ChangeDeficiencyFailureReason(long deficiencyID, string reason)
            : base (deficiencyID, reason)
        {
        }

        public IDeficiency Deficiency { get; private set; }
        /// <summary>
        /// The null-conditional reads let the ID-only constructor work: strings read as null and
        /// numbers read as 0.
        /// </summary>
        public string StatusAbbreviation { get { return Deficiency?.StatusAbbreviation; } }
        public long DocumentTypeID { get { return Deficiency?.DocumentTypeID ?? 0; } }
        public string DocumentTypeName { get { return Deficiency?.DocumentTypeName; } }
        public long PhysicianAssignedID { get { return Deficiency?.PhysicianAssignedID ?? 0; } }
        public long ReanalystID { get { return Deficiency?.ReanalystID ?? 0; } }
    }

    public class ChangeCorrectionFailureReason : FailureReasonBase
    {
        /// <summary>
        /// Stores the Element itself, and the properties below read its keys on each access.
        /// </summary>
        public ChangeCorrectionFailureReason(Element task, string reason)
            : base (-1, reason)
        {
            correctionTask = task;
        }

        private Element correctionTask;
        /// <summary>
        /// Convert turns a null value into 0 or an empty string, so a null field reads as one of
        /// those instead of throwing.
        /// </summary>
        public long CorrectionID { get { return Convert.ToInt64(correctionTask["ID"]); }}
        public string ChartNumber { get { return Convert.ToString(correctionTask["ChartNumber"]); } }
        public string StatusName { get { return Convert.ToString(correctionTask["StatusName"]); } }
        public string RequestTypeName { get { return Convert.ToString(correctionTask["RequestTypeName"]); } }
        public string DocumentType { get { return Convert.ToString(correctionTask["DocumentTypeName"]); } }
    }

    public class AddChartHoldFailureReason : FailureReasonBase
    {
        public AddChartHoldFailureReason(Element chartHoldReason, string reason)
            : base (-1, reason)
        {
            _chartHoldReason = chartHoldReason;
        }

        private Element _chartHoldReason;
        public string AssignedPhysicianName { get { return Convert.ToString(_chartHoldReason["AssignedPhysicianName"]); } }
        /// <summary>
        /// Returns the raw long stored in the element, without converting it to a DateTime.
        /// </summary>
        public long Date { get { return Convert.ToInt64(_chartHoldReason["Date"]); } }
        public string DocumentTypeName { get { return Convert.ToString(_chartHoldReason["DocumentTypeName"]); } }
        public string Type { get { return Convert.ToString(_chartHoldReason["Type"]); } }
    }

    public class AssignRequestFailureReason : FailureReasonBase
    {
        public AssignRequestFailureReason(long requestID, string reason)
            :base(requestID, reason)
        {   
        }
    }

    public class DeleteDeficiencyFailureReason : FailureReasonBase
    {
        /// <summary>
        /// The ID is passed apart from the deficiency, so a failure can be reported even when the
        /// deficiency is null. In that case the properties fall back to the localized
        /// STR_RC_UNKNOWN string.
        /// </summary>
        public DeleteDeficiencyFailureReason(IDeficiency deficiency, long ID, string reason)
            :base(ID, reason)
        {
            Deficiency = deficiency;
        }

        public IDeficiency Deficiency { get; private set; }

        public string DocumentTypeName
        {
            get
            {
                string documentTypeName = Strings.GetString("STR_RC_UNKNOWN");
                if (Deficiency != null)
                    documentTypeName = Deficiency.DocumentTypeName;
                 
                return documentTypeName;
            }
        }

        public string TypeDisplayName
        {
            get
            {
                string deficiencyName = Strings.GetString("STR_RC_UNKNOWN");
                // Casts the display name to DeficiencyTypeDisplayName before localizing it, so the
                // value from GetDeficiencyTypeDisplayName must be of that type or the cast throws.
                if (Deficiency != null)
                    deficiencyName = ((DeficiencyTypeDisplayName)Deficiency.GetDeficiencyTypeDisplayName()).LocalizeString();

                return deficiencyName;
            }
        }

        public string ChartNumber
        {
            get
            {
                string chartNumber = Strings.GetString("STR_RC_UNKNOWN");
                if (Deficiency != null)
                    chartNumber = Deficiency.ChartIDNumber;

                return chartNumber;
            }
        }

        /// <summary>
        /// Returns the same value as ID, under a deficiency-specific name.
        /// </summary>
        public long DeficiencyID
        { 
            get
            {
                return ID;
            }
        }
    }

    public class PDFBurnFailureReason : FailureReasonBase
    {
        /// <summary>
        /// Chains through the two-argument constructor, which sets the ID to -1 and Reason to the
        /// enum name of failedStatus. Zero values become empty strings; for example, deficiencyId 0
        /// and pageCount 12 give DeficiencyId "" and PageCount "12".
        /// </summary>
        public PDFBurnFailureReason(
            long deficiencyId,
            long pageCount,
            BurnFailureReason failedStatus)
            : this(deficiencyId, failedStatus)
        {
            DeficiencyId = deficiencyId == 0 ? "" : deficiencyId.ToString();
            PageCount = pageCount == 0 ? "" : pageCount.ToString();
            FailedStatus = failedStatus;
        }

        public PDFBurnFailureReason(
            long deficiencyId,
            BurnFailureReason failedStatus)
            : base(-1, failedStatus.ToString())
        {
            DeficiencyId = deficiencyId == 0 ? "" : deficiencyId.ToString();
            FailedStatus = failedStatus;
        }

        public PDFBurnFailureReason(
            BurnFailureReason failedStatus)
            : this(0, failedStatus)
        {
            FailedStatus = failedStatus;
        }

        /// <summary>
        /// Yields FailedStatus Unknown, DeficiencyId "" and a null PageCount, because no
        /// constructor in this chain sets PageCount.
        /// </summary>
        public PDFBurnFailureReason() : this(BurnFailureReason.Unknown) { }

        public string DeficiencyId { get; set; }

        public string PageCount { get; set; }

        public BurnFailureReason FailedStatus { get; set; }
    }
}
