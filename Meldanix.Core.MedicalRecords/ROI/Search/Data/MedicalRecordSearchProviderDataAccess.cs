/*
 * Builds the medical-record query for patient search by supplying the sort order and turning the
 * patient fields of a search list into a where clause, while the inherited Search runs the query
 * and caps the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI.Search.Data
{
  using Meldanix.Common.MedicalRecords.ROI;
  using Meldanix.Core.Healthcare;
  using MedicalRecord = Meldanix.Core.MedicalRecords.MedicalRecord;
  using MedicalRecordList = Meldanix.Core.MedicalRecords.MedicalRecordList;
  using Meldanix.Data;
  using Meldanix.Data.Legacy;
  using OrderType = Meldanix.Data.Legacy.OrderType;
  using ROI;
  using Schema = FenteLor;

  internal class MedicalRecordSearchProviderDataAccess : PatientSearchProviderDataAccessBase<MedicalRecord, MedicalRecordList>
  {
    public MedicalRecordSearchProviderDataAccess(string datasourceName) : base(datasourceName) { }

    /// <summary>
    /// Keeps the session so the inherited OnSessionAttach can pass it on; the data-source-name
    /// constructor leaves Session null.
    /// </summary>
    public MedicalRecordSearchProviderDataAccess(Session session) : base(session.DataSourceName)
    {
      this.Session = session;
    }

    /// <summary>
    /// Rows are sorted by MPINUM and then MRNUM, both ascending, and the 100-row cap in Search
    /// keeps the first rows in this order.
    /// </summary>
    protected override OrderClause OrderBy
    {
      get
      {
        OrderClause orderClause = new OrderClause();
        orderClause.Add(Schema.medrec.Columns.MPINUM, OrderType.Ascending);
        orderClause.Add(Schema.medrec.Columns.MRNUM, OrderType.Ascending);
        return orderClause;
      }
    }

    /// <summary>
    /// Only the field types listed here become conditions. A list holding only other types yields
    /// an empty clause, which makes Search throw.
    /// </summary>
    protected override WhereClause GetWhereClause(ROISearchFieldList fields)
    {
      WhereClause whereClause = new WhereClause();

      addTextConstraint(whereClause, fields, PatientMetaDataType.CompanyIdValue, Schema.medrec.Columns.MPINUMBER);
      addTextConstraint(whereClause, fields, PatientMetaDataType.SiteCode, Schema.medrec.Columns.MEDRECNUMBER);
      addTextConstraint(whereClause, fields, PatientMetaDataType.FirstName, Schema.medrec.Columns.PTFIRSTNAME);
      addTextConstraint(whereClause, fields, PatientMetaDataType.LastName, Schema.medrec.Columns.PTLASTNAME);

      // Date of birth is matched as a whole-day range rather than by equality.
      addDateConstraint(whereClause, fields, PatientMetaDataType.DateOfBirth, Schema.medrec.Columns.PTDOB);

      addTextConstraint(whereClause, fields, PatientMetaDataType.SocialSecurityNumber, Schema.medrec.Columns.PTSSN);

      return whereClause;
    }
  }
}
