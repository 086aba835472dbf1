/*
 * Carries a parent item type and its relationship keys between client and server as an Element.
 * ToElement writes ParentType as a number and a Keys list of elements with ItemType and Tag, and
 * the Element constructor reads that same shape back. The direct constructor copies the given keys
 * into a new list, so adding to or removing from the caller's sequence afterwards does not change
 * the pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Types;

namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// A parent item type with the relationships of it that a caller asks the server for.
    /// </summary>
    public class RepositoryItemType2RelationshipKeyPair
    {
        public RepositoryItemType2RelationshipKeyPair(RepositoryItemType parentType, IEnumerable<RepositoryRelationshipKey> relationshipKeys)
        {
            ParentType = parentType;
            // A null sequence becomes an empty list, so ToElement writes an empty Keys list
            // instead of failing.
            RelationshipKeys = (relationshipKeys ?? Enumerable.Empty<RepositoryRelationshipKey>()).ToList();
        }

        /// <summary>
        /// Reads a pair from an element the client sent (see ToElement).
        /// </summary>
        public RepositoryItemType2RelationshipKeyPair(Element element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // Item types travel as long numbers, matching the (long) casts in ToElement.
            ParentType = (RepositoryItemType)Convert.ToInt64(element["ParentType"]);
            var keys = new List<RepositoryRelationshipKey>();
            // A missing Keys property, or one that is not an ElementList, leaves the pair with no
            // keys instead of throwing.
            var keyList = element.ContainsProperty("Keys") ? element["Keys"] as ElementList : null;
            if (keyList != null)
            {
                foreach (Element keyElement in keyList)
                {
                    // A Tag that is not a string reads as null.
                    keys.Add(new RepositoryRelationshipKey((RepositoryItemType)Convert.ToInt64(keyElement["ItemType"]), keyElement["Tag"] as string));
                }
            }

            RelationshipKeys = keys;
        }

        public RepositoryItemType ParentType { get; private set; }

        public IEnumerable<RepositoryRelationshipKey> RelationshipKeys { get; private set; }

        public Element ToElement()
        {
            var element = new Element();
            element.SetProperty("ParentType", (long)ParentType);
            var keyList = new ElementList("Key");
            foreach (RepositoryRelationshipKey key in RelationshipKeys)
            {
                var keyElement = new Element();
                keyElement.SetProperty("ItemType", (long)key.ItemType);
                keyElement.SetProperty("Tag", key.Tag);
                keyList.AddFast(keyElement);
            }

            element.SetProperty("Keys", keyList);
            return element;
        }
    }
}
