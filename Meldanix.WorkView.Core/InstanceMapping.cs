/*
 * Wraps one rminstancemapping row, exposing its columns as properties and lazily loading its child
 * instance mappings and its attribute mappings through the transfer object provider, looked up by
 * DataSourceName and this row's ID. Both lists are fetched with whatever ID holds on first access
 * and then cached, so ID must be set (directly or through Initialize) before either list is read.
 * Delete removes the direct children and attribute mappings, then the row itself, all through one
 * DatabaseContext for DataSourceName.
 */
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Implementation of IInstanceMapping
    /// </summary>
    public class InstanceMapping : BasicDataObjectContainer<rminstancemapping>, IInstanceMapping, IDataAddress
    {
        #region [ Fields ]

        /// <summary>
        /// Lazy cache for AttributeMappings: null means not yet loaded, and the setter can replace
        /// or clear it.
        /// </summary>
        private ICoreObjectList<IAttributeMapping> _attributeMappings;
        private ICoreObjectList<IInstanceMapping> _instanceMappings;
        /// <summary>
        /// Source of both lazily loaded lists; it is only called from the property getters.
        /// </summary>
        private readonly ITransferObjectProvider _transferObjectProvider;

        #endregion // Fields

        #region [ Constructor ]

        /// <summary>
        /// Starts from a new, empty row, so ID and the other columns hold the row type's defaults
        /// until set.
        /// </summary>
        public InstanceMapping(string dataSourceName, ITransferObjectProvider transferObjectProvider)
            : this(dataSourceName, new rminstancemapping(), transferObjectProvider)
        { }

        public InstanceMapping(string dataSourceName, rminstancemapping dObj, ITransferObjectProvider transferObjectProvider)
            : base(dObj)
        {
            // Names the data source used for lazy loads and for Delete; Initialize takes its own
            // data source argument instead.
            DataSourceName = dataSourceName;
            _transferObjectProvider = transferObjectProvider;
        }

        #endregion // Constructor

        #region [ Properties ]

        public string DataSourceName
        {
            get; private set;
        }

        public ICoreObjectList<IAttributeMapping> AttributeMappings
        {
            get
            {
                if (_attributeMappings == null)
                {
                    // Loaded once with the current ID; changing ID later does not refresh the
                    // cached list, and a null result is simply requested again on the next access.
                    _attributeMappings = _transferObjectProvider.GetAttributeMappingsByInstanceMapping(DataSourceName, this.ID);
                }
                return _attributeMappings;
            }
            set
            {
                _attributeMappings = value;
            }
        }

        public string ClassName
        {
            get
            {
                return DataObject.classname;
            }
            set
            {
                DataObject.classname = value;
            }
        }

        public string DataAddress
        {
            get
            {
                return DataObject.dataaddress;
            }
            set
            {
                DataObject.dataaddress = value;
            }
        }

        public long ID
        {
            get
            {
                return DataObject.instancemappingid;
            }
            set
            {
                DataObject.instancemappingid = value;
            }
        }

        public ICoreObjectList<IInstanceMapping> Mappings
        {
            get
            {
                if (_instanceMappings == null)
                {
                    // Children are found by this mapping's ID as their parent, so an unsaved ID
                    // finds the wrong rows or none.
                    _instanceMappings = _transferObjectProvider.GetInstanceMappingsByParent(DataSourceName, this.ID);
                }
                return _instanceMappings;
            }
            set
            {
                _instanceMappings = value;
            }
        }

        public long TransferTemplateID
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

        public string XPath
        {
            get
            {
                return DataObject.xpath;
            }
            set
            {
                DataObject.xpath = value;
            }
        }

        #endregion // Properties

        #region [ Public Methods ]

        /// <summary>
        /// Success starts true and is ANDed with each delete's outcome, so one failed delete makes
        /// the result false without stopping the rest. For example, two children deleted (count 1
        /// each) and one attribute mapping returning 0 gives false, yet this row is still deleted.
        /// Only direct children are removed; their own child mappings are not visited.
        /// </summary>
        public bool Delete()
        {
            bool success = true;

            var database = new DatabaseContext(DataSourceName);

            foreach (IInstanceMapping mapping in Mappings)
            {
                // The cast throws InvalidCastException for any child that is not a container of
                // rminstancemapping; the copy of its row is what gets deleted.
                success &= (database.Delete(((IDataObjectContainer<rminstancemapping>)mapping).GetDataObjectCopy()) > 0);
            }

            foreach (IAttributeMapping mapping in AttributeMappings)
            {
                success &= (database.Delete(((IDataObjectContainer<rmattributemapping>)mapping).GetDataObjectCopy()) > 0);
            }

            // The own row goes last, after the rows that refer to it as parent or owner.
            success &= (database.Delete(DataObject) > 0);

            return success;
        }

        public void Initialize(string dataSourceName)
        {
            // Takes a new key from the rmkey generator for the rminstancemapping table in the
            // given data source.
            ID = KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rminstancemapping>().TableName);
        }        

        #endregion // Public Methods
    }
}
