using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using System;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Represents a relationship object between a <see cref="DataProvider"/> and either a <see cref="MemberTypes.User"/> or a <see cref="MemberTypes.Group"/>
    /// </summary>
    public class DataProviderXUser
    {
        /// <summary>
        /// Every property reads through this object, so an instance built with the parameterless
        /// constructor throws NullReferenceException on any property access.
        /// </summary>
        private readonly rptdataproviderxuser _dataObject;

        #region ctor

        /// <summary>
        /// Parameterless constructor reserved for the framework.
        /// </summary>
        [Obsolete("Only the framework is allowed to use this constructor")]
        public DataProviderXUser()
        {
        }

        /// <summary>
        /// Standard constructor.  Used by all code that is getting the data from the database
        /// </summary>
        internal DataProviderXUser(rptdataproviderxuser data)
        {
            this._dataObject = data;
        }

        #endregion ctor

        /// <summary>
        /// Gets the <see cref="DataProvider.ID"/> for which this instance applies to
        /// </summary>
        public long DataProviderID
        {
            get { return _dataObject.rptprovidernum; }
        }

        /// <summary>
        /// Gets the User or Group ID for which this instance applies to
        /// </summary>
        public long UserID
        {
            get { return _dataObject.usernum; }
        }

        /// <summary>
        /// Gets the user type for which this instance grants access to the data provider
        /// </summary>
        public MemberTypes UserType
        {
            // The stored integer is cast without range checks, so an undefined value comes back as
            // an unnamed MemberTypes value rather than failing.
            get { return (MemberTypes)_dataObject.usertype; }
        }

        /// <summary>
        /// Gets a set of flags that determine any special permissions
        /// </summary>
        /// <returns>If no flags are set then no special permissions are enabled</returns>
        public DataProviderXUserFlags Flags
        {
            // Cast without validation; zero means no special permissions, and unknown bits pass
            // through unchanged.
            get { return (DataProviderXUserFlags)_dataObject.flags; }
        }
    }
}
