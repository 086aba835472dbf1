/*
 * Supplies the master patient index table's criteria and sort order to the shared search flow in
 * the generic base, whose Search builds the criteria through GetWhereClause, rejects an empty
 * clause and then selects rows using OrderBy. Each supported criterion maps one search field type
 * onto one mstrptindex column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Schema = FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI.Search.Data
{
  using Core.Healthcare;
  using MasterPatientIndex = Meldanix.Core.MedicalRecords.MasterPatientIndex;
  using MasterPatientIndexList = Meldanix.Core.MedicalRecords.MasterPatientIndexList;
  using Meldanix.Common.MedicalRecords.ROI;
  using Meldanix.Data;
  using Meldanix.Data.Legacy;
  using OrderType = Meldanix.Data.Legacy.OrderType;
  using ROI;

  /// <summary>
  /// Searches the master patient index, sorted by last then first name. Site code is not a
  /// criterion here.
  /// </summary>
  internal class MasterPatientIndexSearchProviderDataAccess : PatientSearchProviderDataAccessBase<MasterPatientIndex, MasterPatientIndexList>
  {
    public MasterPatientIndexSearchProviderDataAccess(string datasourceName) : base(datasourceName) { }

    public MasterPatientIndexSearchProviderDataAccess(Session session) : base(session.DataSourceName)
    {
      // Storing the session lets OnSessionAttach set it as the SessionObject; the string-only
      // constructor leaves it null, so nothing is attached.
      this.Session = session;
    }

    protected override OrderClause OrderBy
    {
      get
      {
        OrderClause orderClause = new OrderClause();
        // The base fetches one row past the cap in this order, so when results are truncated, the
        // dropped row is the one that sorts last by name.
        orderClause.Add(Schema.mstrptindex.Columns.PTLASTNAME, OrderType.Ascending);
        orderClause.Add(Schema.mstrptindex.Columns.PTFIRSTNAME, OrderType.Ascending);
        return orderClause;
      }
    }

    /// <summary>
    /// With no company ID, name, DOB or SSN value the clause stays empty and Search throws.
    /// </summary>
    protected override WhereClause GetWhereClause(ROISearchFieldList fields)
    {
      WhereClause whereClause = new WhereClause();

      // The company ID value is matched against the MPI number column.
      addTextConstraint(whereClause, fields, PatientMetaDataType.CompanyIdValue, Schema.mstrptindex.Columns.MPINUMBER);
      addTextConstraint(whereClause, fields, PatientMetaDataType.FirstName, Schema.mstrptindex.Columns.PTFIRSTNAME);
      addTextConstraint(whereClause, fields, PatientMetaDataType.LastName, Schema.mstrptindex.Columns.PTLASTNAME);

      // A DOB adds two conditions bounding its whole day, where each text criterion adds one.
      addDateConstraint(whereClause, fields, PatientMetaDataType.DateOfBirth, Schema.mstrptindex.Columns.PTDOB);

      addTextConstraint(whereClause, fields, PatientMetaDataType.SocialSecurityNumber, Schema.mstrptindex.Columns.PTSSN);

      return whereClause;
    }
  }
}
