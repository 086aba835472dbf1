/*
 * Reads all attribute masks and all mask definitions from a data source, each sorted by name, and
 * wraps every row in a core object. Masks receive the data object helper and localized strings
 * given to the constructor; definitions are built from the row alone.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Attribute mask data access.
    /// </summary>
    internal class AttributeMaskDataAccess : DataAccessBase, IAttributeMaskDataAccess
    {
        /// <summary>
        /// Shared with every AttributeMask created here.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Passed to each AttributeMask; mask definitions do not receive it.
        /// </summary>
        private readonly ICoreAbsStrings _coreAbsStrings;

        /// <summary>
        /// Selects all mask columns sorted by MASKNAME, so the returned list is in name order.
        /// </summary>
        private IQuery _getAllAttributeMasks = Select.Columns(rmmask.Columns.All).From<rmmask>().OrderAscendingBy.Column(rmmask.Columns.MASKNAME).EndQuery;
        /// <summary>
        /// Selects all mask definition columns sorted by MASKDEFNAME.
        /// </summary>
        private IQuery _getAllAttributeMaskDefinitions = Select.Columns(rmmaskdef.Columns.All).From<rmmaskdef>().OrderAscendingBy.Column(rmmaskdef.Columns.MASKDEFNAME).EndQuery;

        #region Constructor/Destructor/Dispose

        /// <summary>
        /// Constructs a <see cref="AttributeMaskDataAccess" /> instance.
        /// </summary>
        public AttributeMaskDataAccess(IDataObjectHelper dataObjectHelper, ICoreAbsStrings strings)
        {
            // Both dependencies are required because every AttributeMask built by
            // GetAttributeMasks takes them.
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(strings, nameof(strings));
            _dataObjectHelper = dataObjectHelper;
            _coreAbsStrings = strings;
        }

        #endregion


        #region IAttributeMaskDataAccess Implementation
        /// <summary>
        /// Gets every Attribute Mask defined in the <see cref="rmmask" /> table.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <returns>Every Attribute Mask defined in the <see cref="rmmask" /> table.</returns>
        public ICoreObjectList<IAttributeMask> GetAttributeMasks(string dataSourceName)
        {
            // Validates the name before opening a context; an empty mask table yields an empty
            // list.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            CoreObjectList<IAttributeMask> attributeMasks = new CoreObjectList<IAttributeMask>();

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResult = databaseContext.Execute(_getAllAttributeMasks);
            foreach (AggregateDataObject aggregateDataObject in queryResult)
            {
                // Each mask carries the data source name it came from, along with the shared
                // helper and strings.
                AttributeMask attributeMask = new AttributeMask(dataSourceName, aggregateDataObject.GetDataObject<rmmask>(), _dataObjectHelper, _coreAbsStrings);
                attributeMasks.Add(attributeMask);
            }

            return attributeMasks;
        }

        /// <summary>
        /// Gets every Attribute Mask Definition defined in the <see cref="rmmaskdef" /> table.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <returns>Every Attribute Mask Definition defined in the <see cref="rmmaskdef" /> table.</returns>
        public ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitions(string dataSourceName)
        {
            // Same check as in GetAttributeMasks; an empty definition table yields an empty list.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            CoreObjectList<IAttributeMaskDefinition> attributeMaskDefinitions = new CoreObjectList<IAttributeMaskDefinition>();

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            IEnumerable<AggregateDataObject> queryResult = databaseContext.Execute(_getAllAttributeMaskDefinitions);
            foreach (AggregateDataObject aggregateDataObject in queryResult)
            {
                // Definitions are built from the row alone, with no data source name or helper.
                AttributeMaskDefinition attributeMaskDefinition = new AttributeMaskDefinition(aggregateDataObject.GetDataObject<rmmaskdef>());
                attributeMaskDefinitions.Add(attributeMaskDefinition);
            }

            return attributeMaskDefinitions;
        }
        #endregion
    }
}
