using Meldanix.Types;
using System;

namespace Meldanix.Core
{
  /// <summary>
  /// Element for adding folder type based custom queries to a query.
  /// </summary>
  /// <remarks>
  /// Provides ability to sort on a custom query
  /// </remarks>
  internal class CustomQueryFolderTypeElement : QueryElementBase
  {
    private CustomQuery _customQuery;

    // Custom Query to bring in
    internal CustomQuery CustomQuery
    {
      private get { return _customQuery; }
      set { _customQuery = value; }
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public override object Clone()
    {
      // We're fine with a shallow copy
      return this.MemberwiseClone();
    }

    public override string TableName
    {
      get { return "dranerel.customft"; }
    }

    public override bool JoinToPrimary
    {
      get { return true; }
    }

    public override long SelectColumnCount
    {
      get { return 1; }
    }

    /// <summary>
    /// Only one column exists, so any index other than 0 is rejected.
    /// </summary>
    public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
    {
      if (index != 0)
      {
        throw new System.ArgumentException(string.Format("Invalid index ({0}) specified", index), "index");
      }

      queryState.Builder.Append("cft.seqnum");
      return true;
    }
    /// <summary>
    /// Gives 1 for the custom query sequence attribute and 0 for anything else.
    /// </summary>
    public override long GetSortItemColumn(QueryDisplayItem item)
    {
      if (item.Type == DisplayItemTokenType.Attribute && (((DisplayItemAttribute)item.TokenValue) == DisplayItemAttribute.CustomQueryFolderTypeSeqNum))
      {
        return 1;
      }

      return 0;
    }

    /// <summary>
    /// A LEFT OUTER JOIN keeps folder types that have no row for this custom query; their seqnum
    /// comes back null. CustomQuery must be set before this is called. Its ID is written into the
    /// SQL text, not passed as a parameter.
    /// </summary>
    public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      queryState.CheckTableAlias(this.TableName);
      queryState.Builder.AppendFormat(" LEFT OUTER JOIN dranerel.customft cft on ({0}.foldertypenum = cft.foldertypenum AND (cft.cqnum = {1}))"
                                     , this.PrimaryElement.Alias
                                     , this.CustomQuery.ID);
      return true;
    }

    public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      // Nothing to do
      return false;
    }
  }
}
