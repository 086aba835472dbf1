using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using Meldanix.Logging;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Defines the base properties and required member overrides for a configuration
    /// item that has direct access to the typed data object&#160;<typeparamref name="Tdataobject" />.
    /// Calling the obsolete constructor may have a performance impact on the
    /// <see cref="RepositoryItem{Tdataobject}" /> as the proper getter and setter functions
    /// for the primary ID columns and name columns must be found through reflection.  If it
    /// is possible to define a getter and setter function as lambda's when calling the 
    /// <see cref="RepositoryItem{Tdataobject}" /> constructor it is recommended to do so to
    /// ensure the best possible performance.
    /// </summary>
    /// <typeparam name="Tdataobject">
    /// The top-most part of the <see cref="DataObject" /> hierarchy that this <see cref="RepositoryItem{Tdataobject}" />
    /// encapsulates.
    /// </typeparam>
    public abstract class RepositoryItem<Tdataobject> : RepositoryItem
        where Tdataobject : DataObject, new()
    {
        #region Private Members
        private Repository _repository;
        private RepositoryItemData _itemData;
        private Func<Tdataobject, long> _idPropertyGetter = null;
        private Action<Tdataobject, long> _idPropertySetter = null;
        private Func<Tdataobject, string> _namePropertyGetter = null;
        private Action<Tdataobject, string> _namePropertySetter = null;
        private string _idColumnName;
        #endregion

        #region Constructor (Not Recommended)
        /// <summary>
        /// Constructs an instance of <see cref="RepositoryItem{Tdataobject}" />.
        /// This constructor relies on reflection for creating functions to set the ID and name
        /// of the target <typeparamref name="Tdataobject" />.  Therefore, this constructor has a
        /// performance impact and it is recommended to implement your own constructor with the
        /// specialized constructor of <see cref="RepositoryItem{Tdataobject}" />.
        /// </summary>
        /// <param name="repositoryBase">The parent repository.</param>
        /// <param name="repositoryItemType">The type of item.</param>
        /// <param name="itemData">The <see cref="RepositoryItemData" /> for this item.</param>
        /// <param name="idColumnName">The column name of the property to use as the ID of this item.</param>
        /// <param name="nameColumnName">The column name of the property to use as the Name of this item.</param>
        protected RepositoryItem(Repository repositoryBase, RepositoryItemType repositoryItemType, RepositoryItemData itemData, string idColumnName, string nameColumnName = null)
            : base(repositoryBase, repositoryItemType, itemData, idColumnName, nameColumnName)
        {
            _repository = repositoryBase;
            _itemData = itemData;
            _idColumnName = idColumnName;

            // The data object is read before the reflection accessors are built, so a failure in
            // ReflectionUtils leaves dataObject already assigned.
            dataObject = GetDataObjectFromItemData(itemData);

            _idPropertyGetter = ReflectionUtils.CreatePropertyGetter<long>(typeof(Tdataobject), idColumnName, true);
            _idPropertySetter = ReflectionUtils.CreatePropertySetter<long>(typeof(Tdataobject), idColumnName, true);

            // A blank name column leaves both name accessors null. That turns off retrieval by
            // name and makes GetNameAsync return an empty string.
            if (!string.IsNullOrWhiteSpace(nameColumnName))
            {
                _namePropertyGetter = ReflectionUtils.CreatePropertyGetter<string>(typeof(Tdataobject), nameColumnName, true);
                _namePropertySetter = ReflectionUtils.CreatePropertySetter<string>(typeof(Tdataobject), nameColumnName, true);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs an instance of <see cref="RepositoryItem{Tdataobject}" />.
        /// </summary>
        /// <param name="repositoryBase">The parent repository.</param>
        /// <param name="repositoryItemType">The type of item.</param>
        /// <param name="itemData">The <see cref="RepositoryItemData" /> for this item.</param>
        /// <param name="idColumnName">The column name of the property to use as the ID of this item.</param>
        /// <param name="nameColumnName">The column name of the property to use as the Name of this item.</param>
        /// <param name="fnGetID">A function that can retrieve the id of a <typeparamref name="Tdataobject" />.</param>
        /// <param name="fnSetID">A function that can set the id of a <typeparamref name="Tdataobject" />.</param>
        /// <param name="fnGetName">A function that can retrieve the name of a <typeparamref name="Tdataobject" />.</param>
        /// <param name="fnSetName">A function that can set the name of a <typeparamref name="Tdataobject" />.</param>
        protected RepositoryItem(
            Repository repositoryBase,
            RepositoryItemType repositoryItemType,
            RepositoryItemData itemData,
            string idColumnName,
            string nameColumnName,
            Func<Tdataobject, long> fnGetID,
            Action<Tdataobject, long> fnSetID,
            Func<Tdataobject, string> fnGetName = null,
            Action<Tdataobject, string> fnSetName = null)
            : base(repositoryBase, repositoryItemType, itemData, idColumnName, nameColumnName)
        {
            _repository = repositoryBase;
            _itemData = itemData;
            _idColumnName = idColumnName;

            // Save reference to original data
            dataObject = GetDataObjectFromItemData(itemData);

            // Save references to the ID and name methods
            _idPropertyGetter = fnGetID;
            // No null checks are made here. A null fnGetID or fnSetID makes DatabaseID or
            // SetDatabaseIDImpl throw, while null name functions behave like having no name
            // column.
            _idPropertySetter = fnSetID;
            _namePropertyGetter = fnGetName;
            _namePropertySetter = fnSetName;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The underlying dataobject for this item.
        /// </summary>
        protected internal Tdataobject dataObject { get; private set; }

        /// <summary>
        /// The unique database ID for this item.
        /// </summary>
        /// <value>
        /// Returns the loaded value from the database.
        /// </value>
        /// <since>5.0.1007</since>
        public override long DatabaseID
        {
            get
            {
                // This throws a NullReferenceException if no ID getter was supplied or built.
                return _idPropertyGetter(dataObject);
            }
        }

        /// <summary>
        /// Returns whether this item is capable of being looked up by name.
        /// </summary>
        /// <value>
        /// <see cref="bool.False"/> if this item does not have a name property.
        /// <see cref="bool.True"/> if this item has a name property.
        /// </value>
        /// <remarks>
        /// Some items, such as <see cref="DocumentType"/> and Indexes do not have
        /// named properties.  Therefore those items will not have their name properties
        /// modified if <see cref="Repository.RenameRepositoryItem"/> is called on them.
        /// </remarks>
        /// <since>5.0.1007</since>
        public override bool AllowRetrievalByName
        {
            get
            {
                // Whether an item can be looked up by name depends only on the name getter being
                // present; the setter plays no part.
                return (_namePropertyGetter != null);
            }
        }

        /// <summary>
        /// Returns whether this item's property name property requires an async operation to retrieve.
        /// </summary>
        public override bool NameRequiresAsync
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the <see cref="dataObject">data object's</see> name property.
        /// </summary>
        /// <returns>The loaded name.</returns>
        public override System.Threading.Tasks.Task<string> GetNameAsync()
        {
            // If this table does not have a name property then just return an empty string for the name
            return System.Threading.Tasks.Task.FromResult(_namePropertyGetter == null ? string.Empty : _namePropertyGetter(dataObject));
        }

        protected override System.Threading.Tasks.Task<string> GetNameAsync(RepositoryItemData itemData)
        {
            // If this table does not have a name property then just return an empty string for the name
            if (_namePropertyGetter == null)
            {
                return System.Threading.Tasks.Task.FromResult(string.Empty);
            }

            // This local hides the dataObject property, so the name is read from the supplied
            // itemData and not from the current item.
            Tdataobject dataObject = GetDataObjectFromItemData(itemData);

            return System.Threading.Tasks.Task.FromResult(_namePropertyGetter(dataObject));
        }

        /// <summary>
        /// Sets the name of the <see cref="dataObject" />.
        /// </summary>
        /// <param name="newName">The new name to set.</param>
        protected override void SetName(string newName)
        {
            if (_namePropertySetter != null)
            {
                _namePropertySetter(dataObject, newName);
            }
        }
        #endregion

        #region ID Helper Methods

        /// <summary>
        /// Sets the ID of the <see cref="dataObject" />.
        /// </summary>
        /// <param name="databaseID">The new value of ID.</param>
        internal override void SetDatabaseIDImpl(long databaseID)
        {
            _idPropertySetter(dataObject, databaseID);
        }
        #endregion

        protected override void OnRevertingToLastSaved(RepositoryItemData lastSavedDataObject)
        {
            dataObject = GetDataObjectFromItemData(lastSavedDataObject);
        }

        private Tdataobject GetDataObjectFromItemData(RepositoryItemData itemData)
        {
            return itemData.GetDataObject<Tdataobject>(RepositoryItemData.DEFAULT_ELEMENTKEY);
        }

        protected internal override void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
            // Unlike revert, a refresh also replaces the stored RepositoryItemData as well as the
            // data object.
            _itemData = itemData;
            dataObject = GetDataObjectFromItemData(itemData);
        }
    }
}
