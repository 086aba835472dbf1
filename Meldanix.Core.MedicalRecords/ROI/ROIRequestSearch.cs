using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI
{
  using Meldanix.Core.MedicalRecords.ROI.Data;
  using Meldanix.Data.Legacy;

  /// <summary>
  /// This class represent ROI Request Search Table.
  /// </summary>
  public class ROIRequestSearch : CoreDataObjectContainerSessionBased<roirequestsearch>
  {
    public ROIRequestSearch(ROIRequest request)
    {
      // Assigning through the properties upper-cases the text fields, and a null name, number or
      // reference throws here.
      this.Session = request.Session;
      this.RequestID = request.ID;
      this.PatientID = request.PatientID;
      this.PatientNumber = request.PatientNumber;
      this.RequesterName = request.RequesterName;
      this.PatientName = request.PatientName;
      this.ReferenceNumber = request.ReferenceNumber;
      this.IsNew = request.IsNew;
    }

    /// <summary>
    /// Gets or sets request ID
    /// </summary>
    public long RequestID
    {
      get { return base.dataObject.roirequestnum; }
      set { base.dataObject.roirequestnum = value; }
    }

    /// <summary>
    /// Gets or sets requester name
    /// </summary>
    public string RequesterName
    {
      get { return base.dataObject.requestorname; }
      // Stored upper-case so searches can match regardless of case; a null value throws.
      set { base.dataObject.requestorname = value.ToUpper(); }
    }

    /// <summary>
    /// Gets or sets patient name
    /// </summary>
    public string PatientName
    {
      get { return base.dataObject.patientname; }
      set { base.dataObject.patientname = value.ToUpper(); }
    }

    /// <summary>
    /// Gets or sets patient id
    /// </summary>
    public long PatientID
    {
      get { return base.dataObject.mpiormrn; }
      set { base.dataObject.mpiormrn = value; }
    }

    /// <summary>
    /// Gets or sets patient number
    /// </summary>
    public string PatientNumber
    {
      get { return base.dataObject.roipatientid; }
      set { base.dataObject.roipatientid = value.ToUpper(); }
    }

    /// <summary>
    /// Gets or sets reference number
    /// </summary>
    public string ReferenceNumber
    {
      get { return base.dataObject.referencenumber; }
      set { base.dataObject.referencenumber = value.ToUpper(); }
    }

    /// <summary>
    /// Saves this object
    /// </summary>
    public void Save()
    {
      ROIRequestSearchDataAccess da = new ROIRequestSearchDataAccess(this.Session);
      // For a record not marked new, an update that changes nothing falls back to an insert, so a
      // missing search row is recreated.
      if (IsNew)
      {
        da.Insert(this);
      }
      else if (!da.Update(this))
      {
        da.Insert(this);
      }
    }
  }
}
