/*
 * Maps review types to disciplines, one object per eplanreviewxdisc row, bound to a data source
 * name instead of a session. The full mapping list is requested through
 * CoreUtility.GetDatasourceCollection with a static loader and a cache key. That helper decides
 * when to invoke the loader, which reads the rows through PlanReviewDataAccess.
 */
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using static Meldanix.Data.Legacy.DataOperation;
using Meldanix.Types;
using FenteLor;
using Meldanix.Types.Emit;
using System;

namespace Meldanix.Applications.PlanReview.Data
{
  [ElementClass]
  public class EPlanReviewTypeXDiscipline : CoreDataObjectContainerDataSourceBased<eplanreviewxdisc>
  {
    #region Constructor

    [Obsolete]
    public EPlanReviewTypeXDiscipline()
    { }

    /// <summary>
    /// Wraps the given row directly rather than copying it, so the property setters below change
    /// that same row object.
    /// </summary>
    internal EPlanReviewTypeXDiscipline(string datasourceName, eplanreviewxdisc dataObject)
    {
      DataSourceName = datasourceName;
      this.dataObject = dataObject;
    }

    #endregion Constructor

    #region Public

    [ElementField]
    public long DisciplineID
    {
      get { return this.dataObject.epdisciplinenum; }
      set { this.dataObject.epdisciplinenum = value; }
    }

    [ElementField]
    public long ReviewTypeID
    {
      get { return this.dataObject.epreviewtypenum; }
      set { this.dataObject.epreviewtypenum = value; }
    }

    /// <summary>
    /// Get a cached list of all review type/discipline mappings available in the datasource.
    /// </summary>
    /// <param name="datasourcename">The name of the datasource.</param>
    /// <returns>A list of all review type_discipline mappings in the datasource.</returns>
    public static EPlanReviewTypeXDisciplineList GetAllReviewTypeXDisciplinesList(string datasourcename)
    {
      // The cache key EPlanReviewTypeXDisciplineAll together with the data source name identifies
      // the collection. The static loader below supplies its contents when the helper calls it.
      return CoreUtility.GetDatasourceCollection<EPlanReviewTypeXDisciplineList>(datasourcename, _allReviewTypeXDisciplineLoader, CacheKey.EPlanReviewTypeXDisciplineAll);
    }

    #endregion Public

    #region Private

    /// <summary>
    /// Held in a static field so every call hands the same loader instance to the cache helper.
    /// </summary>
    static private DatasourceLoader<EPlanReviewTypeXDisciplineList> _allReviewTypeXDisciplineLoader = new DatasourceLoader<EPlanReviewTypeXDisciplineList>(loadAllReviewTypeXDisciplines);

    private static EPlanReviewTypeXDisciplineList loadAllReviewTypeXDisciplines(string datasourcename)
    {
      // Built from the data source name alone, so loading does not depend on any user session.
      PlanReviewDataAccess da = new PlanReviewDataAccess(datasourcename);
      return da.GetAllReviewTypeXDisciplineList();
    }

    #endregion Private
  }

  [ElementClass]
  public class EPlanReviewTypeXDisciplineList : DataObjectList<EPlanReviewTypeXDiscipline>
  {
  }
}
