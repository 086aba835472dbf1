/*
 * A list of user group entries that also keeps, for each object key, the combined access rights of
 * its entries. Lists built with an object type track rights: each added entry is checked against
 * that type and merged into the rights map. Class entries for external classes are first cut down
 * by a mask. Lists built without a type keep only the entries, and asking them for keys or rights
 * throws. KeyExists, GetRights and GetUniqueObjectKeys read the rights map that Add and AddRange
 * fill through map.
 */
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.WorkView.Core
{
    class UserGroupObjectList : CoreObjectList<IUserGroupObject>, IUserGroupObjectList
    {
        /// <summary>
        /// Null for lists built with the one-argument constructor, and whether it is set decides if
        /// entries are merged and if key and rights queries are allowed.
        /// </summary>
        private Dictionary<long, AccessRight> _idToRights;
        private ObjectType _objectType;
        private readonly IClassProvider _classProvider;
        /// <summary>
        /// Filled on the first GetUniqueObjectKeys call and reused after that.
        /// </summary>
        private HashSet<long> _uniqueIDHash;

        #region Constructors

        /// <summary>
        /// Type AllObjects without rights tracking: entries of any type are accepted, but none are
        /// mapped.
        /// </summary>
        public UserGroupObjectList(IClassProvider classProvider)
            : base()
        {
            _classProvider = classProvider;
            _objectType = ObjectType.AllObjects;
            init(false);
        }

        /// <summary>
        /// Rights are tracked even when objType is AllObjects, and in that case only the type check
        /// is skipped.
        /// </summary>
        public UserGroupObjectList(IClassProvider classProvider, ObjectType objType)
        {
            _classProvider = classProvider;
            _objectType = objType;
            init(true);
        }

        private void init(bool trackRights)
        {
            if (trackRights)
            {
                _idToRights = new Dictionary<long, AccessRight>();
            }
        }

        #endregion Constructors

        public ObjectType ObjectType
        {
            get
            {
                return _objectType;
            }
        }

        public void PostLoad(bool keepBackingDataObject = true)
        {
            using (IEnumerator<IUserGroupObject> enumerator = this.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                }
            }
        }

        /// <summary>
        /// A list tied to one ObjectType throws for an entry of another type before anything is
        /// added.
        /// </summary>
        public void Add(IUserGroupObject item)
        {
            if (_objectType != ObjectType.AllObjects)
            {
                if (_objectType != item.ObjectType)
                {
                    throw new Exception("Cannot add other objectType to type-specific object list");
                }
            }

            base.Add(item);
            map(item);
        }

        public void AddRange(IEnumerable<IUserGroupObject> list)
        {
            bool isFirstItem = true;
            // Each item is cast to UserGroupObject, so an entry of another implementation throws
            // InvalidCastException partway through, and the earlier items stay added.
            foreach (UserGroupObject item in list)
            {
                var uuaEntry = (IUserGroupObject)item;
                if (isFirstItem)
                {
                    isFirstItem = false;
                    if (_objectType != ObjectType.AllObjects)
                    {
                        if (_objectType != uuaEntry.ObjectType)
                        {
                            throw new Exception("Cannot add other objectType to type-specific object list");
                        }
                    }
                    
                }

                base.Add(uuaEntry);
                map(uuaEntry);
            }
        }

        /// <summary>
        /// Throws for a list without rights tracking, and otherwise returns true for any mapped
        /// key, even one whose combined rights are None.
        /// </summary>
        public bool KeyExists(Int64 objectKey)
        {
            bool retval = false;
            if (null != _idToRights)
            {
                AccessRight r;
                retval = _idToRights.TryGetValue((int)objectKey, out r);
            }
            else
            {
                throw new Exception("Cannot query by key alone from a non-type-specific object list");
            }
            return retval;
        }

        /// <summary>
        /// The set is built once from the keys mapped at the first call, so entries mapped later
        /// are not in it, and a list without rights tracking gets an empty set.
        /// </summary>
        public HashSet<Int64> GetUniqueObjectKeys()
        {
            if (null == _uniqueIDHash)
            {
                if (null != _idToRights)
                {
                    _uniqueIDHash = new HashSet<long>(_idToRights.Keys);
                }
                else
                {
                    _uniqueIDHash = new HashSet<long>();
                }
            }

            return _uniqueIDHash;
        }

        /// <summary>
        /// Returns None for an unmapped key and throws for a list without rights tracking.
        /// </summary>
        public AccessRight GetRights(Int64 ID)
        {
            var xx = AccessRight.None;

            if (null != _idToRights)
            {
                _idToRights.TryGetValue(ID, out xx);
            }
            else
            {
                throw new Exception("Cannot query rights from a non-type-specific object list");
            }
            return xx;
        }

        private void map(IUserGroupObject item)
        {
            long key = item.ObjectKey;

            if (null != _idToRights)
            {
                AccessRight r = item.Rights;

                // check for external classes to prevent insert/delete
                if (item.ObjectType == ObjectType.Class)
                {
                    // A class entry's object key is read as a class ID, and the entry must
                    // implement IDataObjectContainer of rmusergobject or the cast throws. For an
                    // external class the rights are ANDed with a read-write or read-only mask, so
                    // bits outside that mask are dropped whatever the row grants.
                    var wvClass = _classProvider.FromID(((IDataObjectContainer<Schema.rmusergobject>)item).DataSourceName, item.ObjectKey);
                    if ((wvClass != null) && wvClass.IsExternal)
                    {
                        if (wvClass.AllowUpdateForExternalClass)
                        {
                            r = Masks.External_Rights_RW & r;
                        }
                        else
                        {
                            r = Masks.External_Rights_ReadOnly & r;
                        }
                    }
                }

                // The first entry for a key is stored as is, even with no rights. A later entry
                // adds its bits by OR, and an entry with no bits leaves the stored value
                // unchanged, so None followed by rights X gives X.
                if (_idToRights.ContainsKey(key))
                {
                    if (r > 0)
                    {
                        _idToRights[key] |= r;
                    }
                }
                else
                {
                    _idToRights[key] = r;
                }
            }
        }
    }

}
