using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Defines the base properties and required member overrides for a configuration
    /// item that has direct access to the typed data object&#160;<typeparamref name="Tobject" />.
    /// </summary>
    public abstract class RepositoryItem_Object<Tobject> : RepositoryItem
        where Tobject : ICoreObjectIndexed, new()
    {
        #region Private members
        private readonly Repository _repository;
        private readonly RepositoryItemData _itemData;
        private Action<object, long> _idPropertySetter;
        private Action<object, string> _namePropertySetter;
        private Action<Tobject, long> _idPropertySetterTyped;
        private Action<Tobject, string> _namePropertySetterTyped;
        #endregion

        #region Constructor (Not Recommended)
        /// <summary>
        /// Constructs an instance of <see cref="RepositoryItem_Object{Tobject}" />.
        /// This constructor relies on reflection for creating functions to set the ID and name
        /// of the target <typeparamref name="Tobject" />.  Therefore, this constructor has a
        /// performance impact and it is recommended to implement your own constructor with the
        /// specialized constructor of <see cref="RepositoryItem_Object{Tobject}" />.
        /// </summary>
        /// <param name="repositoryBase">The parent repository.</param>
        /// <param name="repositoryItemType">The type of item.</param>
        /// <param name="itemData">The <see cref="RepositoryItemData" /> for this item.</param>
        protected RepositoryItem_Object(Repository repositoryBase, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
            : base(repositoryBase, repositoryItemType, itemData, string.Empty, string.Empty)
        {
            _repository = repositoryBase;
            _itemData = itemData;
            // The final false argument is passed through to ReflectionUtils for both setters. The
            // generic RepositoryItem passes true in the same position.
            _idPropertySetter = ReflectionUtils.CreatePropertySetter<long>(typeof(Tobject), "ID", false);
            _namePropertySetter = ReflectionUtils.CreatePropertySetter<string>(typeof(Tobject), "Name", false);

            // save reference to original data
            dataObject = GetDataObjectFromItemData(itemData);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs an instance of <see cref="RepositoryItem_Object{Tobject}" />.
        /// </summary>
        /// <param name="repositoryBase">The parent repository.</param>
        /// <param name="repositoryItemType">The type of item.</param>
        /// <param name="itemData">The <see cref="RepositoryItemData" /> for this item.</param>
        /// <param name="fnSetID">A function that sets the id of a <typeparamref name="Tobject" />.</param>
        /// <param name="fnSetName">A function that can set the name of a <typeparamref name="Tobject" />.</param>
        protected RepositoryItem_Object(Repository repositoryBase, RepositoryItemType repositoryItemType, RepositoryItemData itemData, Action<Tobject, long> fnSetID, Action<Tobject, string> fnSetName)
            : base(repositoryBase, repositoryItemType, itemData, string.Empty, string.Empty)
        {
            _repository = repositoryBase;
            _itemData = itemData;
            _idPropertySetterTyped = fnSetID;
            _namePropertySetterTyped = fnSetName;

            // save reference to original data
            dataObject = GetDataObjectFromItemData(itemData);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The underlying dataobject for this item.
        /// </summary>
        protected internal Tobject dataObject { get; private set; }

        /// <summary> 
        /// Indicates that item name retrieval can be done synchronously, i.e. there is no database access required
        /// to retrieve the name. 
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
        protected override System.Threading.Tasks.Task<string> GetNameAsync(RepositoryItemData itemData)
        {
            // The cast assumes Tobject implements ICoreObjectIndexedByName. The constraint only
            // requires ICoreObjectIndexed, so other types fail at run time here.
            return System.Threading.Tasks.Task.FromResult(((ICoreObjectIndexedByName)GetDataObjectFromItemData(itemData)).Name);
        }

        /// <summary>
        /// Returns the name property of this item's own <see cref="dataObject" />.
        /// </summary>
        public override System.Threading.Tasks.Task<string> GetNameAsync()
        {
            return System.Threading.Tasks.Task.FromResult(((ICoreObjectIndexedByName)dataObject).Name);
        }
                
        /// <summary>
        /// Sets the name of the <see cref="dataObject" />.
        /// </summary>
        /// <param name="newName">The new name to set.</param>
        protected override void SetName(string newName)
        {
            // The reflection setter wins when both are set. With neither set, renaming is silently
            // ignored.
            if (_namePropertySetter != null)
            {
                _namePropertySetter(dataObject, newName);
            }
            else if (_namePropertySetterTyped != null)
            {
                _namePropertySetterTyped(dataObject, newName);
            }
        }
        #endregion

        #region ID Helper Methods

        /// <summary>
        /// Gets the unique database id for this item.
        /// </summary>
        public override long DatabaseID
        {
            get
            {
                // Like the name cast, this needs Tobject to implement ICoreObjectIndexedById,
                // which the constraint does not enforce.
                return ((ICoreObjectIndexedById)dataObject).ID;
            }
        }

        /// <summary>
        /// Sets the ID of the <see cref="dataObject" />.
        /// </summary>
        /// <param name="databaseID">The new value of ID.</param>
        internal override void SetDatabaseIDImpl(long databaseID)
        {
            // With no setter of either kind, assigning the ID does nothing and DatabaseID keeps
            // its old value.
            if (_idPropertySetter != null)
            {
                _idPropertySetter(dataObject, databaseID);
            }
            else if (_idPropertySetterTyped != null)
            {
                _idPropertySetterTyped(dataObject, databaseID);
            }
        }
        #endregion

        protected override void OnRevertingToLastSaved(RepositoryItemData lastSavedDataObject)
        {
            dataObject = GetDataObjectFromItemData(lastSavedDataObject);
        }

        private Tobject GetDataObjectFromItemData(RepositoryItemData itemData)
        {
            return itemData.GetObject<Tobject>();
        }

        protected internal override void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
            dataObject = GetDataObjectFromItemData(itemData);
        }
    }
}
