using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    ///   Represents an OnBase institution.
    /// </summary>
    public class Institution : DataObjectContainer<institutions>, IDataIndexed
    {
        /// <summary>
        ///   Flags or special options for the institution.
        /// </summary>
        [Flags]
        public enum InstitutionFlags : long
        {
            /// <summary>
            ///   Sessions that belong to this institution should use EnterpriseConcurrent licensing.
            /// </summary>
            UseEnterpriseConcurrent = 0x01,
            /// <summary>
            ///   Do not allow Power User to spoof e-mail messages.
            /// </summary>
            NoSpoofEMail = 0x0002,
            /// <summary>
            ///   Do not resend e-mail message notifications using the Process Monitor service.
            /// </summary>
            NoNotifyResend = 0x0004,
            /// <summary>
            ///   Do not render files for e-mail message notifications in the Process Monitor service.
            /// </summary>
            DoNotRenderNotifications = 0x0008
        }

        /// <summary>
        /// Loads the institution list per data source through load, used by GetInstitutions with
        /// the institution list cache key.
        /// </summary>
        private static DatasourceLoader<InstitutionList> _loader = new DatasourceLoader<InstitutionList>(load);

        private long _defaultDiskgroupID;
        private long _defaultDiskgroupFlags;

        /// <summary>
        ///   Flags or special options for the instititution.
        /// </summary>
        public InstitutionFlags Flags
        {
            get
            {
                // The stored flags value is cast as is, so bits not named in InstitutionFlags are
                // kept.
                return (InstitutionFlags)dataObject.flags;
            }
        }

        /// <summary>
        ///   The ID of the user acting as a template for new users in the institution. Must be a
        ///   valid <see cref="User.ID">User.ID</see>.
        /// </summary>
        public long TemplateUserID
        {
            get
            {
                return dataObject.defusertmplnum;
            }
        }

        /// <summary>
        ///   Gets a collection of institutions existing on the server.
        /// </summary>
        /// <param name="datasourceName">
        ///   The datasource name.
        /// </param>
        /// <returns>
        ///   An <see cref="InstitutionList" /> object.
        /// </returns>
        public static InstitutionList GetInstitutions(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<InstitutionList>(datasourceName, _loader, CacheKey.InstitutionList);
        }

        /// <summary>
        /// Gets the list of institutions assigned to a particular user.
        /// If the user does not have sufficient rights, an empty list will be returned.
        /// </summary>
        /// <param name="dataSourceName">The data source to consult.</param>  
        /// <param name="userID">The user ID to use to find the list of institutions assigned to the user.</param>  
        /// <returns>An InstitutionList containing all the institutions assigned to the requested user.</returns>
        public static InstitutionList GetInstitutionsForUser(string dataSourceName, long userID)
        {
            // Reads straight from data access each call, with no caching, unlike GetInstitutions.
            Data.IInstitutionDataAccess dal = Data.InstitutionDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            return dal.GetInstitutionsForUser(userID);
        }

        /// <summary>
        ///   Load the list of institutions for a given datasource.
        /// </summary>
        /// <param name="dsn">
        ///   The datasource to pull institutions from.
        /// </param>
        /// <returns>
        ///   An instance of <see cref="InstitutionList" /> containing all the institutions in the
        ///   given datasource.
        /// </returns>
        private static InstitutionList load(string dsn)
        {
            Data.ISystemDataAccess dal = Data.SystemDataAccessRegistry.Instance.GetService().Create(dsn);
            return dal.GetInstitutions();
        }

        /// <summary>
        /// Returns the ID of this instance of <see cref="Institution">Institution</see>.
        /// </summary>
        public long ID { get { return dataObject.institution; } }
        /// <summary>
        /// Returns the name of this instance of <see cref="Institution">Institution</see>.
        /// </summary>
        public string Name { get { return dataObject.institutionname; } }

        /// <summary>
        /// Gets or sets the ID of the default disk group of this institution.
        /// </summary>
        public long DefaultDiskgroupID
        {
            // Not read from the data object; this stays 0 until set.
            get { return _defaultDiskgroupID; }
            set { _defaultDiskgroupID = value; }
        }

        /// <summary>
        /// Gets or sets the flags of the default disk group of this institution.
        /// </summary>
        public long DefaultDiskgroupFlags
        {
            get { return _defaultDiskgroupFlags; }
            set { _defaultDiskgroupFlags = value; }
        }
    }

    /// <summary>
    /// A container for the <see cref=" Institution">Institution</see> class.
    /// </summary>
    public class InstitutionList : DataObjectList<Institution>
    {
    }
}
