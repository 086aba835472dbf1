/*
 * Holds document-tracking filters and display choices for a folder query and turns them into SQL
 * fragments against the dranerel.doctrackdetails table under the alias dtd. Callers set the
 * boolean display properties and add users, compliance statuses or an active status before
 * generation. The generator then asks for the column count, each select column by index, the FROM
 * fragment and the WHERE fragment. Select indexes and sort positions follow one fixed column
 * order: last interaction date, follow-up date, user, compliance status, active. WHERE
 * placeholders are appended in the same order as their parameters, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Types;

namespace Meldanix.Core
{
  internal class DocumentTrackingDetailQueryElement : CustomQueryElementBase, System.IEquatable<DocumentTrackingDetailQueryElement>
  {
    /// <summary>
    /// These texts are appended verbatim into the select list; the user column is renamed to
    /// dtdusernum in the result set by its own alias.
    /// </summary>
    private const string LAST_INTERACTION_DATE_COLUMN = "dtd.lastinteractiondate";
    private const string FOLLOW_UP_DATE_COLUMN = "dtd.followupdate";
    private const string USER_ID_COLUMN = "dtd.usernum as dtdusernum";
    private const string COMPLIANCE_STATUS_COLUMN = "dtd.compliancestatus";
    private const string ACTIVE_STATUS = "dtd.active";

    /// <summary>
    /// Never reassigned in this class, so GetFromClause always emits a fragment and JoinToPrimary
    /// depends only on the display columns.
    /// </summary>
    private bool _primary = true;
    /// <summary>
    /// Each added status becomes one placeholder in the compliance filter; duplicates are kept and
    /// produce repeated IN entries.
    /// </summary>
    private List<DocTrackStatus> _complianceStatus = new List<DocTrackStatus>();
    /// <summary>
    /// Each added user becomes one placeholder in the user filter, bound by its ID; duplicates are
    /// kept.
    /// </summary>
    private List<UserInfo> _userInfo = new List<UserInfo>();
    /// <summary>
    /// Null means no active-status filter; once set through ActiveStatus it cannot be cleared back
    /// to null from outside, because the setter takes a non-nullable value.
    /// </summary>
    private DocTrackActiveStatus? _status = null;

    /// <summary>
    /// Each display column is one bit, and the bit order 1, 2, 4, 8, 16 matches the column order
    /// used by GetSelectClauseColumn and GetSortItemColumn; None means nothing is displayed or
    /// sorted.
    /// </summary>
    [Flags]
    private enum DocumentTrackingDisplayColumns : long
    {
      None = 0,
      DTLastInteractionDate = 1,
      DTFollowUpDate = 2,
      DTUserID = 4,
      DTComplianceStatus = 8,
      DTActive = 16
    }

    // Sort Columns
    private DocumentTrackingDisplayColumns _displayColumns;
    /// <summary>
    /// Statuses accumulate across calls and there is no way to remove one.
    /// </summary>
    internal void AddComplianceStatus(DocTrackStatus complianceStatus)
    {
      _complianceStatus.Add(complianceStatus);
    }
    /// <summary>
    /// Users accumulate across calls and there is no way to remove one.
    /// </summary>
    internal void AddUser(UserInfo userInfo)
    {
      _userInfo.Add(userInfo);
    }
    /// <summary>
    /// Write-only; setting it turns on the dtd.active = ? filter in GetWhereClause.
    /// </summary>
    internal DocTrackActiveStatus ActiveStatus
    {
      set { _status = value; }
    }
    /// <summary>
    /// Each of the five display properties sets or clears one bit of _displayColumns; the getters
    /// are private, so only this class reads them when building SQL.
    /// </summary>
    internal bool DTLastInteractionDate
    {
      private get
      {
        return _displayColumns.IsFlagSet(DocumentTrackingDisplayColumns.DTLastInteractionDate);
      }
      set
      {
        _displayColumns = (DocumentTrackingDisplayColumns)_displayColumns.SetFlag(DocumentTrackingDisplayColumns.DTLastInteractionDate, value);
      }
    }
    internal bool DTFollowUpDate
    {
      private get
      {
        return _displayColumns.IsFlagSet(DocumentTrackingDisplayColumns.DTFollowUpDate);
      }
      set
      {
        _displayColumns = (DocumentTrackingDisplayColumns)_displayColumns.SetFlag(DocumentTrackingDisplayColumns.DTFollowUpDate, value);
      }
    }
    internal bool DTUserID
    {
      private get
      {
        return _displayColumns.IsFlagSet(DocumentTrackingDisplayColumns.DTUserID);
      }
      set
      {
        _displayColumns = (DocumentTrackingDisplayColumns)_displayColumns.SetFlag(DocumentTrackingDisplayColumns.DTUserID, value);
      }
    }
    internal bool DTComplianceStatus
    {
      private get
      {
        return _displayColumns.IsFlagSet(DocumentTrackingDisplayColumns.DTComplianceStatus);
      }
      set
      {
        _displayColumns = (DocumentTrackingDisplayColumns)_displayColumns.SetFlag(DocumentTrackingDisplayColumns.DTComplianceStatus, value);
      }
    }
    internal bool DTActive
    {
      private get
      {
        return _displayColumns.IsFlagSet(DocumentTrackingDisplayColumns.DTActive);
      }
      set
      {
        _displayColumns = (DocumentTrackingDisplayColumns)_displayColumns.SetFlag(DocumentTrackingDisplayColumns.DTActive, value);
      }
    }
    /// <summary>
    /// The lists are copied, so the clone and the original each have their own user and
    /// status lists. Adding to one does not change the other.
    /// </summary>
    public override object Clone()
    {
      DocumentTrackingDetailQueryElement retVal = this.MemberwiseClone() as DocumentTrackingDetailQueryElement;
      retVal._complianceStatus = new List<DocTrackStatus>(this._complianceStatus);
      retVal._userInfo = new List<UserInfo>(this._userInfo);
      retVal._status = this._status;
      retVal._displayColumns = this._displayColumns;
      return retVal;
    }

    public override bool IsPrimaryDisplay(QueryDisplayItem displayItem)
    {
      return false;
    }

    // Need this for the WhereClause
    public override string Alias
    {
      // The FROM and WHERE fragments hard-code dtd as well, so changing the alias here alone would
      // break the generated SQL.
      get { return "dtd"; }
    }

    public override string TableName
    {
      get { return "dranerel.doctrackdetails"; }
    }

    public override bool JoinToPrimary
    {
      // True only when at least one display column is selected; filters alone leave it false.
      get { return _primary && (_displayColumns != DocumentTrackingDisplayColumns.None); }
    }

    public override long SelectColumnCount
    {
      get
      {
        // Counts the set bits; for example, last interaction date plus active gives 2, and the
        // valid select indexes are then 0 and 1.
        long retVal = 0;
        if ( this.DTLastInteractionDate )
        {
          retVal++;
        }
        if ( this.DTFollowUpDate )
        {
          retVal++;
        }
        if ( this.DTUserID )
        {
          retVal++;
        }
        if ( this.DTComplianceStatus )
        {
          retVal++;
        }
        if ( this.DTActive )
        {
          retVal++;
        }
        return retVal;
      }
    }

    public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
    {
      // At most five columns exist, so indexes 0 to 4 pass; an index inside that range but past
      // the number of selected columns falls through and returns false.
      if (index < 0 || index > 4)
      {
        throw new System.ArgumentException(string.Format("Invalid index ({0}) specified", index), "index");
      }

      // Index k yields the (k+1)th selected column in the fixed order. Example: with follow-up
      // date, compliance status and active selected, index 0 gives dtd.followupdate, index 1
      // dtd.compliancestatus and index 2 dtd.active.
      switch (index)
      {
        case 0:
          {
            if (this.DTLastInteractionDate)
            {
              queryState.Builder.Append(LAST_INTERACTION_DATE_COLUMN);
              return true;
            }
            else if (this.DTFollowUpDate)
            {
              queryState.Builder.Append(FOLLOW_UP_DATE_COLUMN);
              return true;
            }
            else if (this.DTUserID)
            {
              queryState.Builder.Append(USER_ID_COLUMN);
              return true;
            }
            else if (this.DTComplianceStatus)
            {
              queryState.Builder.Append(COMPLIANCE_STATUS_COLUMN);
              return true;
            }
            else if (this.DTActive)
            {
              queryState.Builder.Append(ACTIVE_STATUS);
              return true;
            }
          }
          break;
        // Each branch requires its own flag plus at least one earlier column; earlier branches
        // have already claimed the cases where a nearer column holds second place.
        case 1:
          {
            if (this.DTFollowUpDate && this.DTLastInteractionDate)
            {
              queryState.Builder.Append(FOLLOW_UP_DATE_COLUMN);
              return true;
            }
            else if (this.DTUserID && (this.DTLastInteractionDate || this.DTFollowUpDate))
            {
              queryState.Builder.Append(USER_ID_COLUMN);
              return true;
            }
            else if (this.DTComplianceStatus && (this.DTLastInteractionDate || this.DTFollowUpDate || this.DTUserID))
            {
              queryState.Builder.Append(COMPLIANCE_STATUS_COLUMN);
              return true;
            }
            else if (this.DTActive && (this.DTLastInteractionDate || this.DTFollowUpDate || this.DTUserID ||
                                       this.DTComplianceStatus))
            {
              queryState.Builder.Append(ACTIVE_STATUS);
              return true;
            }
          }
          break;
        // For the third column, a candidate qualifies only when exactly two columns before it in
        // the order are selected.
        case 2:
          {
            if (this.DTUserID && this.DTLastInteractionDate && this.DTFollowUpDate)
            {
              queryState.Builder.Append(USER_ID_COLUMN);
              return true;
            }
            if (this.DTComplianceStatus)
            {
              int selected = 0;
              if (this.DTLastInteractionDate) selected++;
              if (this.DTFollowUpDate) selected++;
              if (this.DTUserID) selected++;
              if (selected == 2)
              {
                queryState.Builder.Append(COMPLIANCE_STATUS_COLUMN);
                return true;
              }
            }
            if (this.DTActive)
            {
              int selected = 0;
              if (this.DTLastInteractionDate) selected++;
              if (this.DTFollowUpDate) selected++;
              if (this.DTUserID) selected++;
              if (this.DTComplianceStatus) selected++;
              if (selected == 2)
              {
                queryState.Builder.Append(ACTIVE_STATUS);
                return true;
              }
            }
          }
          break;
        // For the fourth column, compliance status needs all three earlier columns, while active
        // needs exactly three of the four before it.
        case 3:
          {
            if ((this.DTComplianceStatus) && (this.DTLastInteractionDate) && (this.DTFollowUpDate) && (this.DTUserID))
            {
              queryState.Builder.Append(COMPLIANCE_STATUS_COLUMN);
              return true;
            }
            else if(this.DTActive)
            {
              int selected = 0;
              if (this.DTLastInteractionDate) selected++;
              if (this.DTFollowUpDate) selected++;
              if (this.DTUserID) selected++;
              if (this.DTComplianceStatus) selected++;
              if (selected == 3)
              {
                queryState.Builder.Append(ACTIVE_STATUS);
                return true;
              }
            }
          }
          break;
        // The fifth column exists only when all five flags are set.
        case 4:
          {
            if ((this.DTActive) && (this.DTLastInteractionDate) && (this.DTFollowUpDate) && (this.DTUserID) &&
              (this.DTComplianceStatus))
            {
              queryState.Builder.Append(ACTIVE_STATUS);
              return true;
            }
          }
          break;
      }
      // Reached when the index is past the selected column count; nothing is appended to the
      // builder.
      return false;
    }
    /// <summary>
    /// Returns the 1-based position of the item's column among this element's select columns, or 0
    /// when the item is not one of its attributes. Each case starts from the column's place in the
    /// full order and subtracts one for every earlier column that is not selected.
    /// </summary>
    public override long GetSortItemColumn(QueryDisplayItem item)
    {
      int retVal = 0;
      if (item.Type == DisplayItemTokenType.Attribute)
      {
        DisplayItemAttribute attrib = (DisplayItemAttribute) item.TokenValue;
        switch (attrib)
        {
          case DisplayItemAttribute.DocTrackLastInteractionDate:
          {
            retVal = 1;
          }
            break;
          case DisplayItemAttribute.DocTrackFollowUpDate:
          {
            retVal = 2;
            if (!this.DTLastInteractionDate)
            {
              retVal--;
            }
          }
            break;
          case DisplayItemAttribute.DTAssignedUser:
          {
            retVal = 3;
            if (!this.DTLastInteractionDate)
            {
              retVal--;
            }
            if (!this.DTFollowUpDate)
            {
              retVal--;
            }
          }
            break;
          case DisplayItemAttribute.DTComplianceStatus:
          {
            retVal = 4;
            if (!this.DTLastInteractionDate)
            {
              retVal--;
            }
            if (!this.DTFollowUpDate)
            {
              retVal--;
            }
            if (!this.DTUserID)
            {
              retVal--;
            }
          }
            break;
          // Example: active with only last interaction date and compliance status also selected
          // gives 5 - 1 - 1 = 3, which matches what select index 2 returns for the same flags.
          case DisplayItemAttribute.DTActive:
          {
            retVal = 5;
            if (!this.DTLastInteractionDate)
            {
              retVal--;
            }
            if (!this.DTFollowUpDate)
            {
              retVal--;
            }
            if (!this.DTUserID)
            {
              retVal--;
            }
            if (!this.DTComplianceStatus)
            {
              retVal--;
            }
          }
            break;
        }
      }
      return retVal;
    }

    /// <summary>
    /// With display columns, the details table is left-joined on foldernum, so folders without
    /// tracking rows are kept. Without them only the bare table name and alias are appended, and
    /// the link to the primary table comes from the foldernum condition in GetWhereClause.
    /// </summary>
    public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      if (_primary)
      {
        queryState.CheckTableAlias(this.Alias);
        // The same test as JoinToPrimary: any selected display column triggers the join.
        if (this.DTLastInteractionDate || this.DTFollowUpDate || this.DTUserID || this.DTComplianceStatus || this.DTActive)
        {
          queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.doctrackdetails dtd ON ({0}.foldernum = dtd.foldernum)", this.PrimaryElement.Alias);          
        }
        else
        {
          queryState.Builder.Append("dranerel.doctrackdetails dtd");
        }
        return true;
      }

      return false;
    }

    /// <summary>
    /// Appends nothing and returns false when no user, compliance or active filter is set.
    /// Otherwise it starts with the foldernum link to the primary alias and ANDs each filter after
    /// it, in the order users, compliance status, active.
    /// </summary>
    public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
    {
      if (_userInfo.Count > 0 || _complianceStatus.Count > 0 || _status != null)
      {
        queryState.Builder.AppendFormat("(dtd.foldernum = {0}.foldernum)", this.PrimaryElement.Alias);
        #region User Restriction
        if (_userInfo.Count > 0)
        {
          // One user gives "= ?"; several give an IN list. For two users the text is " AND
          // (dtd.usernum IN (?, ?))", with one parameter added per placeholder in list order.
          if (_userInfo.Count == 1)
          {
            queryState.Builder.Append(" AND (dtd.usernum = ?)");
            queryState.AddParameter(DataType.TypeShort, _userInfo[0].ID);
          }
          else
          {
            queryState.Builder.AppendFormat(" AND (dtd.usernum IN (");
            bool firstUser = true;
            foreach (UserInfo user in _userInfo)
            {
              if (firstUser)
              {
                queryState.Builder.Append('?');
                firstUser = false;
              }
              else
              {
                queryState.Builder.Append(", ?");
              }
              queryState.AddParameter(DataType.TypeShort, user.ID);
            }
            queryState.Builder.Append("))");
          }          
        }
        #endregion
        #region Compliance Status
        if (this._complianceStatus.Count > 0)
        {
          if (this._complianceStatus.Count == 1)
          {
            queryState.Builder.Append(" AND (dtd.compliancestatus = ?)");
            // Statuses are passed as their numeric enum values converted to Int64 and bound as
            // short parameters.
            queryState.AddParameter(DataType.TypeShort, Convert.ToInt64(_complianceStatus[0]));
          }
          else
          {
            queryState.Builder.AppendFormat(" AND (dtd.compliancestatus IN (");
            bool firstCompStatus = true;
            foreach (DocTrackStatus status in _complianceStatus)
            {
              if (firstCompStatus)
              {
                queryState.Builder.Append('?');
                firstCompStatus = false;
              }
              else
              {
                queryState.Builder.Append(", ?");
              }
              queryState.AddParameter(DataType.TypeShort, Convert.ToInt64(status));
            }
            queryState.Builder.Append("))");
          }
        }
        #endregion
        #region Active Status
        if (this._status != null)
        {
          queryState.Builder.Append(" AND (dtd.active = ?)");
          // The nullable status is converted the same way; this branch runs only when it has a
          // value.
          queryState.AddParameter(DataType.TypeShort, Convert.ToInt64(_status));
        }
        #endregion
        return true;
      }
      return false;
    }

    /// <summary>
    /// Combines user hashes with rising multipliers 1, 29, 841 and so on, so the same users in a
    /// different order usually hash differently, then mixes in the display columns. The compliance
    /// and active filters do not enter the hash.
    /// </summary>
    public override int GetHashCode()
    {
      int retVal = 0;
      int mod = 1;

      foreach (UserInfo userInfo in _userInfo)
      {
        retVal = retVal ^ ((userInfo.GetHashCode()) * mod);
        mod = mod * 29;
      }
      retVal = retVal ^ _displayColumns.GetHashCode() & mod;
     
      return retVal;
    }

    public override bool Equals(Object obj)
    {
      return CustomQueryElementBase.Equals(obj, this);
    }

    public bool Equals(DocumentTrackingDetailQueryElement other)
    {
      return _complianceStatus == other._complianceStatus && _userInfo == other._userInfo && _status == other._status && _displayColumns == other._displayColumns;
    }
  }
}
