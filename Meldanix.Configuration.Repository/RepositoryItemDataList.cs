using System;
using System.Collections.Generic;
using System.Xml;

using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Represents an aggregation of <see cref="RepositoryItemData" />, of a given
    /// <see cref="RepositoryItemType" />.
    /// </summary>
    public class RepositoryItemDataList
    {
        #region Private Fields

        /// <summary>
        /// Fixed at construction; every item in the list is written under an element named from
        /// this type, so items of another type would be mislabelled.
        /// </summary>
        readonly RepositoryItemType _type;
        readonly List<RepositoryItemData> _itemList;

        #endregion

        #region Constructor

        public RepositoryItemDataList(RepositoryItemType type)
        {
            _type = type;
            _itemList = new List<RepositoryItemData>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the type of the items in this list.
        /// </summary>
        /// <value>
        /// The RepositoryItemType of the items in this list.
        /// </value>
        public RepositoryItemType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets all of the <see cref="RepositoryItemData" /> objects
        /// in this list.
        /// </summary>
        /// <value>An IEnumerable of <see cref="RepositoryItemData" /> objects in this list.</value>
        public IEnumerable<RepositoryItemData> Items
        {
            // Returns the live list rather than a copy, so enumerating it while AddItem or
            // AddItemRange runs throws an InvalidOperationException.
            get { return _itemList; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a <see cref="RepositoryItemData" /> to this list.
        /// </summary>
        public void AddItem(RepositoryItemData item)
        {
            _itemList.Add(item);
        }

        /// <summary>
        /// Adds multiple <see cref="RepositoryItemData" /> objects to this list.
        /// </summary>
        public void AddItemRange(IEnumerable<RepositoryItemData> range)
        {
            // Duplicates are not checked; the same item added twice is written twice by WriteXml.
            _itemList.AddRange(range);
        }

        /// <summary>
        /// Writes the RIDs and relationships of the items in this list to an XmlWriter.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter" /> to write the items to.</param>
        /// <param name="writeRelationships">
        /// true to also write RIDs for the required relationships of this RID; otherwise, false.
        /// </param>
        public void WriteXml(XmlWriter xmlWriter, bool writeRelationships)
        {
            // Write the item RIDs and relationships
            string typeName = Convert.ToString(_type);
            foreach (RepositoryItemData item in _itemList)
            {
                // Each item gets its own wrapper element named after the list type, so an empty
                // list writes nothing at all, not even an empty parent.
                xmlWriter.WriteStartElement(typeName);
                // The item writes only its inner content, so the start and end calls around it
                // must stay paired here.
                item.WriteXml(xmlWriter, writeRelationships);
                xmlWriter.WriteEndElement();
            }
        }
        #endregion
    }

    /// <summary>
    /// This attribute represents the <see cref="Type" /> of OnBase Business Object that backs up a given Extender Parameter Type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RepositoryItemDataObjectAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Creates a new <see cref="RepositoryItemDataObjectAttribute" /> instance.
        /// </summary>
        public RepositoryItemDataObjectAttribute(Type dataObjectType, string columnName, RepositoryItemType itemType)
        {
            // The attribute may be applied several times to one class, so a single class can map
            // to several data object, column and item type combinations.
            DataObjectType = dataObjectType;
            ColumnName = columnName;
            ItemType = itemType;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="Type" /> of OnBase Business Object this <see cref="Type" /> backs up.
        /// </summary>
        /// <value>
        /// The <see cref="Type" /> of OnBase Business Object this backs up.
        /// </value>
        public Type DataObjectType { get; private set; }

        /// <summary>
        /// Has no documentation of its own; it holds whatever column name the attribute was
        /// declared with.
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// Gets the <see cref="RepositoryItemType" /> of this attribute.
        /// </summary>
        /// <value>
        /// The <see cref="RepositoryItemType" /> of this attribute.
        /// </value>
        public RepositoryItemType ItemType { get; private set; }

        #endregion
    }
}
