using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides a static registry for an implementation of the <see cref="IEntityTypeDataAccessFactory"/>.
    /// </summary>
    public class EntityTypeDataAccessRegistry
    {
        /// <summary>
        /// Thread-safe lazy singleton; the registry is built on first access.
        /// </summary>
        private static Lazy<EntityTypeDataAccessRegistry> _instance = new Lazy<EntityTypeDataAccessRegistry>(() =>
        {
            return new EntityTypeDataAccessRegistry();
        });

        private IEntityTypeDataAccessFactory _factory;

        /// <summary>
        /// Initializes a new static instance of the <see cref="EntityTypeDataAccessRegistry"/> class.
        /// </summary>
        private EntityTypeDataAccessRegistry()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static EntityTypeDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Initializes the static factory
        /// </summary>
        /// <param name="factory">The IEntityTypeFactory</param>
        public void InitializeFactory(IEntityTypeDataAccessFactory factory)
        {
            // Overrides the default factory for every later GetService call; null resets it.
            _factory = factory;
        }

        /// <summary>
        /// Gets the registered service.
        /// </summary>
        /// <returns>Returns the service if it is set. Otherwise, returns a default service.</returns>
        internal IEntityTypeDataAccessFactory GetService()
        {
            // GetService is internal, so outside assemblies can set a factory but cannot read it
            // back.
            return _factory ?? new EntityTypeDataAccessFactory();
        }
    }

    /// <summary>
    /// Provides a default implementation for creating <see cref="IEntityTypeDataAccess"/> objects.
    /// </summary>
    internal class EntityTypeDataAccessFactory : IEntityTypeDataAccessFactory
    {
        /// <summary>
        /// returns data access for module
        /// </summary>
        /// <param name="session">logon session information to allow clients to use alternative datasource names or transaction scope</param>
        /// <returns>EntityTypeDataAccess</returns>
        public IEntityTypeDataAccess Create(Session session)
        {
            return new EntityTypeDataAccess(session);
        }
    }

    /// <summary>
    /// Data Access for etFieldNames
    /// </summary>
    public class EntityTypeDataAccess : DataAccessBase, IEntityTypeDataAccess
    {
        /// <summary>
        /// Kept so the session can be reached later; the base class gets only its data source name.
        /// </summary>
        private Session _session;


        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeDataAccess"/> class with a Session.
        /// </summary>
        /// <param name="session">session to use within</param>
        public EntityTypeDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// The values bind in order: display name, table name, then the key in the Where clause.
        /// </summary>
        private static IModifierQuery<entitytype> _updateEntityTypeNames = Meldanix.Data.Update<entitytype>
            .Set.Column(entitytype.Columns.ETNAME).Equals.Value
            .Column(entitytype.Columns.ETTABLENAME).Equals.Value
            .Where
            .Column(entitytype.Columns.ENTITYTYPENUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<entityfield> _updateEntityFieldNames = Meldanix.Data.Update<entityfield>
            .Set.Column(entityfield.Columns.ETDISPLAYNAME).Equals.Value
            .Column(entityfield.Columns.ETCOLUMNNAME).Equals.Value
            .Where
            .Column(entityfield.Columns.ENTITYFIELDNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<entityfield> _updateEntityFieldDataset = Meldanix.Data.Update<entityfield>
            .Set.Column(entityfield.Columns.ETDATASETNAME).Equals.Value
            .Where
            .Column(entityfield.Columns.ENTITYFIELDNUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<entitydataset> _updateEntityDatasetName = Meldanix.Data.Update<entitydataset>
            .Set.Column(entitydataset.Columns.ETDATASETNAME).Equals.Value
            .Where
            .Column(entitydataset.Columns.ETDATASETNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Updates friendly entity type names.
        /// </summary>
        /// <param name="entitytypeNum">et type num</param>
        /// <param name="newName">new name</param>
        public void UpdateEntityTypeNames(long entitytypeNum, string newName)
        {
            // The same text goes into both ETNAME and ETTABLENAME, so the type's name and its
            // table name stay equal.
            _updateEntityTypeNames.Execute(NewDataOperation(), newName, newName, entitytypeNum);
        }

        /// <summary>
        /// Updates friendly entity field names.
        /// </summary>
        /// <param name="entityFieldNum">et field num</param>
        /// <param name="newName">new name</param>
        public void UpdateEntityFieldNames(long entityFieldNum, string newName)
        {
            // Display name and column name are both set to newName, keeping them the same.
            _updateEntityFieldNames.Execute(NewDataOperation(), newName, newName, entityFieldNum);
        }

        /// <summary>
        /// Updates friendly entity dataset names.
        /// </summary>
        /// <param name="entityDatasetNum">et dataset num</param>
        /// <param name="newName">new name</param>
        public void UpdateEntityFieldDataset(long entityDatasetNum, string newName)
        {
            // entityDatasetNum is matched against ENTITYFIELDNUM, so it picks a field row and sets
            // that field's dataset name.
            _updateEntityFieldDataset.Execute(NewDataOperation(), newName, entityDatasetNum);
        }

        /// <summary>
        /// Updates entity dataset name.
        /// </summary>
        /// <param name="entityDatasetNum">et dataset num</param>
        /// <param name="newName">new name</param>
        public void UpdateEntityDatasetName(long entityDatasetNum, string newName)
        {
            // Renames the dataset row itself; field rows that hold the old dataset name are left
            // as they are.
            _updateEntityDatasetName.Execute(NewDataOperation(), newName, entityDatasetNum);
        }
    }
}
