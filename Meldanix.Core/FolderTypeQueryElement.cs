/*
 * Joins the folder type table to the primary element so results can show or sort by folder type
 * name and sequence number. Setting FolderTypeName or FolderTypeSequence turns on one flag each.
 * The flags decide the select column count, which column each select index returns, and each sort
 * item's position. The join is added only when the query state accepts the ftype alias, and the
 * last query state passed to GetFromClause is kept on the element.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Types;
using System;

namespace Meldanix.Core
{
  internal class FolderTypeQueryElement : QueryElementBase
  {
    [Flags]
    private enum FolderTypeSortColumns : long
    {
      None = 0,
      FolderTypeName = 1,
      SequenceNumber = 2
    }

    /// <summary>
    /// Set by GetFromClause and deep-copied by Clone; nothing else in this class reads it.
    /// </summary>
    private QueryGeneratorState _queryState;

    // Cached sort keys
    private FolderTypeSortColumns _sortColumns;
    internal bool FolderTypeName
    {
      private get
      {
        return _sortColumns.IsFlagSet(FolderTypeSortColumns.FolderTypeName);
      }
      set
      {
        _sortColumns = (FolderTypeSortColumns)_sortColumns.SetFlag(FolderTypeSortColumns.FolderTypeName, value);
      }
    }
    internal bool FolderTypeSequence
    {
      private get
      {
        return _sortColumns.IsFlagSet(FolderTypeSortColumns.SequenceNumber);
      }
      set
      {
        _sortColumns = (FolderTypeSortColumns)_sortColumns.SetFlag(FolderTypeSortColumns.SequenceNumber, value);
      }
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public override object Clone()
    {
      FolderTypeQueryElement retVal = this.MemberwiseClone() as FolderTypeQueryElement;
      retVal._queryState = this._queryState == null ? null : this._queryState.Clone() as QueryGeneratorState;
      retVal._sortColumns = this._sortColumns;
      return retVal;
    }

    public override bool IsPrimaryDisplay(QueryDisplayItem displayItem)
    {
      return false;
    }

    public override string TableName
    {
      get { return "dranerel.foldertype"; }
    }

    public override bool JoinToPrimary
    {
      // True only when at least one sort column is set.
      get { return (_sortColumns != FolderTypeSortColumns.None); }
    }

    public override long SelectColumnCount
    {
      get
      {
        long retVal = 0;

        if (this.FolderTypeName)
        {
          retVal++;
        }
        if (this.FolderTypeSequence)
        {
          retVal++;
        }
        return retVal;
      }
    }

    public override string Alias
    {
      get { return "ftype"; }
    }

    /// <summary>
    /// Index 0 returns the name if it is selected and otherwise the sequence number; index 1
    /// appends seqnum whenever the sequence flag is set.
    /// </summary>
    public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
    {
      if (index < 0 || index > 1)
      {
        throw new System.ArgumentException(string.Format("Invalid index ({0}) specified", index), "index");
      }

      switch (index)
      {
        case 0:
          {
            if (this.FolderTypeName)
            {
              queryState.Builder.Append(this.Alias).Append(".foldertypename");
              return true;
            }
            else if (this.FolderTypeSequence)
            {
              queryState.Builder.Append(this.Alias).Append(".seqnum");
              return true;
            }
          }
          break;
        case 1:
          {
            if (this.FolderTypeSequence)
            {
              queryState.Builder.Append(this.Alias).Append(".seqnum");
              return true;
            }
          }
          break;
      }
      return false;
    }
    /// <summary>
    /// Name is column 1. Sequence is column 2, or column 1 when the name is not selected. Any other
    /// item gives 0.
    /// </summary>
    public override long GetSortItemColumn(QueryDisplayItem item)
    {
      long retVal = 0;
      if (item.Type == DisplayItemTokenType.Attribute)
      {
        DisplayItemAttribute attrib = (DisplayItemAttribute)item.TokenValue;
        switch (attrib)
        {
          case DisplayItemAttribute.FolderTypeName:
          {
            retVal = 1;
          }
          break;
          case DisplayItemAttribute.FolderTypeSequence:
          {
            retVal = 2;
            if ( !this.FolderTypeName )
            {
              retVal--;
            }
          }
          break;
        }
      }
      return retVal;
    }

    public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      _queryState = queryState;

      // When CanAddAlias rejects ftype, nothing is appended and false is returned. The INNER JOIN
      // drops primary rows that have no matching folder type row.
      if (queryState.CanAddAlias(this.Alias))
      {
        // Query state uniquely creates an alias per unique string -  Never call more than once per query
        queryState.Builder.Append("INNER JOIN ").Append(this.TableName).Append(" ").Append(this.Alias);
        // Keys
        queryState.Builder.AppendFormat(" ON ({0}.foldertypenum = {1}.foldertypenum)", this.PrimaryElement.Alias, this.Alias);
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
