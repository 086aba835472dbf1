/*
 * Groups the relationship data of several parent items that share one parent item type and one
 * relationship key. Callers fill it with AddItem or AddItemRange. WriteXml then emits a single
 * element named after the parent type, carrying the key's item type and tag as attributes, with
 * each item's <ItemData> as a child in insertion order.
 */
using Meldanix.Common.Core.Repository;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Configuration.Repository
{
    public class RepositoryRelationshipItemDataList
    {
        #region instance variables
        private readonly RepositoryItemType _parentType;
        private readonly List<RepositoryRelationshipItemData> _itemList;
        private readonly RepositoryRelationshipKey _relationshipKey;
        #endregion //instance variables

        #region Constructors
        public RepositoryRelationshipItemDataList(RepositoryItemType parentType,
            RepositoryRelationshipKey relationshipKey)
        {
            _parentType = parentType;
            _itemList = new List<RepositoryRelationshipItemData>();
            _relationshipKey = relationshipKey;
        }
        #endregion //Constructors

        #region Instance Methods
        public RepositoryItemType ParentType => _parentType;

        public RepositoryRelationshipKey RelationshipKey => _relationshipKey;

        /// <summary>
        /// Exposes the internal list itself, so later adds show up in earlier enumerations.
        /// </summary>
        public IEnumerable<RepositoryRelationshipItemData> Items => _itemList;

        public void AddItem(RepositoryRelationshipItemData item)
        {
            _itemList.Add(item);
        }

        public void AddItemRange(IEnumerable<RepositoryRelationshipItemData> range)
        {
            _itemList.AddRange(range);
        }
        #endregion //Instance Methods

        #region Xml Methods
        public void WriteXml(XmlWriter xmlWriter)
        {
            // The element name is the parent type's string form, so that string must be a valid
            // XML name.
            xmlWriter.WriteStartElement(Convert.ToString(_parentType));
            xmlWriter.WriteAttributeString("RelatedType", Convert.ToString(_relationshipKey.ItemType));
            xmlWriter.WriteAttributeString("Tag", _relationshipKey.Tag);
            // Items are written in the order they were added.
            foreach (RepositoryRelationshipItemData item in _itemList)
            {
                item.WriteXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion //Xml Methods
    }
}
