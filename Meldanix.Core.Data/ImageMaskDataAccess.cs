using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data Access object for Image Masks.
    /// </summary>
    /// <seealso cref="Meldanix.Data.DataAccessBase" />
    internal class ImageMaskDataAccess : DataAccessBase
    {
        /// <summary>
        /// Null when built from a data source name; OnSessionAttach then attaches no session.
        /// </summary>
        private Session _session;
        private string _dataSourceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageMaskDataAccess"/> class.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public ImageMaskDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            _session = null;
            _dataSourceName = dataSourceName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageMaskDataAccess"/> class.
        /// </summary>
        /// <param name="session">For mapping session to dataaccess.</param>
        public ImageMaskDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        /// <summary>
        /// Overrides the on attach session to attach session to dataaccess.
        /// </summary>
        /// <param name="obj">The object to attach the session to.</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Every object this data access loads is given the session it was built with, which
            // may be null.
            obj.SessionObject = _session;
        }

        #region Select

        /// <summary>
        /// Gets the image masks.
        /// </summary>
        /// <returns>
        /// Returns the image masks.
        /// </returns>
        internal ImageMaskList GetImageMasks()
        {
            // Returns every image mask, with no filter or ordering.
            return _imagemaskQuery.ExecuteListAs<ImageMaskList>(NewDataOperation());
        }

        #endregion Select

        #region Prepared Queries
        private static IQuery _imagemaskQuery =
            Select
                .From<imagemask>()
                .EndQuery;
        #endregion Prepared Queries
    }
}
