/*
 * Left-joins the export translation table to give the folder type name in the element's language.
 * It supplies this as one select column and as sort column 1 for the folder type name attribute.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Core
{
  internal class TranslatedFolderTypeQueryElement : TranslatedQueryElementBase
  {
    public override string TableName
    {
      get { return "dranerel.exporttranslate"; }
    }
    public override long SelectColumnCount
    {
      get { return 1; }
    }
    public override bool JoinToPrimary
    {
      get { return true; }
    }
    public override string Alias
    {
      get { return "et1"; }
    }
    public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
    {
      if (index != 0)
      {
        throw new System.ArgumentException(string.Format("Invalid index ({0}) specified", index), "index");
      }

      // The alias foldertypename gives the translated value the same result column name as the
      // untranslated folder type name.
      queryState.Builder.Append(this.Alias).Append(".exportname as foldertypename");
      return true;
    }

    public override long GetSortItemColumn(QueryDisplayItem item)
    {
      if (item.Type == DisplayItemTokenType.Attribute && (((DisplayItemAttribute)item.TokenValue) == DisplayItemAttribute.FolderTypeName))
      {
        return 1;
      }

      return 0;
    }

    public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      if (queryState.CanAddAlias(this.Alias))
      {
        // Rows are matched on foldertypenum plus a fixed key type, a fixed column id and the
        // element's LCID. The outer join keeps folders with no translation, leaving the name null.
        // The join is added only when the et1 alias is accepted.
        queryState.Builder.AppendFormat("LEFT OUTER JOIN {0} {1} ON ({2}.foldertypenum = {1}.keynum and {1}.keykeytype = 23 and {1}.columnid = 1 and {1}.exportlcid = {3})"
                                        , this.TableName
                                        , this.Alias
                                        , this.PrimaryElement.Alias
                                        , this.LCID);
        return true;
      }
      return false;
    }

    public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      // Nothing to do
      return false;
    }
  }
}
