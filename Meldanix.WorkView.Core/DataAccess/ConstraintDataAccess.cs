/*
 * Loads every constraint row of one data source in ascending SEQUENCEID order. Each row is wrapped
 * in a Constraint that receives the data source name and the helper injected through the
 * constructor.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
  class ConstraintDataAccess : DataAccessBase, IConstraintDataAccess
	{
    #region Data Object Query Members
    private readonly IDataObjectHelper _dataObjectHelper;

    /// <summary>
    /// The query is built once per instance and reused on every call. Its ordering makes the
    /// returned list follow SEQUENCEID.
    /// </summary>
    private readonly IQuery _getAllConstraints = Select
                            .Columns(rmconstraint.Columns.All)
                            .From<rmconstraint>()
                            .OrderAscendingBy.Column(rmconstraint.Columns.SEQUENCEID)
                            .EndQuery;

    public ConstraintDataAccess(IDataObjectHelper dataObjectHelper)
    {
      Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
      _dataObjectHelper = dataObjectHelper;
    }
    #endregion

    public ICoreObjectList<IConstraint> GetConstraints(string dataSourceName)
    {
      // A null, empty or whitespace-only name is rejected before any database context is created.
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      CoreObjectList<IConstraint> constraints = new CoreObjectList<IConstraint>();

      DatabaseContext dc = GetNewDatabaseContext(dataSourceName);

      IEnumerable<AggregateDataObject> rmDataObjects = dc.Execute(_getAllConstraints);

      foreach (var rmConstraint in rmDataObjects)
      {
        // Each result row holds one rmconstraint data object, which is unwrapped before the
        // Constraint is built.
        constraints.Add(new Constraint(dataSourceName, rmConstraint.GetDataObject<rmconstraint>(), _dataObjectHelper));
      }

      return constraints;
    }
  }
}
