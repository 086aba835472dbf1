/*
 * Builds lookup tables that describe repository item classes, so that later code can find an item
 * class's constructor, owner, scoping and data column links from a RepositoryItemType. The static
 * constructor creates five dictionaries and then calls Build once. Build scans every type in the
 * executing assembly and reads its repository attributes. It throws if an item type is claimed
 * twice or if its class lacks the required constructor. After that the tables are only read,
 * through the public lookup methods. Each lookup returns an empty sequence or false when the key
 * is unknown.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.Configuration.Repository {
    public static class RepositoryReflectionUtils
    {
        #region Static Variables
        /// <summary>
        /// Holds one entry per item type. Build throws on a second class claiming the same item
        /// type, so a key is never overwritten.
        /// </summary>
        private static readonly Dictionary<RepositoryItemType, ConstructorInfo> _itemType2ConstructorInfo;
        /// <summary>
        /// Keyed by the item type named in a RepositoryItemDataObjectAttribute. Each tuple holds an
        /// item type of the class carrying that attribute, the attribute's DataObjectType and its
        /// ColumnName.
        /// </summary>
        private static readonly Dictionary<RepositoryItemType, List<Tuple<RepositoryItemType, Type, string>>> _itemType2ItemTypeContainingDataColumn;
        /// <summary>
        /// Maps a class to the item type from the first RepositoryItemAttribute found on it, even
        /// when the class declares several.
        /// </summary>
        private static readonly Dictionary<Type, RepositoryItemType> _type2RepositoryItemType;
        /// <summary>
        /// Keyed by the scope target. The value is the set of item types whose classes carry a
        /// RepositoryItemScopedToAttribute naming that target.
        /// </summary>
        private static readonly Dictionary<RepositoryItemType, HashSet<RepositoryItemType>> _type2ScopedToRepositoryItemTypeList;
        /// <summary>
        /// Has entries only for item types whose OwnedBy is not RepositoryItemOwnership.None.
        /// </summary>
        private static readonly Dictionary<RepositoryItemType, RepositoryItemOwnership> _type2Owner;
        /// <summary>
        /// Build can throw from here. Any exception surfaces as a TypeInitializationException on
        /// first use of any member, and the class stays unusable afterwards.
        /// </summary>
        static RepositoryReflectionUtils()
        {
            _itemType2ConstructorInfo = new Dictionary<RepositoryItemType, ConstructorInfo>();
            _itemType2ItemTypeContainingDataColumn = new Dictionary<RepositoryItemType, List<Tuple<RepositoryItemType, Type, string>>>();
            _type2RepositoryItemType = new Dictionary<Type, RepositoryItemType>();
            _type2ScopedToRepositoryItemTypeList = new Dictionary<RepositoryItemType, HashSet<RepositoryItemType>>();
            _type2Owner = new Dictionary<RepositoryItemType, RepositoryItemOwnership>();
            // Must run after all dictionaries exist, because Build writes to every one of them.
            Build();
        }
        #endregion //Static Variables

        #region public methods
        /// <summary>
        /// Returns the stored set itself, not a copy. Example: if classes for A and B both declare
        /// scoped-to X, then GetCanBeScopedToTypes(X) yields {A, B}.
        /// </summary>
        public static IEnumerable<RepositoryItemType> GetCanBeScopedToTypes(RepositoryItemType itemType)
        {
            HashSet<RepositoryItemType> scopedTypeList;
            if (_type2ScopedToRepositoryItemTypeList.TryGetValue(itemType, out scopedTypeList))
            {
                return scopedTypeList;
            }
            return Enumerable.Empty<RepositoryItemType>();
        }

        public static bool TryGetRepositoryItemTypeForType(Type type, out RepositoryItemType itemType)
        {
            return _type2RepositoryItemType.TryGetValue(type, out itemType);
        }

        public static bool TryGetConstructorForRepositoryItemType(RepositoryItemType itemType, out ConstructorInfo ctor)
        {
            return _itemType2ConstructorInfo.TryGetValue(itemType, out ctor);
        }

        public static bool TryGetOwnerForRepositoryItemType(RepositoryItemType itemType, out RepositoryItemOwnership owner)
        {
            return _type2Owner.TryGetValue(itemType, out owner);
        }

        /// <summary>
        /// Example: if class P with item type A carries a data object attribute naming C, type T
        /// and column "Col", then asking for C yields (A, T, "Col").
        /// </summary>
        public static IEnumerable<Tuple<RepositoryItemType, Type, string>> GetRepositoryItemTypeThatCanContainItemTypeColumn(RepositoryItemType itemType)
        {
            List<Tuple<RepositoryItemType, Type, string>> valueList;
            if (_itemType2ItemTypeContainingDataColumn.TryGetValue(itemType, out valueList))
            {
                return valueList;
            }
            return Enumerable.Empty<Tuple<RepositoryItemType, Type, string>>();
        }
        #endregion //public methods

        #region private static methods
        private static void Build()
        {
            Type[] allTypes = Assembly.GetExecutingAssembly().GetTypes();
            foreach (Type type in allTypes)
            {
                List<RepositoryItemType> itemTypes = new List<RepositoryItemType>();
                // Inherit is false here, so only attributes declared directly on the class
                // register it as a handler. A class may carry several, and each item type gets its
                // own entries.
                IEnumerable<RepositoryItemAttribute> itemTypeAttributeList = type.GetCustomAttributes(typeof(RepositoryItemAttribute), false).Cast<RepositoryItemAttribute>();
                foreach (RepositoryItemAttribute itemAttribute in itemTypeAttributeList)
                {
                    ConstructorInfo ctor;
                    // A second class for the same item type aborts the whole scan rather than
                    // choosing one.
                    if (_itemType2ConstructorInfo.TryGetValue(itemAttribute.RepositoryItemType, out ctor))
                    {
                        ConfigurationLog.Write("Failed to initialize RepositoryItemFactory");
                        ConfigurationLog.Write("The type {0} is being handled by {1} and {2} classes", itemAttribute.RepositoryItemType, _itemType2ConstructorInfo[itemAttribute.RepositoryItemType].DeclaringType, ctor.DeclaringType);
                        throw new Exception("Failed to initialize RepositoryItemFactory - duplicate RepositoryItemType handler class");
                    }

                    // The class must expose a public instance constructor with exactly these three
                    // parameter types, in this order.
                    ctor = type.GetConstructor(new[] { typeof(Repository), typeof(RepositoryItemType), typeof(RepositoryItemData) });

                    if (ctor == null)
                    {
                        ConfigurationLog.Write("Failed to initialize RepositoryItemFactory");
                        ConfigurationLog.Write("No available constructor for {0} in class {1}", itemAttribute.RepositoryItemType, type);
                        throw new Exception("Failed to initialize RepositoryItemFactory - Unable to find RepositoryItemType constructor");
                    }

                    _itemType2ConstructorInfo.Add(itemAttribute.RepositoryItemType, ctor);

                    itemTypes.Add(itemAttribute.RepositoryItemType);
                    if (!_type2RepositoryItemType.ContainsKey(type))
                        _type2RepositoryItemType.Add(type, itemAttribute.RepositoryItemType);

                    // Add cannot collide here, because the duplicate check above already made this
                    // item type unique.
                    if (itemAttribute.OwnedBy != RepositoryItemOwnership.None)
                    {
                        _type2Owner.Add(itemAttribute.RepositoryItemType, itemAttribute.OwnedBy);
                    }

                    // Inherit is true here, so scoping declared on base classes also counts. This
                    // runs once per item attribute, and the HashSet absorbs the repeats.
                    IEnumerable<RepositoryItemType> scopedTypeList = type.GetCustomAttributes(typeof(RepositoryItemScopedToAttribute), true)
                        .Cast<RepositoryItemScopedToAttribute>().ToList()
                        .Select(o => o.ItemType);
                    foreach (var scopedType in scopedTypeList)
                    {
                        HashSet<RepositoryItemType> typeList;
                        if (!_type2ScopedToRepositoryItemTypeList.TryGetValue(scopedType, out typeList))
                        {
                            typeList = new HashSet<RepositoryItemType>();
                            _type2ScopedToRepositoryItemTypeList.Add(scopedType, typeList);
                        }
                        typeList.Add(itemAttribute.RepositoryItemType);
                    }
                }

                // Classes without item attributes are skipped, so data object attributes alone
                // never register anything.
                if (itemTypeAttributeList.Any())
                {
                    // only add for items that are repository items
                    var dataAttributeList = type.GetCustomAttributes(typeof(RepositoryItemDataObjectAttribute), true)
                        .Cast<RepositoryItemDataObjectAttribute>().ToList();
                    if (dataAttributeList.Any())
                    {
                        foreach (var dataAttr in dataAttributeList)
                        {
                            List<Tuple<RepositoryItemType, Type, string>> valueList;
                            if (!_itemType2ItemTypeContainingDataColumn.TryGetValue(dataAttr.ItemType, out valueList))
                            {
                                valueList = new List<Tuple<RepositoryItemType, Type, string>>();
                                _itemType2ItemTypeContainingDataColumn.Add(dataAttr.ItemType, valueList);
                            }
                            // Every item type of the class is paired with the attribute. Example:
                            // attributes A and B plus one data attribute naming C give C two
                            // tuples, one for A and one for B.
                            foreach (var itemType in itemTypes)
                            {
                                valueList.Add(new Tuple<RepositoryItemType, Type, string>(itemType, dataAttr.DataObjectType, dataAttr.ColumnName));
                            }
                        }
                    }
                }

            }
        }
        #endregion
    }
}
