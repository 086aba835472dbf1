/*
 * Restricts a folder query to folders whose name matches a LIKE pattern built from Name. The
 * pattern and its escape string come from DBUtils, using the properties of the session's data
 * source, so escaping follows the target database. The element adds no table or join of its own
 * and reports the primary element's table name.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Types;

namespace Meldanix.Core
{
  class FolderNameElement : CustomQueryElementBase, System.IEquatable<FolderNameElement>
  {
    private string _name;
    /// <summary>
    /// Used only to look up the data source name when the WHERE clause is built.
    /// </summary>
    private Session _session;

    /// <summary>
    /// Constructor
    /// </summary>
    internal FolderNameElement(Session session)
    {
      _session = session;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public override object Clone()
    {
      FolderNameElement retVal = this.MemberwiseClone() as FolderNameElement;
      retVal._name = this._name;
      return retVal;
    }

    internal string Name
    {
      private get { return _name; }
      set { _name = value; }
    }

    public override string TableName
    {
      get { return base.PrimaryElement.TableName; }
    }

    public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      return false;
    }

    public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      var dbProperties = OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName);
      string likeClauseEscapeString, escapedName;
      DBUtils.GetLikeClauseFragments(dbProperties, _name, DBUtils.LikeClauseOptions.FolderName, out escapedName, out likeClauseEscapeString);
      // Parameters go in placeholder order: the escaped name first, then the escape string only
      // when one is returned.
      queryState.AddParameter(DataType.TypeNullStr, escapedName);
      queryState.Builder.Append("(ft.foldername like ?");
      if (!string.IsNullOrEmpty(likeClauseEscapeString))
      {
        queryState.Builder.Append(" escape ?");
        queryState.AddParameter(DataType.TypeNullLongStr, likeClauseEscapeString);
      }
      queryState.Builder.Append(")");
      return true;
    }

    /// <summary>
    /// Name must be set before hashing or comparing, since both use the field directly.
    /// </summary>
    public override int GetHashCode()
    {
      return _name.GetHashCode();
    }

    public override bool Equals(Object obj)
    {
      return CustomQueryElementBase.Equals(obj, this);
    }

    public bool Equals(FolderNameElement other)
    {
      return _name.Equals(other.Name);
    }
  }
}
