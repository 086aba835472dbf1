namespace Meldanix.Core.Configuration.Repository
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Core.Configuration.Repository.Data;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// Represents a repository icon.  
    /// </summary>
    class IconInfo : CoreDataObjectContainerDataSourceBased<itemdata>, IDataIndexedById, IDataIndexedByName
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IconInfo"/> class.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public IconInfo()
        {
        }

        /// <summary>
        /// Only this constructor sets the data source name and data object; ID and Name read the
        /// data object and fail when it was not set.
        /// </summary>
        internal IconInfo(string dsn, itemdata dataObject)
        {
            base.DataSourceName = dsn;
            base.dataObject = dataObject;
        }

        #endregion Constructors

        #region methods

        /// <summary>
        /// Returns a list of small icon (ID and names).
        /// </summary>
        /// <param name="session"> Session to be used to retrieve the icons. </param>
		/// <returns>Returns an enumeration of ID/Name objects of the icons.</returns>
        public static IEnumerable<DocumentIDAndNameData> GetSmallImages(Session session)
        {
            // A new data access object is built for each call, using the given session.
            RepositoryDataAccess dataLayer = new RepositoryDataAccess(session);
            // true selects small icons; GetLargeImages passes false.
            return dataLayer.GetIconIDAndNameData(true);
        }

        /// <summary>
		/// Returns a list of large icon (ID and names).
		/// </summary>
		/// <param name="session"> Session to be used to retrieve the icons. </param>
		/// <returns>Returns an enumeration of ID/Name objects of the icons.</returns>
		public static IEnumerable<DocumentIDAndNameData> GetLargeImages( Session session )
        {
            RepositoryDataAccess dataLayer = new RepositoryDataAccess(session);
            return dataLayer.GetIconIDAndNameData(false);
        }

        #endregion

        #region IDataIndexedById Members

        /// <summary>
		/// Gets the unique ID associated with the object.
		/// </summary>
		public long ID
        {
            get
            {
                return base.dataObject.itemnum;
            }
        }

        #endregion

        #region IDataIndexedByName Members

        /// <summary>
        /// Returns the Name associated with this <see cref="IconInfo"/>
        /// </summary>
        public string Name
        {
            get
            {
                return base.dataObject.itemname;
            }
        }

        #endregion
    }
}
