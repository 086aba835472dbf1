using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Renames entity types, entity fields and entity datasets. Each method returns the count the
    /// context reports for its UPDATE statement.
    /// </summary>
    public class EntityTypeContext : IEntityTypeContext
    {
        /// <summary>
        /// All updates go through this one context and share its connection.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Emits a new instance of EntityTypeContext
        /// </summary>
        /// <param name="context">A created and initialized DatabaseContext instance to use</param>
        internal EntityTypeContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// This static constructor takes a dataSourceName and initializes internally a DatabaseContext
        /// object
        /// </summary>
        /// <param name="dataSourceName">A string holding the named datasource name as found in the 
        /// datasources.xml file managed by the administrative utilities.</param>
        public static IEntityTypeContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Emits a new instance of the EntityTypeContext
        /// </summary>
        /// <param name="context">A DatabaseContext instance that has been
        /// appropriately initialized with a connection to the database</param>
        /// <returns>Returns a new EntityTypeContext instance</returns>
        public static IEntityTypeContext Create(DatabaseContext context)
        {
            return new EntityTypeContext(context);
        }

        #region interfaced methods

        /// <summary>
        /// Uses the UpdateEntityDatasetName Query to update the entitydataset based on the num given.
        /// </summary>
        /// <param name="entityDatasetNum">The primary Key of a entity dataset.
        /// </param>
        /// <param name="newName">The name of the new name to change to.
        /// </param>
        public long UpdateEntityDatasetName(long entityDatasetNum, string newName)
        {
            // newName is passed first because the SET placeholder comes before the WHERE
            // placeholder in _updateEntityDatasetName. Reversing the arguments would bind the id
            // into the name column.
            return _context.Execute(_updateEntityDatasetName, newName, entityDatasetNum);
        }

        /// <summary>
        /// Uses the UpdateEntityFieldDataset Query to update the dataset name of the entityfield based on the num given.
        /// </summary>
        /// <param name="entityDatasetNum">The primary Key of a entity field.
        /// </param>
        /// <param name="newName">The name of the new name to change to.
        /// </param>
        public long UpdateEntityFieldDataset(long entityDatasetNum, string newName)
        {
            // The id is matched against ENTITYFIELDNUM, not a dataset number, despite the
            // parameter name. Only ETDATASETNAME changes on that field row.
            return _context.Execute(_updateEntityFieldDataset, newName, entityDatasetNum);
        }

        /// <summary>
        /// Uses the updateEntityFieldNames Query to update the entityField based on the num given.
        /// </summary>
        /// <param name="entityFieldNum">The primary Key of a entity Field.
        /// </param>
        /// <param name="newName">The name of the new name to change to.
        /// </param>
        public long UpdateEntityFieldNames(long entityFieldNum, string newName)
        {
            // newName is passed twice because _updateEntityFieldNames sets both ETDISPLAYNAME and
            // ETCOLUMNNAME. The display name and column name therefore always end up identical
            // after this call.
            return _context.Execute(_updateEntityFieldNames, newName, newName, entityFieldNum);
        }

        /// <summary>
        /// Uses the updateEntityTypeNames Query to update the entitytype based on the num given.
        /// </summary>
        /// <param name="entitytypeNum">The primary Key of a entitytype.
        /// </param>
        /// <param name="newName">The name of the new name to change to.
        /// </param>
        public long UpdateEntityTypeNames(long entitytypeNum, string newName)
        {
            // newName fills both ETNAME and ETTABLENAME, so the type name and table name are set
            // to the same value. The third argument is the key.
            return _context.Execute(_updateEntityTypeNames, newName, newName, entitytypeNum);
        }

        #endregion interfaced methods

        /// <summary>
        /// There are three positional placeholders in this order: ETNAME, ETTABLENAME, then
        /// ENTITYTYPENUM. Adding a SET column shifts the key to a later position.
        /// </summary>
        private static IModifierQuery<entitytype> _updateEntityTypeNames =
            Update<entitytype>.Set
                .Column(entitytype.Columns.ETNAME).Equals.Value
                .Column(entitytype.Columns.ETTABLENAME).Equals.Value
                .Where.Column(entitytype.Columns.ENTITYTYPENUM).Equals.Value
                .EndQuery;

        private static IModifierQuery<entityfield> _updateEntityFieldNames =
            Update<entityfield>.Set
                .Column(entityfield.Columns.ETDISPLAYNAME).Equals.Value
                .Column(entityfield.Columns.ETCOLUMNNAME).Equals.Value
                .Where.Column(entityfield.Columns.ENTITYFIELDNUM).Equals.Value
                .EndQuery;

        private static IModifierQuery<entityfield> _updateEntityFieldDataset =
            Update<entityfield>.Set
                .Column(entityfield.Columns.ETDATASETNAME).Equals.Value
                .Where.Column(entityfield.Columns.ENTITYFIELDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Placeholder order is the new name first, then the dataset number.
        /// </summary>
        private static IModifierQuery<entitydataset> _updateEntityDatasetName =
            Update<entitydataset>.Set
                .Column(entitydataset.Columns.ETDATASETNAME).Equals.Value
                .Where.Column(entitydataset.Columns.ETDATASETNUM).Equals.Value
                .EndQuery;

    }
}
