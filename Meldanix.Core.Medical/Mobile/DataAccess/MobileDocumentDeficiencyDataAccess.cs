/*
 * Loads a physician's unresolved document deficiencies for the mobile Epic flow and wraps each
 * result row as an EpicDocumentDeficiency. One static query joins each deficiency to its item and
 * chart rows and filters them by the assigned physician. GetEpicDeficienciesForEpicPhysician runs
 * that query with the physician ID, splits every row into its three data objects and adds a
 * wrapper for each one. The session given to the constructor is the one passed into every wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Mobile.Epic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
namespace Meldanix.Core.Medical.Mobile.DataAccess
{
    internal class MobileDocumentDeficiencyDataAccess : DataAccessBase
    {
    /// <summary>
    /// Built once and shared by all instances. The inner joins drop any deficiency whose item or
    /// chart row has no match. Only the assigned-physician test takes a runtime value, through the
    /// single Value placeholder. The type must be Document or EpicDocumentFromMobileApp, and the
    /// status must be Unresolved. BeginScope and EndScope group the two type tests, so the Or stays
    /// inside the And chain. Rows come back with the earliest discharge date first.
    /// </summary>
    private static IQuery _getEpicDeficienciesForPhysician = Select.Columns(new DatabaseColumn[]{
                                                                                                    /*[0]*/ itemdata.Columns.ITEMNAME,
                                                                                                    /*[1]*/ chart.Columns.All,
                                                                                                    /*[2]*/ docdeficiency.Columns.All})
                                                                  .From<docdeficiency>()
                                                                  .InnerJoin<itemdata>()
                                                                  .On.Column(docdeficiency.Columns.ITEMNUM)
                                                                  .Equals
                                                                  .Column(itemdata.Columns.ITEMNUM)
                                                                  .InnerJoin<chart>()
                                                                  .On.Column(docdeficiency.Columns.CHTNUM)
                                                                  .Equals
                                                                  .Column(chart.Columns.CHTNUM)
                                                                  .Where.Column(docdeficiency.Columns.PHYSASSIGNEDNUM)
                                                                  .Equals
                                                                  .Value
                                                                  .And
                                                                  .BeginScope
                                                                  .Column(docdeficiency.Columns.DFCYTYPE)
                                                                  .Equals
                                                                  .ConstantValue(DeficiencyType.Document)
                                                                  .Or
                                                                  .Column(docdeficiency.Columns.DFCYTYPE)
                                                                  .Equals
                                                                  .ConstantValue(DeficiencyType.EpicDocumentFromMobileApp)
                                                                  .EndScope
                                                                  .And
                                                                  .Column(docdeficiency.Columns.DFCYSTATUS)
                                                                  .Equals
                                                                  .ConstantValue(DeficiencyStatus.Unresolved)
                                                                  .OrderAscendingBy
                                                                  .Column(chart.Columns.DISCHARGEDATE)
                                                                  .EndQuery;

    /// <summary>
    /// Only the Session constructor sets this field. After the data source name constructor it
    /// stays null, and each EpicDocumentDeficiency then receives null.
    /// </summary>
    private Session _session;

    public MobileDocumentDeficiencyDataAccess(string datasourceName) : base(datasourceName)
    {
    }

    public MobileDocumentDeficiencyDataAccess(Session session) : base(session.DataSourceName)
    {
      _session = session;
    }

        internal DocumentDeficiencyList GetEpicDeficienciesForEpicPhysician(long physicianID)
    {
      var deficiencies = new DocumentDeficiencyList();

      // physicianID fills the query's one Value placeholder. Each row is an aggregate that holds
      // the docdeficiency, itemdata and chart objects selected by the query.
      foreach (AggregateDataObject epicDeficiency in _getEpicDeficienciesForPhysician.ExecuteList(NewDataOperation(), physicianID))
      {
        docdeficiency dd = epicDeficiency.GetDataObject<docdeficiency>();
        itemdata itemData = epicDeficiency.GetDataObject<itemdata>();
        chart chartDataObj = epicDeficiency.GetDataObject<chart>();

        var deficiency = new EpicDocumentDeficiency(_session, dd, chartDataObj, itemData);

        deficiencies.Add(deficiency);
      }

      // The list keeps the query's discharge-date order. When no rows match, the method returns an
      // empty list, not null.
      return deficiencies;
    }
  }
}
