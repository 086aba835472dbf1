using System.Collections.Generic;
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
    using System.Linq;
    using Core.MedicalRecords.Data;
    using Meldanix.Common.Core;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;

    /// <summary>
    /// Interop layer of the medical records print template to document type mapping.
    /// </summary>
    public class PrintTemplateDocType : CoreDataObjectContainerDataSourceBased<chtprinttmplit>, IDataIndexed
    {
        #region Inner Properties
        /// <summary>
        /// Define a loader to retrieve data for this collection.
        /// </summary>
        private static DatasourceLoader<PrintTemplateDocTypeList> _printTemplateDocumentTypeLoader = new DatasourceLoader<PrintTemplateDocTypeList>(PrintTemplateDocumentTypeLoader);
        #endregion

        #region Constructors / Members
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintTemplateDocType"/> class.
        /// </summary>
        public PrintTemplateDocType()
        {

        }

        public long PrintTemplateID
        {
            get
            {
                return dataObject.chtprinttmplnum;
            }
        }

        #region IDataIndexedById implementation

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="UInt64", Justification="Because we are matching the dataObject property names with this property.")]
        public long ID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }
        #endregion

        #region IDataIndexedByName implementation
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return "";
            }
        }
        #endregion

        [Obsolete("Use ID instead.")]
        public long DocTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }

        public long SequenceID
        {
            get
            {
                return dataObject.seqnum;
            }
        }
        #endregion Constructors / Members

        #region Static Methods
        /// <summary>
        /// Gets the list of document types.
        /// </summary>
        /// <param name="datasource">The datasource.</param>
        public static PrintTemplateDocTypeList GetPrintTemplateDocumentTypes(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _printTemplateDocumentTypeLoader, CacheKey.ChartPrintTemplatesDocTypes);
        }

        private static PrintTemplateDocTypeList PrintTemplateDocumentTypeLoader(string datasource)
        {
            var secDataAccess = new PrintTemplateDocTypeDataAccess(datasource);
            return secDataAccess.All();
        }
        #endregion Static Methods
    }
}
