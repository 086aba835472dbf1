/*
 * Exposes rows of the analystworkrules table as read-only AnalystWorkRule objects, plus a list
 * type that picks out one user's rules in sequence order. GetAnalystWorkRules hands a loader
 * delegate and a cache key to CoreUtility.GetDatasourceCollection. The loader reads every rule for
 * a data source through AnalystWorkRuleDataAccess. Callers then use GetSubsetForUser to narrow
 * that full list down to a single user.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Interfaces;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
  public class AnalystWorkRule : CoreDataObjectContainerSessionBased<analystworkrules>, IDataIndexedById, IDataIndexedByName
  {
    #region Constructors

    public AnalystWorkRule()
    {
    }

    #endregion Constructors

    #region Properties

    public virtual long AdmitTypeID
    {
      get { return dataObject.admittypenum; }
    }

    public virtual long DepartmentID
    {
      get { return dataObject.dptnum; }
    }

    public virtual long FacilityID
    {
      get { return dataObject.facilitynum; }
    }

    public virtual long ID
    {
      get { return dataObject.anlystwkrulenum; }
    }

    public virtual string Name
    {
      get { return dataObject.anlystwkrulename; }
    }

    public virtual long SequenceID
    {
      get { return dataObject.seqnum; }
    }

    /// <summary>
    /// The stored integer is cast straight to the enum. A value with no matching member comes back
    /// as that number and is not rejected; Type below behaves the same way.
    /// </summary>
    public virtual WorkOrder SortType
    {
      get { return (WorkOrder)dataObject.sorttype; }
    }

    public virtual WorkRuleType Type
    {
      get { return (WorkRuleType)dataObject.workruletype; }
    }

    public virtual long UserID
    {
      get { return dataObject.usernum; }
    }

    #endregion Properties

    #region Collections

    public static AnalystWorkRuleList GetAnalystWorkRules(String datasource)
    {
      return CoreUtility.GetDatasourceCollection<AnalystWorkRuleList>(datasource, _analystWorkRulesLoader, CacheKey.AnalystWorkRules);
    }

    private static AnalystWorkRuleList AnalystWorkRulesLoader(String datasource)
    {
      var dac = new AnalystWorkRuleDataAccess(datasource);
      return dac.GetAnalystWorkRules();
    }

    /// <summary>
    /// A static delegate created once and reused by every GetAnalystWorkRules call.
    /// </summary>
    private static DatasourceLoader<AnalystWorkRuleList> _analystWorkRulesLoader = new DatasourceLoader<AnalystWorkRuleList>(AnalystWorkRulesLoader);

    #endregion Collections
  }

  public class AnalystWorkRuleList : DataObjectList<AnalystWorkRule>
  {
    #region Methods
    /// <summary>
    /// Scans into a new list, so the source list stays unchanged. Example: rules for user 7 with
    /// SequenceID 3, 1 and 2 come back ordered 1, 2, 3. If nothing matches, the result is an empty
    /// list.
    /// </summary>
    public AnalystWorkRuleList GetSubsetForUser(long userID)
    {
      var workRuleSubset = new AnalystWorkRuleList();

      for(var index = 0; index < Count; index++)
      {
        var workRule = this[index];

        if(workRule.UserID == userID)
          workRuleSubset.Add(workRule);
      }

      //sort this collection by order
      workRuleSubset.Sort(new SequenceComparer());

      return workRuleSubset;
    }

    #endregion Methods

    /// <summary>
    /// Orders by SequenceID ascending and nothing else, so rules with equal SequenceID compare as
    /// equal.
    /// </summary>
    private class SequenceComparer : IComparer<AnalystWorkRule>
    {
      public int Compare(AnalystWorkRule x, AnalystWorkRule y)
      {
        return x.SequenceID.CompareTo(y.SequenceID);
      }
    }
  }
}
