using System;
using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Services;
using Meldanix.Logging.Legacy;
using Meldanix.Core.Configuration;

namespace Meldanix.Applications.PlanReview.Data
{
    #region PlanConfiguration

    /// <summary>
    /// Represents an Electronic Plan Review Configuration Object.
    /// </summary>
    public class PlanConfiguration : CoreDataObjectContainerDataSourceBased<eplanconfig>, IDataIndexedById, ICoreObjectIndexedById
    {
        #region Public Static Methods

        /// <summary>
        /// Gets the EPR Configuration.
        /// </summary>
        /// <returns>The Configuration.</returns>
        public static PlanConfiguration GetConfiguration(string datasourcename)
        {
            // Loads through _configurationLoader only when the cache for this data source has no
            // entry under CacheKey.EplanConfig; later calls return the cached object.
            return CoreUtility.GetDatasourceCollection(datasourcename, _configurationLoader, CacheKey.EplanConfig);
        }

        /// <summary>
        /// Causes a Reload of the config object on the next request
        /// </summary>
        /// <param name="datasourcename"></param>
        public static void RemoveConfiguration(string datasourcename)
        {
            // Only evicts the cache entry; the next GetConfiguration call reloads from the
            // database.
            DataSource.GetCache(datasourcename).RemoveItem(CacheKey.EplanConfig, true);
        }

        #endregion
        #region Private

        #region Datasource Loaders

        /// <summary>
        /// Delegate for loading the Configuration with be called back by the static loading methods
        /// </summary>
        private static DatasourceLoader<PlanConfiguration> _configurationLoader = new DatasourceLoader<PlanConfiguration>(loadConfiguration);

        #endregion

        #region Methods to Load Data

        /// <summary>
        /// Loads the Configuration object from the database.
        /// </summary>
        /// <returns>The configuration object.</returns>
        private static PlanConfiguration loadConfiguration(string datasourcename)
        {
            // Called by the cache loader with the data source name, so each data source gets its
            // own configuration object.
            PlanReviewDataAccess tda = new PlanReviewDataAccess(datasourcename);
            return tda.GetConfiguration();
        }

        #endregion
        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the PlanConfiguration class.
        /// </summary>
        public PlanConfiguration()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the PlanConfiguration class.
        /// </summary>
        /// <param name="eplanconfig"></param>
        public PlanConfiguration(eplanconfig eplanconfig)
            : base()
        {
            // Wraps an already loaded record, which is how the data access layer hands back the
            // configuration row.
            dataObject = eplanconfig;
        }
        #endregion


        #region Properties

        /// <summary>
        /// Upper limit for sheet name length, exposed as a constant so callers can check or trim
        /// names before saving.
        /// </summary>
        public const int MaxSheetNameLength = 100;

        /// <summary>
        /// Configuration ID
        /// </summary>
        public long ID { get { return dataObject.eplanconfignum; } set { dataObject.eplanconfignum = value; } }
        /// <summary>
        /// Each ID below refers to a record of another type: a custom query, a keyword type or a
        /// document type, as the field names show.
        /// </summary>
        public long SourceDocumentCustomQueryID { get { return dataObject.srcdoccqnum; } set { dataObject.srcdoccqnum = value; } }
        public long ProjectKeyTypeID { get { return dataObject.projkeytypenum; } set { dataObject.projkeytypenum = value; } }
        public long DocumentTypeID { get { return dataObject.itemtypenum; } set { dataObject.itemtypenum = value; } }
        public long FileTypeID { get { return dataObject.filetypenum; } set { dataObject.filetypenum = value; } }
        public long DisciplineKeyTypeID { get { return dataObject.epdisckwnum; } set { dataObject.epdisckwnum = value; } }
        public long SheetTypeKeyTypeID { get { return dataObject.epsheettypekwnum; } set { dataObject.epsheettypekwnum = value; } }
        public long ProjectNameKeyTypeID { get { return dataObject.epprojnamekwnum; } set { dataObject.epprojnamekwnum = value; } }

        public long SheetNameKeyTypeID { get { return dataObject.epsheetnamekwnum; } set { dataObject.epsheetnamekwnum = value; } }
        public long ReviewCycleDocumentTypeID { get { return dataObject.epreviewcycleitnum; } set { dataObject.epreviewcycleitnum = value; } }
        public long ApprovedDocumentTypeID { get { return dataObject.epapproveditnum; } set { dataObject.epapproveditnum = value; } }
        public long ApprovedPlanSetTypeID { get { return dataObject.epplansetitnum; } set { dataObject.epplansetitnum = value; } }
        public long ParcelIDKeyTypeID { get { return dataObject.epparcelidkwnum; } set { dataObject.epparcelidkwnum = value; } }
        public long DescriptionKeyTypeID { get { return dataObject.epdescriptionkwnum; } set { dataObject.epdescriptionkwnum = value; } }

        /// <summary>
        /// Portlet instance that this configuration belongs to.
        /// </summary>
        public long PortletInstID { get { return dataObject.portletinstnum; } set { dataObject.portletinstnum = value; } }

        /// <summary>
        /// Despite its name, this maps to the stamp custom query field.
        /// </summary>
        public long CustomQueryKeyID { get { return dataObject.epstampcqnum; } set { dataObject.epstampcqnum = value; } }

        /// <summary>
        /// Document Custom Query used for Import Markup
        /// </summary>
        public long ExternalReviewDocumentCustomQueryID { get { return dataObject.epimportmarkupcqnum; } set { dataObject.epimportmarkupcqnum = value; } }
        #endregion
    }
    #endregion
}
