/*
 * Exposes view template rows, loaded per data source as one list. GetViewTemplates passes a cache
 * key and the ViewTemplatesLoader delegate to CoreUtility.GetDatasourceCollection. FromID searches
 * that list by ID, so both share the same loading path.
 */
using Meldanix.Core.DICOM.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Summary description for ViewTemplate.
    /// </summary>
    public class ViewTemplate : CoreDataObjectContainerDataSourceBased<viewtemplate>, IDataIndexedById
    {
        [Obsolete("Do not use", true)]
        public ViewTemplate() : base() { }  // For serialization

        #region Properties
        public long ID
        {
            get { return this.dataObject.viewtemplatenum; }
        }

        public string Description
        {
            get { return this.dataObject.description; }
        }

        public long VendorID
        {
            get { return this.dataObject.vendornarchivenum; }
        }

        /// <summary>
        /// notviewable is a flag converted with Convert.ToBoolean. A zero value gives IsViewable
        /// true; a nonzero value such as 1 gives false.
        /// </summary>
        public Boolean IsViewable
        {
            get { return !Convert.ToBoolean(this.dataObject.notviewable); }
        }

        #endregion Properties

        #region Static Methods

        /// <summary>
        /// Gets a Collection of ViewTemplates.
        /// </summary>
        /// <returns>ViewTemplateCollection.</returns>
        public static ViewTemplateList GetViewTemplates(string dataSourceName)
        {
            return (CoreUtility.GetDatasourceCollection(dataSourceName, _viewTemplatesLoader, CacheKey.VNAViewTemplateList));
        }

        private static ViewTemplateList ViewTemplatesLoader(string dataSourceName)
        {
            // Each call to the loader gets a new data access object from the registered factory
            // service for the given data source.
            var dataAccess = ViewTemplateDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            return dataAccess.GetViewTemplates();
        }

        /// <summary>
        /// Gets an object using its internal identification number.
        /// </summary>
        /// <param name="viewTemplateNum">The desired object's internal ID.</param>
        /// <returns>The object if it exists, otherwise <see langword="null"/></returns>
        public static ViewTemplate FromID(Session session, long viewTemplateNum)
        {
            // The session must be non-null. Find returns null when no template has this ID.
            return GetViewTemplates(session.DataSourceName).Find(viewTemplateNum);
        }
        #endregion Static Methods

        /// <summary>
        /// Holds one delegate, created when the type is initialised, that is passed to every
        /// GetDatasourceCollection call.
        /// </summary>
        private static readonly DatasourceLoader<ViewTemplateList> _viewTemplatesLoader = ViewTemplatesLoader;

    }
}
