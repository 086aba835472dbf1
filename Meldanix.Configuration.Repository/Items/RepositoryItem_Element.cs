using System;
using System.Xml.Serialization;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Defines the base properties and required member overrides for a configuration
    /// item that has access to an underlying <see cref="Element" />.
    /// </summary>
    public abstract class RepositoryItem_Element : RepositoryItem
    {
        #region Private members
        private readonly Repository _repository;
        private readonly RepositoryItemData _itemData;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an instance of <see cref="RepositoryItem_Element" />.
        /// </summary>
        /// <param name="repositoryBase">The parent repository.</param>
        /// <param name="repositoryItemType">The type of item.</param>
        /// <param name="itemData">The <see cref="RepositoryItemData" /> for this item.</param>
        protected RepositoryItem_Element(Repository repositoryBase, RepositoryItemType repositoryItemType, RepositoryItemData itemData)
            : base(repositoryBase, repositoryItemType, itemData, string.Empty, string.Empty)
        {
            _repository = repositoryBase;
            _itemData = itemData;
            dataObject = GetDataObjectFromItemData(itemData);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The underlying dataobject for this item.
        /// </summary>
        protected internal Element dataObject { get; private set; }

        /// <summary>
        /// The unique database id for this item.
        /// </summary>
        public override long DatabaseID
        {
            get
            {
                // The "ID" property is read without a ContainsProperty check, unlike the helpers
                // below, so an element missing it fails here instead of returning 0.
                return Convert.ToInt64(dataObject["ID"]);
            }
        }
        #endregion

        #region Helper Methods

        #region Element Properties

        /// <summary>
        /// Gets the value of a specific property of the
        /// <see cref="dataObject" /> as a <see cref="string" />.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>The string representation of the property value.</returns>
        protected string GetPropertyAsString(string name)
        {
            return GetPropertyAsString(dataObject, name);
        }

        /// <summary>
        /// Gets the value of a specific property of the
        /// <see cref="dataObject" /> as a <see cref="string" />.
        /// </summary>
        /// <param name="element">The element the property belongs with.</param>
        /// <param name="name">The name of the property.</param>
        /// <returns>The string representation of the property value.</returns>
        protected string GetPropertyAsString(Element element, string name)
        {
            // A property that is absent yields an empty string rather than an error. A present
            // property whose value is null also gives an empty string through Convert.ToString.
            if (element.ContainsProperty(name))
            {
                return Convert.ToString(element[name]);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the value of a specific property of the
        /// <see cref="dataObject" /> as a <see cref="long" />.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>The long representation of the property value.</returns>
        protected long GetPropertyAsInt64(string name)
        {
            return GetPropertyAsInt64(dataObject, name);
        }

        /// <summary>
        /// Gets the value of a specific property of the
        /// <see cref="dataObject" /> as a <see cref="long" />.
        /// </summary>
        /// <param name="element">The element the property belongs with.</param>
        /// <param name="name">The name of the property.</param>
        /// <returns>The long representation of the property value.</returns>
        protected long GetPropertyAsInt64(Element element, string name)
        {
            // An absent property reads as 0, so a caller cannot tell a missing value from a stored
            // zero. Convert.ToInt64 still throws if a present value is not numeric or is out of
            // range.
            if (element.ContainsProperty(name))
            {
                return Convert.ToInt64(element[name]);
            }

            return 0;
        }

        /// <summary>
        /// Gets the value of a specific property of the
        /// <see cref="dataObject" /> as a <see cref="bool" />.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <returns>The boolean representation of the property value.</returns>
        protected bool GetPropertyAsBoolean(string name)
        {
            return GetPropertyAsBoolean(dataObject, name);
        }

        /// <summary>
        /// Gets the value of a specific property of the
        /// <see cref="dataObject" /> as a <see cref="bool" />.
        /// </summary>
        /// <param name="element">The element the property belongs with.</param>
        /// <param name="name">The name of the property.</param>
        /// <returns>The boolean representation of the property value.</returns>
        protected bool GetPropertyAsBoolean(Element element, string name)
        {
            // The && short-circuits, so an absent property is false and Convert.ToBoolean never
            // runs on it.
            return element.ContainsProperty(name) && Convert.ToBoolean(element[name]);
        }
        #endregion

        protected override void OnRevertingToLastSaved(RepositoryItemData lastSavedDataObject)
        {
            // Reverting only swaps the reference to the last saved element. Edits made to the
            // discarded element are simply dropped.
            dataObject = GetDataObjectFromItemData(lastSavedDataObject);
        }

        private Element GetDataObjectFromItemData(RepositoryItemData itemData)
        {
            // Every element-backed item keeps its data under the "DataObject" key. A
            // RepositoryItemData without that element cannot back this class.
            return itemData.GetElement("DataObject");
        }

        internal override void SetDatabaseIDImpl(long databaseID)
        {
            // This writes straight into the element, so DatabaseID reflects the new value on the
            // next read.
            dataObject["ID"] = databaseID;
        }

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
        /// Returns the <see cref="dataObject">data object's</see> name from the
        /// <see cref="XmlConfigNames.Name" /> property.
        /// </summary>
        /// <returns>The loaded name.</returns>
        public override System.Threading.Tasks.Task<string> GetNameAsync()
        {
            // The name comes from the "Name" property of the in-memory element, which is why
            // NameRequiresAsync can report false.
            return System.Threading.Tasks.Task.FromResult(Convert.ToString(dataObject["Name"]));
        }

        protected override System.Threading.Tasks.Task<string> GetNameAsync(RepositoryItemData itemData)
        {
            return System.Threading.Tasks.Task.FromResult(Convert.ToString(GetDataObjectFromItemData(itemData)["Name"]));
        }

        protected override void SetName(string newName)
        {
            dataObject["Name"] = newName;
        }

        /// <summary>
        /// The refreshed element replaces the current one. Any reference a caller took to the old
        /// dataObject goes stale.
        /// </summary>
        protected internal override void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
            dataObject = GetDataObjectFromItemData(itemData);
        }
        #endregion
    }
}
