/*
 * Wraps one chart print template row, exposing its number as ID and its name. Templates are read
 * per session through GetTemplatesForUser, which asks CoreUtility for a PrintTemplateList cached
 * under CacheKey.ChartPrintTemplates and supplies templateLoader to build it. FromID looks a
 * template up in that per-user list, and GetTemplateDocTypes narrows the data-source-wide
 * template-to-document-type mapping to this template. The data-source-wide path without user
 * filtering is marked obsolete as an error.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using Common.Core;
    using Core.MedicalRecords.Data;

    /// <summary>
    /// Print template definitions class, mapped to the chart print template table.
    /// </summary>
    public class PrintTemplate : CoreDataObjectContainerSessionBased<chtprinttmpl>, IDataIndexed
    {
        /// <summary>
        /// Holds the loader for the obsolete data-source-wide list;
        /// getNoSecurityPrintTemplateLoader creates it on first use.
        /// </summary>
        private static DatasourceLoader<PrintTemplateList> _noSecurityPrintTemplateLoader;

        #region Constructors / Members
        /// <summary>
        /// Default constructor.
        /// </summary>
        public PrintTemplate()
        {
        }

        /// <summary>
        /// Mainly used by tests.
        /// </summary>
        public PrintTemplate(chtprinttmpl dataObject)
        {
            // Sets the wrapped row directly, so ID and Name read from the supplied object.
            base.dataObject = dataObject;
        }

        /// <summary>
        /// Unique ID for the print template.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.chtprinttmplnum;
            }
        }

        /// <summary>
        /// Unique name for the print template.
        /// </summary>
        public string Name
        {
            get
            {
                return dataObject.chtprinttmplname;
            }
        }
        #endregion Constructors / Members

        #region Static Methods
        /// <summary>
        /// Passing true to Obsolete makes any call a compile error. It shares the cache key with
        /// GetTemplatesForUser but goes through the data-source collection instead of the session
        /// collection.
        /// </summary>
        [Obsolete("Do not use. Use GetTemplatesForUser", true)]
        public static PrintTemplateList GetPrintTemplates(string datasource)
        {
            return CoreUtility.GetDatasourceCollection<PrintTemplateList>(datasource, getNoSecurityPrintTemplateLoader(), CacheKey.ChartPrintTemplates);
        }

        public static PrintTemplate FromID(Session session, long templateID)
        {
            // The lookup is limited to the templates in the session user's list.
            return GetTemplatesForUser(session).Find(templateID);
        }

        [Obsolete("Do not use", true)]
        private static DatasourceLoader<PrintTemplateList> getNoSecurityPrintTemplateLoader()
        {
            // The loader is built once and the same instance is reused on later calls.
            if (_noSecurityPrintTemplateLoader == null)
            {
                _noSecurityPrintTemplateLoader = new DatasourceLoader<PrintTemplateList>(PrintTemplateLoader);
            }
            return _noSecurityPrintTemplateLoader;
        }

        [Obsolete("Do not use", true)]
        private static PrintTemplateList PrintTemplateLoader(string datasource)
        {
            var secDataAccess = new PrintTemplateDataAccess(datasource);
            return secDataAccess.All();
        }

        public static PrintTemplateList GetTemplatesForUser(Session session)
        {
            return CoreUtility.GetSessionCollection<PrintTemplateList>(session, templateLoader, CacheKey.ChartPrintTemplates);
        }

        private static PrintTemplateList templateLoader(Session session)
        {
            var secDataAccess = new PrintTemplateDataAccess(session);
            // The data access is built from the session, so the list returned here is the per-user
            // set.
            return secDataAccess.GetTemplatesForUser();
        }

        #endregion Static Methods

        #region Public Methods
        public PrintTemplateDocTypeList GetTemplateDocTypes(Session session)
        {
            // The mapping list is per data source, and GetSubsetForTemplate keeps only the rows
            // whose template number matches this template's ID.
            return PrintTemplateDocType.GetPrintTemplateDocumentTypes(session.DataSourceName).GetSubsetForTemplate(this.ID);
        }
        #endregion Public Methods
    }
}
