using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data Access Layer Adapter for EntityTypeDataAccess
    /// This class is databinder independent you should not reference databinder in this class
    /// </summary> 
    internal class EntityTypeDataAccessAdapter : IEntityTypeDataAccess
    {
        #region Class Member Declarations
        private Session _session;
        private IEntityTypeContext _context;
        #endregion Class Member Declarations

        #region Constructors

        /// <summary> 
        /// Creates a new instance
        /// </summary> 
        internal EntityTypeDataAccessAdapter(Session session, IEntityTypeContext context)
        {
            // The session is kept for the lifetime of the adapter, although the rename methods
            // below do not read it.
            _session = session;
            _context = context;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method UpdateEntityDatasetName
        /// </summary>
        public void UpdateEntityDatasetName(long entityDatasetNum, string newName)
        {
            // Each method forwards the number and new name unchanged; any validation of the name
            // or of a missing record is left to the context.
            _context.UpdateEntityDatasetName(entityDatasetNum, newName);
        }

        /// <summary>
        /// Method UpdateEntityFieldDataset
        /// </summary>
        public void UpdateEntityFieldDataset(long entityDatasetNum, string newName)
        {
            // Takes a dataset number, not a field number, although the name speaks of a field.
            _context.UpdateEntityFieldDataset(entityDatasetNum, newName);
        }

        /// <summary>
        /// Method UpdateEntityFieldNames
        /// </summary>
        public void UpdateEntityFieldNames(long entityFieldNum, string newName)
        {
            _context.UpdateEntityFieldNames(entityFieldNum, newName);
        }

        /// <summary>
        /// Method UpdateEntityTypeNames
        /// </summary>
        public void UpdateEntityTypeNames(long entitytypeNum, string newName)
        {
            _context.UpdateEntityTypeNames(entitytypeNum, newName);
        }

        #endregion Methods
    }
}
