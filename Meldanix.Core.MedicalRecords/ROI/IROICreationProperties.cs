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
using Meldanix.Common.Core.MedicalRecords.ROI;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// An object which provides the necessary data to create an ROI request
    /// </summary>
    public interface IROICreationProperties
    {
        /// <summary>
        /// Evaluates the contents of the class to see if we have any errors
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Error messages related to validation
        /// </summary>
        String Errors { get; }

        /// <summary>
        /// The ID of the ROI request
        /// </summary>
        long ROIRequestID { get; set; }

        /// <summary>
        /// The ID of the Document Item Number
        /// </summary>
        long AuthorizationDocItemNum { get; }

        /// <summary>
        /// The ID of the Facility
        /// </summary>
        long FacilityID { get; }

        /// <summary>
        /// The Patient Keyword Data Records which may be used to generate the request's patient keyword data records.
        /// </summary>
        List<PatientSearchData> PatientKeywordDataRecords { get; }

        /// <summary>
        /// The reason for the request (debug)
        /// </summary>
        string RequestReason { get; }

        /// <summary>
        /// The name of the requester
        /// </summary>
        String RequesterName { get; }

        /// <summary>
        /// The phone number of the requester
        /// </summary>
        String RequesterPhoneNumber { get; }

        /// <summary>
        /// The address of the requester
        /// </summary>
        Address RequesterShippingAddress { get; }

        /// <summary>
        /// The due date of the request
        /// </summary>
        DateTime? DueDate { get; }

        /// <summary>
        /// The data range's base
        /// </summary>
        DateTime? StartDate { get; }

        /// <summary>
        /// The data range's outer range
        /// </summary>
        DateTime? EndDate { get; }
    }

}
