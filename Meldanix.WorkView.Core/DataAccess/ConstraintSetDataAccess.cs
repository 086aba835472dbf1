/*
 * Loads all constraint sets of one data source and wraps each row in a ConstraintSet. The
 * ConstraintSet gets the data source name and the helper injected through the constructor.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
  class ConstraintSetDataAccess : DataAccessBase, IConstraintSetDataAccess
	{
    #region Data Object Query Members
    private readonly IDataObjectHelper _dataObjectHelper;

    /// <summary>
    /// The query has no ORDER BY, so the list keeps whatever row order the database returns.
    /// </summary>
    private readonly IQuery _getAllConstraintSetsQuery = Select
                        .Columns(rmconstraintset.Columns.All)
                        .From<rmconstraintset>()
                        .EndQuery;

    public ConstraintSetDataAccess(IDataObjectHelper dataObjectHelper)
    {
      Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
      _dataObjectHelper = dataObjectHelper;
    }
    #endregion

    public ICoreObjectList<IConstraintSet> GetConstraintSets(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      CoreObjectList<IConstraintSet> constraintSets = new CoreObjectList<IConstraintSet>();

      // A fresh DatabaseContext is created for each call and is used only for this one query.
      IEnumerable<AggregateDataObject> rmDataObjects = GetNewDatabaseContext(dataSourceName).Execute(_getAllConstraintSetsQuery);

      foreach (var rmConstraintSet in rmDataObjects)
      {
        constraintSets.Add(new ConstraintSet(dataSourceName, rmConstraintSet.GetDataObject<rmconstraintset>(), _dataObjectHelper));
      }

      return constraintSets;
    }
  }
}
