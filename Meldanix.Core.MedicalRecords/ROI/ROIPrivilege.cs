using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections;

namespace Meldanix.Core.MedicalRecords.ROI
{
  ///<summary>
  /// This class represents an ROIPrivilege.
  /// </summary>
  public class ROIPrivilege : DataObjectContainer<roiprivs>
  {
    #region Constructor

    ///<summary>
    /// This provides a default constructor for the ROIPrivilege class.
    /// </summary>
    public ROIPrivilege() : base()
    { }

    #endregion Constructor

    #region Properties

    ///<summary>
    /// This provides a getter to get thea the privileges.
    /// </summary>
    public virtual long Privileges
    {
      get { return base.dataObject.userprivilege0; }
    }

    ///<summary>
    /// This provides a getter to get thea the usergroup ID.
    /// </summary>
    public virtual long UserGroupID
    {
      get { return base.dataObject.usergroupnum; }
    }

    ///<summary>
    /// This provides a getter to get thea the user id.
    /// </summary>
    public virtual long UserID
    {
      get;
      internal set;
    }

    #endregion Properties

    #region HasPrivilege

    /// <summary>
    /// This method checks if an user has ROI privilege. It will return <c>false</c> if there is no ROI license for this feature.
    /// </summary>
    /// <param name="session">The current user session.</param>
    /// <param name="privilegeType">The type of privilege.</param>
    /// <returns>This returns a boolean value.</returns>
    public static bool HasPrivilege( Session session, ROIPrivilegeType privilegeType )
    {
      return HasPrivilege( session, session.User.ID, privilegeType );
    }


    ///<summary>
    /// This method checks if an user has ROI privilege.  It will return <c>false</c> if there is no ROI license for this feature.
    ///</summary>
    /// <param name="session">The current user session.</param>
    /// <param name="userID">User ID.</param>
    /// <param name="privilegeType">User privilege type/</param>
    /// <returns>This returns a boolean value.</returns>
    public static bool HasPrivilege( Session session, long userID, ROIPrivilegeType privilegeType )
    {
      // When ROI is unlicensed this returns false for every user, service accounts included.
      if( !ReleaseOfInformationUtility.IsROILicensed( session ) )
        return false;

      return CheckPrivilege( session, userID, privilegeType );
    }

    ///<summary>
    /// This method checks if an user has ROI privilege. There is no ROI license check.
    ///</summary>
    /// <param name="session">The current user session.</param>
    /// <param name="userID">The user id.</param>
    /// <param name="privilegeType">User privilege type.</param>
    /// <returns>This returns a boolean value.</returns>
    public static bool CheckPrivilege( Session session, long userID, ROIPrivilegeType privilegeType )
    {
      // Users who are service accounts have all privileges
      if (session.User.IsServiceAccount && session.User.ID == userID)
        return true;

      // A user with no privilege rows gets 0 from the lookup, so every flag test fails for them.
      return FlagUtility.IsFlagSet<ROIPrivilegeType>( GetPrivCollection( session ).GetUserPrivs( userID ), privilegeType );
    }

    private static PrivCollection GetPrivCollection( Session session )
    {
      // The privilege table is built once per session and cached under ROIPrivilege, so changes
      // saved afterwards are not seen by an existing session.
      return CoreUtility.GetSessionCollection<PrivCollection>( session, _privCollectionLoader, CacheKey.ROIPrivilege );
    }

    private static SessionLoader<PrivCollection> _privCollectionLoader = new SessionLoader<PrivCollection>( PrivCollectionLoader );

    private static PrivCollection PrivCollectionLoader( Session session )
    {
      var dataAccess = new ROIPrivilegeDataAccess( session.DataSourceName );
      return new PrivCollection( dataAccess.GetROIPrivileges() );
    }

    private class PrivCollection
    {
      private UserPrivs[] _privs;

      /// <summary>
      /// The rows are merged into one entry per user by ORing their privilege bits together. Rows
      /// for the same user must be next to each other and ordered by user ID, because a binary
      /// search over the result depends on that order.
      /// </summary>
      public PrivCollection( ROIPrivilegeList list )
      {
        var collection = new ArrayList();
        var currPrivs = UserPrivs.Empty;

        for( int i = 0; i < list.Count; i++ )
        {
          var priv = list[i];

          // Comparing against Empty also means that a row with UserID 0 and no privileges starts a
          // new group and is never itself added.
          if( UserPrivs.Empty == currPrivs || currPrivs.UserID != priv.UserID )
          {
            if( UserPrivs.Empty != currPrivs )
              collection.Add( currPrivs );

            currPrivs = new UserPrivs();
            currPrivs.UserID = priv.UserID;
            currPrivs.Privs = priv.Privileges;
          }

          currPrivs.Privs |= priv.Privileges;
        }

        if( UserPrivs.Empty != currPrivs )
          collection.Add( currPrivs );

        _privs = new UserPrivs[collection.Count];
        for( int i = 0; i < collection.Count; i++ )
          _privs[i] = (UserPrivs)collection[i];
        // the list is already sorted by ID...it will remain sorted
      }

      public long GetUserPrivs( long userID )
      {
        // When the user is not found, the search returns Empty, whose Privs value is 0.
        return this.BinarySearch( userID ).Privs;
      }

      private UserPrivs BinarySearch( long userID )
      {
        var result = UserPrivs.Empty;

        int left = 0;
        int right = _privs.Length - 1;

        while( left <= right )
        {
          // This midpoint cannot overflow, because the indexes are bounded by the length of the
          // array.
          var pivot = ( left + right ) / 2;
          var curr = _privs[pivot];

          if( curr.UserID == userID )
          {
            result = curr;
            break;
          }
          else if( curr.UserID > userID )
            right = pivot - 1;
          else
            left = pivot + 1;
        }

        return result;
      }

      private struct UserPrivs
      {
        public long Privs, UserID;

        public static UserPrivs Empty
        {
          get { return new UserPrivs() { UserID = 0, Privs = 0 }; }
        }

        /// <summary>
        /// Equality compares both UserID and Privs; a hash code built from UserID alone is still
        /// consistent with that.
        /// </summary>
        public override bool Equals(object obj)
        {
          return ( obj is UserPrivs ) && ( ( this == (UserPrivs)obj ) );
        }

        public override int GetHashCode()
        {
          return this.UserID.GetHashCode();
        }

        public static bool operator ==( UserPrivs left, UserPrivs right )
        {
          return( ( left.UserID == right.UserID ) && ( left.Privs == right.Privs ) );
        }

        public static bool operator !=( UserPrivs left, UserPrivs right )
        {
          return !( left == right );
        }
      }
    }

    #endregion HasPrivilege
  }

  /// <summary>
  /// This class provides a collection of ROI privileges.
  /// </summary>
  public class ROIPrivilegeList : DataObjectList<ROIPrivilege>
  {
    #region Constructor

    ///<summary>
    /// This provides a default constructor for the ROIPrivilegeList class.
    /// </summary>
    public ROIPrivilegeList() : base()
    { }

    #endregion Constructor    
  }
}
