/*
 * Represents one transfer template as a wrapper around its rmtransfertemplate record: ID, Name,
 * RootElementName and TemplateType read and write record fields directly, while the instance
 * mappings live in a separate field. Those mappings are either assigned, as the provider does for
 * XML templates, or loaded once from the provider by DataSourceName and ID.
 */
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Implementation of ITransferTemplate
    /// </summary>
    public class TransferTemplate : BasicDataObjectContainer<rmtransfertemplate>, ITransferTemplate
    {
        #region [ Fields ]

        /// <summary>
        /// Null means not yet loaded; any non-null list, even an empty one, stops the lazy load.
        /// </summary>
        private ICoreObjectList<IInstanceMapping> _instanceMappings;
        private readonly ITransferObjectProvider _transferObjectProvider;

        #endregion // Fields

        #region [ Constructor ]

        public TransferTemplate(string dataSourceName, ITransferObjectProvider transferObjectProvider)
            : this(dataSourceName, new rmtransfertemplate(), transferObjectProvider)
        { }

        public TransferTemplate(string dataSourceName, rmtransfertemplate dObj, ITransferObjectProvider transferObjectProvider)
            : base(dObj)
        {
            // Fixed for the object's lifetime; it selects the data source for the lazy mapping
            // load.
            DataSourceName = dataSourceName;
            _transferObjectProvider = transferObjectProvider;
        }

        #endregion // Constructor

        #region [ Properties ]

        public string DataSourceName
        {
            get; private set;
        }

        /// <summary>
        /// The record key that the InstanceMappings getter queries by; on a new record it keeps the
        /// record's initial value until Initialize or this setter changes it.
        /// </summary>
        public long ID
        {
            get
            {
                return DataObject.transfertemplateid;
            }
            set
            {
                DataObject.transfertemplateid = value;
            }
        }

        /// <summary>
        /// Loaded by template ID on first read and cached; assigning null forces a reload.
        /// </summary>
        public ICoreObjectList<IInstanceMapping> InstanceMappings
        {
            get
            {
                if (_instanceMappings == null)
                {
                    // Loaded only once; a later change of ID does not reload, so a template whose
                    // mappings are read before Initialize keeps the list fetched for its earlier
                    // ID.
                    _instanceMappings = _transferObjectProvider.GetInstanceMappingsByTemplate(DataSourceName, this.ID);
                }
                return _instanceMappings;
            }
            set
            {
                _instanceMappings = value;
            }
        }

        public string Name
        {
            get
            {
                return DataObject.transfertemplatename;
            }
            set
            {
                DataObject.transfertemplatename = value;
            }
        }

        public string RootElementName
        {
            get
            {
                return DataObject.rootelementname;
            }
            set
            {
                DataObject.rootelementname = value;
            }
        }

        /// <summary>
        /// Stored as a long and cast to the enum, so stored values outside the enum are not checked
        /// here.
        /// </summary>
        public TransferTemplateType TemplateType
        {
            get
            {
                return (TransferTemplateType)DataObject.templatetype;
            }
            set
            {
                DataObject.templatetype = (long)value;
            }
        }

        #endregion // Properties

        #region [ Public Methods ]

        /// <summary>
        /// Assigns a new key from the key table for this record type; call before saving a new
        /// template.
        /// </summary>
        public void Initialize(string dataSourceName)
        {
            // Overwrites any current ID, and uses the dataSourceName argument rather than the
            // DataSourceName property, so the two can differ.
            ID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmtransfertemplate>().TableName);
        }

        #endregion // Public Methods
    }
}
