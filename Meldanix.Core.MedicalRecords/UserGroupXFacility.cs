using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Class that represents the liason between UserGroup and MedicalFacility objects.
    /// This object describes all MedicalFacilities that are separately controlled on
    /// via a UserGroup.  Obtain a list of UserGroupXFacility objects using the
    /// GetUserGroupXFacilities method.  The returned UserGroupXFacilityList will
    /// house the facilities for each user group.
    /// </summary>
    [VirtualColumn("usernum", DataType.Unsigned4ByteInt, Property = "_userID", DefaultValue = (uint)0)]
    public class UserGroupXFacility : CoreDataObjectContainerSessionBased<usergfacility>, System.IEquatable<UserGroupXFacility>
    {
        #region Fields

        /// <summary>
        /// Each related object is loaded on first access and then kept, so later changes to the
        /// underlying IDs are not seen by an already loaded instance.
        /// </summary>
        private MedicalFacility _facility;
        private UserGroup _userGroup;
        private UserInfo _userInfo;
        /// <summary>
        /// Filled from the "usernum" virtual column declared on the class, and defaults to 0 when
        /// the query does not return that column.
        /// </summary>
        private long _userID;

        #endregion

        #region Constructors and Init

        /// <summary>
        /// Constructor function.
        /// </summary>
        public UserGroupXFacility()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserGroupXFacility" /> class.
        /// </summary>
        /// <param name="session">The OBSession to perform data access interactions.</param>
        public UserGroupXFacility(Session session)
        {
            // Every lazy property and the instance list methods read this session, so an instance
            // built with the parameterless constructor needs Session set before use.
            Session = session;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The MedicalFacility associated with the UserGroup.
        /// </summary>
        public MedicalFacility Facility
        {
            get
            {
                if (_facility == null)
                {
                    // Read lazily through the session, so the first access does a database lookup
                    // and later accesses reuse the cached facility.
                    _facility = MedicalFacility.FromID(Session, FacilityID);
                }
                return _facility;
            }
        }

        /// <summary>
        /// Returns the ID of this object.
        /// </summary>
        public long ID
        {
            // ID returns the facility number, not a key of the link row, so two links for
            // different user groups on the same facility share the same ID.
            get
            {
                return dataObject.facilitynum;
            }
        }

        /// <summary>
        /// Returns the name of this object.
        /// </summary>
        public string Name
        {
            get
            {
                // There is no name stored for a link row, so this always returns an empty string.
                return "";
            }
        }

        /// <summary>
        /// Gets the ID of the MedicalFacility being represented by this object.
        /// </summary>
        public long FacilityID
        {
            get
            {
                return dataObject.facilitynum;
            }
        }

        /// <summary>
        /// The UserGroup being represented by this object.
        /// </summary>
        public UserGroup UserGroup
        {
            get
            {
                if (_userGroup == null)
                {
                    // This loads the whole user group collection for the session and then searches
                    // it, so the first access costs a full list read.
                    _userGroup = UserGroup.GetUserGroups(Session).Find(UserGroupID);
                }
                return _userGroup;
            }
        }

        /// <summary>
        /// Gets the ID of the UserGroup being represented by this object.
        /// </summary>
        public long UserGroupID
        {
            get
            {
                return dataObject.usergroupnum;
            }
        }

        /// <summary>
        /// The UserInfo being represented by this object.
        /// </summary>
        public UserInfo UserInfo
        {
            get
            {
                if (_userInfo == null)
                {
                    // The lookup goes through the per data source user cache rather than the
                    // session, and returns null when UserID is 0 or not in that cache.
                    _userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(UserID);
                }
                return _userInfo;
            }
        }

        /// <summary>
        /// Gets the ID of the User being represented by this object.
        /// </summary>
        public long UserID
        {
            get
            {
                return _userID;
            }
        }

        #endregion

        #region Object Equality
        /// <summary>
        /// Indicates whether this instance and a specified object are equal
        /// </summary>
        /// <param name="obj">The object to compare to the current object.</param>
        public override bool Equals(object obj)
        {
            UserGroupXFacility objCast = obj as UserGroupXFacility;

            // Equals(object) is true only for another UserGroupXFacility with the same user group
            // and facility; any other type or null gives false.
            if (null != objCast && Equals(objCast))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indicates whether the current object has the same value as another UserGroup.
        /// </summary>
        /// <param name="that">The object to compare to the current object.</param>
        public bool Equals(UserGroupXFacility that)
        {
            // Identity is the pair of user group and facility only; UserID is not compared, so
            // links that differ only by user are equal.
            return (UserGroupID.Equals(that.UserGroupID)
                && FacilityID.Equals(that.FacilityID));
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the base type, not from the user group and facility pair that
            // Equals compares, so equal links may hash differently and lookups in hashed
            // collections may miss them.
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Gets a list of UserGroupXFacilities.
        /// </summary>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public UserGroupXFacilityList GetUserGroupXFacilities()
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(Session);
            // Passing null for both filters asks the data access layer for every link row.
            return dataAccess.ForUserOrFacility(null, null);
        }

        /// <summary>
        /// Gets a list of UserGroupXFacilities.
        /// </summary>
        /// <param name="session">OBSession of the Database to use to get list.</param>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public static UserGroupXFacilityList GetUserGroupXFacilities(Session session)
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(session);
            return dataAccess.ForUserOrFacility(null, null);
        }

        /// <summary>
        /// Gets a list of UserGroupXFacilities for the given User and Facility.
        /// </summary>
        /// <param name="userID">A OnBase user ID.</param>
        /// <param name="facilityID">A MedicalFacility lookup value.</param>
        /// <remarks>Providing -1 as the parameter value will tell the method to ignore that parameter.</remarks>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public UserGroupXFacilityList GetUserGroupXFacilities(long userID, long facilityID)
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(Session);
            // The remarks name -1 as the value to ignore a filter, while the ForUser and
            // ForFacility overloads pass null for the ignored side instead.
            return dataAccess.ForUserOrFacility(userID, facilityID);
        }

        /// <summary>
        /// Gets a list of UserGroupXFacilities for the given User and Facility.
        /// </summary>
        /// <param name="session">OBSession of the Database to use to get list.</param>
        /// <param name="userID">A OnBase user ID.</param>
        /// <param name="facilityID">A MedicalFacility lookup value.</param>
        /// <remarks>Providing -1 as the parameter value will tell the method to ignore that parameter.</remarks>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public static UserGroupXFacilityList GetUserGroupXFacilities(Session session, long userID, long facilityID)
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(session);
            return dataAccess.ForUserOrFacility(userID, facilityID);
        }

        /// <summary>
        /// Gets a list of UserGroupXFacilities for the given Facility.
        /// </summary>
        /// <param name="facilityID">A MedicalFacility lookup value.</param>
        /// <remarks>Will return the set of all UserGroups that the given Facility is a part of.</remarks>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public UserGroupXFacilityList GetUserGroupXFacilitiesForFacility(long facilityID)
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(Session);
            return dataAccess.ForUserOrFacility(null, facilityID);
        }

        /// <summary>
        /// Gets a list of UserGroupXFacilities for the given Facility.
        /// </summary>
        /// <param name="session">OBSession of the Database to use to get list.</param>
        /// <param name="facilityID">A MedicalFacility lookup value.</param>
        /// <remarks>Will return the set of all UserGroups that the given Facility is a part of.</remarks>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public static UserGroupXFacilityList GetUserGroupXFacilitiesForFacility(Session session, long facilityID)
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(session);
            return dataAccess.ForUserOrFacility(null, facilityID);
        }

        /// <summary>
        /// Gets a list of UserGroupXFacilities for the given User.
        /// </summary>
        /// <param name="userID">A OnBase user ID.</param>
        /// <remarks>Will return the set of all UserGroups that the given User is a part of.</remarks>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public UserGroupXFacilityList GetUserGroupXFacilitiesForUser(long userID)
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(Session);
            return dataAccess.ForUserOrFacility(userID, null);
        }

        /// <summary>
        /// Gets a list of UserGroupXFacilities for the given User.
        /// </summary>
        /// <param name="session">OBSession of the Database to use to get list.</param>
        /// <param name="userID">A OnBase user ID.</param>
        /// <remarks>Will return the set of all UserGroups that the given User is a part of.</remarks>
        /// <returns>Returns a list of UserGroupXFacility objects.</returns>
        public static UserGroupXFacilityList GetUserGroupXFacilitiesForUser(Session session, long userID)
        {
            UserGroupXFacilityDataAccess dataAccess = new UserGroupXFacilityDataAccess(session);
            return dataAccess.ForUserOrFacility(userID, null);
        }
    }

    /// <summary>
    /// Represents a list of UserGroupXFacility objects.
    /// </summary>
    public class UserGroupXFacilityList : DataObjectList<UserGroupXFacility>
    {
        /// <summary>
        /// Returns a subset of the UserGroupXFacility Items which match the passed MedicalFacility ID.
        /// </summary>
        /// <param name="facilityID">MedicalFacility ID to use for filtering.</param>
        public UserGroupXFacilityList GetSubsetForFacility(long facilityID)
        {
            // The result is a new list holding the same item instances, and it is empty when
            // nothing matches.
            UserGroupXFacilityList result = new UserGroupXFacilityList();
            for (int i = 0; i < this.Count; i++)
            {
                UserGroupXFacility temp = this[i];

                if (temp.FacilityID == facilityID)
                {
                    result.Add(temp);
                }
            }

            return result;
        }

        /// <summary>
        /// Determines if a UserGroupXFacility exists for the passed ID of a FacilityID object.
        /// </summary>
        /// <param name="facilityID">The ID of the facility.</param>
        public bool HasFacility(long facilityID)
        {
            // Find here looks up by the list's own key. That key is assumed to match FacilityID,
            // which is what ID returns, so a match on the key counts as a link to that facility.
            return Find(facilityID) != null;
        }

        #region Filtering

        /// <summary>
        /// Search the list for user group X facilities with the given facility ID.
        /// </summary>
        /// <param name="facilityID">The ID of the facility.</param>
        /// <returns>A list of user group X facilities with the given facility.</returns>
        public UserGroupXFacilityList FilterByFacilityID( int facilityID )
        {
            // The FindAll result is cast with "as", so this returns null if FindAll does not
            // return a UserGroupXFacilityList.
            return this.FindAll(x => x.FacilityID == facilityID) as UserGroupXFacilityList;
        }

        #endregion

    }
}
