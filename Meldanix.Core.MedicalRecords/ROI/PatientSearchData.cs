/*
 * Holds the identifiers a patient search can be given: master patient index, medical record and
 * chart numbers, each paired with the assigning authority that issued it. HasValues tests whether
 * any of them is given, and ToString renders the filled ones as a labeled text block.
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
using System.Text;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// These are plain settable strings with no validation, so any of them can be null or empty, or
  /// set without its partner number or authority.
  /// </summary>
  public class PatientSearchData
  {
    // MPI Info
    public string MasterPatientIndexNumber { get; set; }
    public string MasterPatientIndexNumberAssigningAuthority { get; set; }
    // MRN Info
    public string MedicalRecordNumber { get; set; }
    public string MedicalRecordNumberAssigningAuthority { get; set; }
    // Chart Info
    public string ChartNumber { get; set; }
    public string ChartNumberAssigningAuthority { get; set; }

    /// <summary>
    /// True when at least one of the six identifiers or assigning authorities is neither null nor
    /// empty.
    /// </summary>
    public bool HasValues
    {
      get
      {
        // An assigning authority counts on its own, so an object with only an authority set still
        // reports that it has values.
        return StringUtils.IsNotNullOrEmpty(MasterPatientIndexNumber) ||
        StringUtils.IsNotNullOrEmpty(MasterPatientIndexNumberAssigningAuthority) ||
        StringUtils.IsNotNullOrEmpty(MedicalRecordNumber) ||
        StringUtils.IsNotNullOrEmpty(MedicalRecordNumberAssigningAuthority) ||
        StringUtils.IsNotNullOrEmpty(ChartNumber) ||
        StringUtils.IsNotNullOrEmpty(ChartNumberAssigningAuthority);

      }
    }

    /// <summary>
    /// Writes one labeled line per non-empty field. It returns an empty string when nothing is set,
    /// and each line ends with a newline.
    /// </summary>
    public override string ToString()
    {
      // Fields are written in a fixed order: MPI, MRN, then chart, with each number before its
      // authority. For example, with only MRN "123" set, the result is "MRN: 123" followed by one
      // newline.
      StringBuilder sb = new StringBuilder();
      if (StringUtils.IsNotNullOrEmpty(MasterPatientIndexNumber))
      {
        sb.AppendFormat("MPI: {0}", MasterPatientIndexNumber);
        // AppendLine adds Environment.NewLine, so line endings follow the platform the code runs
        // on.
        sb.AppendLine();
      }
      if (StringUtils.IsNotNullOrEmpty(MasterPatientIndexNumberAssigningAuthority))
      {
        sb.AppendFormat("MPI Assigning Authority: {0}", MasterPatientIndexNumberAssigningAuthority);
        sb.AppendLine();
      }
      if (StringUtils.IsNotNullOrEmpty(MedicalRecordNumber))
      {
        sb.AppendFormat("MRN: {0}", MedicalRecordNumber);
        sb.AppendLine();
      }
      if (StringUtils.IsNotNullOrEmpty(MedicalRecordNumberAssigningAuthority))
      {
        sb.AppendFormat("MRN Assigning Authority: {0}", MedicalRecordNumberAssigningAuthority);
        sb.AppendLine();
      }
      if (StringUtils.IsNotNullOrEmpty(ChartNumber))
      {
        sb.AppendFormat("Chart Number: {0}", ChartNumber);
        sb.AppendLine();
      }
      if (StringUtils.IsNotNullOrEmpty(ChartNumberAssigningAuthority))
      {
        sb.AppendFormat("Chart Number Assigning Authority: {0}", ChartNumberAssigningAuthority);
        sb.AppendLine();
      }

      return sb.ToString();
    }
  }

}
