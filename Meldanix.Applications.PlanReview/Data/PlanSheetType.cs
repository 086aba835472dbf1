/*
 * Represents plan sheet types, each wrapping an eplansubtype row plus a DisciplineID and a Count
 * that are not part of that row. Lists come from two cached sources: all types for a data source,
 * and the types for a session's disciplines. Both sources use CacheKey.EPlanSubTypeAll, one scoped
 * by data source and one by session. The per-discipline, by-ID and by-name lookups all filter the
 * session list in memory, so they only see types returned for that session.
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
  public class PlanSheetType : CoreDataObjectContainerDataSourceBased<eplansubtype>, IDataIndexed
  {
    #region Public

    /// <summary>
    /// Static loaders handed to the cache helpers. Each one calls PlanReviewDataAccess when the
    /// helper invokes it.
    /// </summary>
    private static DatasourceLoader<PlanSheetTypeList> _allSheetTypesLoader = new DatasourceLoader<PlanSheetTypeList>(loadAllSheetTypes);
    private static SessionLoader<PlanSheetTypeList> _sheetTypesForSessionDisciplinesLoader = new SessionLoader<PlanSheetTypeList>(loadSheetTypesForSessionDisciplines);

    public PlanSheetType()
    { }

    public PlanSheetType(eplansubtype sheetType)
    {
      this.dataObject = sheetType;
    }

    public static PlanSheetTypeList GetAllSheetTypesList(string datasourcename)
    {
      return CoreUtility.GetDatasourceCollection<PlanSheetTypeList>(datasourcename, _allSheetTypesLoader, CacheKey.EPlanSubTypeAll);
    }

    public static PlanSheetTypeList GetSessionSheetTypeList(Session session)
    {
      return CoreUtility.GetSessionCollection<PlanSheetTypeList>(session, _sheetTypesForSessionDisciplinesLoader, CacheKey.EPlanSubTypeAll);
    }

    public static PlanSheetTypeList GetSessionSheetTypeList(Session session, long disciplineID)
    {
      // Builds a new list on every call, so adding to or removing from the result leaves the
      // source list unchanged, though the items are shared. With disciplineID 7, only types whose
      // DisciplineID is 7 are kept, and an unmatched ID gives an empty list.
      PlanSheetTypeList types = CoreUtility.GetSessionCollection<PlanSheetTypeList>(session, _sheetTypesForSessionDisciplinesLoader, CacheKey.EPlanSubTypeAll);
      PlanSheetTypeList discTypes = new PlanSheetTypeList();
      foreach (PlanSheetType sheetType in types)
        if (sheetType.DisciplineID == disciplineID)
          discTypes.Add(sheetType);
        return discTypes;
    }

    public static PlanSheetType GetSheetTypeByIDFromCachedList(Session session, long sheetTypeID)
    {
      PlanSheetTypeList types = GetSessionSheetTypeList(session);
      // Uses the Find overload that takes an ID rather than a predicate.
      return types.Find(sheetTypeID);
    }

    public static PlanSheetType GetSheetTypeByNameFromCachedList(Session session, string name)
    {
      PlanSheetTypeList types = GetSessionSheetTypeList(session);
      // Compares names case-insensitively and returns the first match in list order.
      return types.Find(t => string.Compare(t.Name, name, true) == 0 );
    }

    /// <summary>
    /// Not an element field and not backed by the data object. The per-discipline overload of
    /// GetSessionSheetTypeList filters on this value.
    /// </summary>
    public long DisciplineID { get; set; }


    [ElementField]
    public long ID
    {
      get { return this.dataObject.epsubtypenum; }
      set { this.dataObject.epsubtypenum = value; }
    }

    [ElementField]
    public string Name
    {
      get { return this.dataObject.epsubtypename; }
      set { this.dataObject.epsubtypename = value; }
    }

    [ElementField]
    public long Flags
    {
      get { return this.dataObject.flags; }
      set { this.dataObject.flags = value; }
    }

    [ElementField]
    public string Tag
    {
      get { return this.dataObject.epsubtypetag; }
      set { this.dataObject.epsubtypetag = value; }
    }

    /// <summary>
    /// Marked as an element field but kept only in memory, not in the eplansubtype row.
    /// </summary>
    [ElementField]
    public long Count { get; set; }

    #endregion Public

    #region Private

    private static PlanSheetTypeList loadAllSheetTypes(string datasourcename)
    {
      PlanReviewDataAccess da = new PlanReviewDataAccess(datasourcename);
      return da.GetAllSheetTypesList();
    }

    private static PlanSheetTypeList loadSheetTypesForSessionDisciplines(Session session)
    {
      // Passes the session itself to the query along with its data source name.
      PlanReviewDataAccess da = new PlanReviewDataAccess(session.DataSourceName);
      return da.GetSheetTypesForSessionDisciplineList(session);
    }

    #endregion Private
  }

  [ElementClass]
  public class PlanSheetTypeList : DataObjectList<PlanSheetType>
  { }
}
