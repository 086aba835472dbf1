/*
 * Holds an object's attribute values in memory and indexes many such objects for lookup.
 * TransientObjectInstance keeps one object's values in a dictionary keyed by attribute name, and
 * path navigation reads them by that name through the IDataAddressable members. When built from an
 * existing object, relationship values become placeholder instances of the related class that
 * carry only the related object ID and are marked imported. TransientObjectInstanceList indexes
 * instances by object ID, by source ID within a base class, and by an optional caller key, and it
 * keeps insertion order for enumeration.
 */
using Meldanix.Common;
using Meldanix.Logging.Legacy;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.WorkView.Core
{
    public class TransientObjectInstance : ITransientObjectInstance
    {
        private readonly IClassProvider _classProvider;
        private readonly ITransferObjectProvider _transferObjectFactory;

        /// <summary>
        /// Starts with an empty property map and HasBeenImported false, and ObjectID stays 0 until
        /// a caller sets it.
        /// </summary>
        public TransientObjectInstance(IClass className, IClassProvider classProvider, ITransferObjectProvider transferObjectFactory)
        {
            WVClass = className;
            Properties = new Dictionary<string, TransientProperty>();
            HasBeenImported = false;
            _classProvider = classProvider;
            _transferObjectFactory = transferObjectFactory;
        }

        /// <summary>
        /// Chains to the first constructor for obj's class so the providers are set before
        /// PopulateProperties uses them.
        /// </summary>
        public TransientObjectInstance(Meldanix.ISession session, IObject obj, IClassProvider classProvider, ITransferObjectProvider transferObjectFactory) : this(obj.Class, classProvider, transferObjectFactory)
        {
            PopulateProperties(session, obj);
        }

        public IClass WVClass { get; set; }
        public long ObjectID { get; set; }
        public bool HasBeenImported { get; set; }

        public IDictionary<string, TransientProperty> Properties { get; private set; }

        /// <summary>
        /// Properties.Add throws ArgumentException if two attribute values share an attribute name,
        /// and the map stays partly filled.
        /// </summary>
        private void PopulateProperties(Meldanix.ISession session, IObject obj)
        {
            foreach (IAttributeValue av in obj.AttributeValues)
            {
                if (av is AttributeValueRelationship)
                {
                    IAttribute attribute = av.Attribute;
                    // A relationship value becomes a new instance of the related class made
                    // through the factory, not a loaded object, and only its ObjectID is filled
                    // in.
                    ITransientObjectInstance relatedObject = _transferObjectFactory.CreateTransientObjectInstance(_classProvider.FromID(session, attribute.RelatedClassID));
                    // Convert.ToInt64 returns 0 for a null raw value and throws FormatException
                    // for text that is not a number.
                    relatedObject.ObjectID = Convert.ToInt64(av.RawValue);
                    relatedObject.HasBeenImported = true;
                    this.Properties.Add(attribute.Name, new TransientProperty(relatedObject, true));
                }
                else
                {
                    // Any value that is not a relationship is stored as its raw value,
                    // unconverted.
                    this.Properties.Add(av.Attribute.Name, new TransientProperty(av.RawValue, true));
                }
            }
        }

        #region IDataAddressable Members

        // For path navigation
        string IDataAddressable.Class
        {
            get { return WVClass.Name; }
        }

        /// <summary>
        /// Returns null both for an unknown attribute name and for a property holding null, so
        /// callers cannot tell the two apart here.
        /// </summary>
        object IDataAddressable.GetValue(string dataAddress)
        {
            object value = null;
            TransientProperty pv;

            if (Properties.TryGetValue(dataAddress, out pv))
            {
                value = pv.Property;
            }
            return value;
        }

        #endregion
    }

    public class TransientObjectInstanceList : ITransientObjectInstanceList
    {
        /// <summary>
        /// Keys are strings of the form BaseClassName'SourceID, so source IDs are unique per base
        /// class rather than per concrete class.
        /// </summary>
        private Dictionary<String, ITransientObjectInstance> _mapSourceIDToObject = new Dictionary<String, ITransientObjectInstance>();
        /// <summary>
        /// Reverse of the source map, which FindSourceID and RemoveObject use to rebuild the
        /// composite key.
        /// </summary>
        private Dictionary<ITransientObjectInstance, Int64> _mapObjectToSourceID = new Dictionary<ITransientObjectInstance, Int64>();
        private Dictionary<Int64, ITransientObjectInstance> _mapObjectIDToObject = new Dictionary<Int64, ITransientObjectInstance>();
        private Dictionary<String, ITransientObjectInstance> _mapKeysToObject = new Dictionary<String, ITransientObjectInstance>();
        private List<ITransientObjectInstance> _list = new List<ITransientObjectInstance>();

        public void AddWithKey(ITransientObjectInstance obj, Int64 sourceID, String key)
        {
            // An ObjectID of 0 is not indexed, and an ID already present keeps its first instance.
            if (obj.ObjectID != 0 && !_mapObjectIDToObject.ContainsKey(obj.ObjectID))
            {
                this._mapObjectIDToObject.Add(obj.ObjectID, obj);
            }

            // For example, base class Order and sourceID 42 give the key Order'42.
            String objName = String.Format("{0}'{1}", obj.WVClass.BaseClass.Name, sourceID);

            // When the composite name is already taken, this object gets no reverse entry either,
            // so FindSourceID returns 0 for it.
            if (sourceID != 0 && !_mapSourceIDToObject.ContainsKey(objName))
            {
                this._mapSourceIDToObject.Add(objName, obj);
                this._mapObjectToSourceID.Add(obj, sourceID);
            }

            // An empty key is not indexed, and Dictionary.Add throws ArgumentException for a key
            // already used, unlike the other maps, which skip duplicates.
            if (key.Length > 0)
            {
                this._mapKeysToObject.Add(key, obj);
            }

            // Contains is a linear scan, and it keeps the same instance from appearing twice in
            // enumeration order.
            if (!_list.Contains(obj))
            {
                this._list.Add(obj);
            }
        }

        public void RemoveObject(ITransientObjectInstance obj)
        {
            this._mapObjectIDToObject.Remove(obj.ObjectID);

            // The source ID has to be read before the reverse entry is removed, because the
            // composite key is rebuilt from it and from the current base class name.
            Int64 objSourceID = this.FindSourceID(obj);
            if (objSourceID != 0)
            {
                this._mapSourceIDToObject.Remove(String.Format("{0}'{1}", obj.WVClass.BaseClass.Name, objSourceID));
                this._mapObjectToSourceID.Remove(obj);
            }

            this._list.Remove(obj);
        }

        /// <summary>
        /// Returns 0 when obj has no source ID, because TryGetValue leaves the default value.
        /// </summary>
        public Int64 FindSourceID(ITransientObjectInstance obj)
        {
            Int64 sourceID = 0;
            _mapObjectToSourceID.TryGetValue(obj, out sourceID);
            return sourceID;
        }

        public ITransientObjectInstance FindByObjectID(Int64 id)
        {
            ITransientObjectInstance obj = null;
            _mapObjectIDToObject.TryGetValue(id, out obj);
            return obj;
        }

        /// <summary>
        /// Builds the same composite key as AddWithKey, so wvclass must have the base class the
        /// object had when added, and returns null when nothing matches.
        /// </summary>
        public ITransientObjectInstance FindBySourceID(IClass wvclass, Int64 id)
        {
            String objName = String.Format("{0}'{1}", wvclass.BaseClass.Name, id);
            ITransientObjectInstance objectInstance = null;
            _mapSourceIDToObject.TryGetValue(objName, out objectInstance);
            return objectInstance;
        }

        /// <summary>
        /// Finds only keys passed to AddWithKey and returns null for any other key.
        /// </summary>
        public ITransientObjectInstance Find(String key)
        {
            ITransientObjectInstance objectInstance = null;
            _mapKeysToObject.TryGetValue(key, out objectInstance);
            return objectInstance;
        }

        #region IEnumerable<ITransientObjectInstance> and IEnumerable Members

        public IEnumerator<ITransientObjectInstance> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion
    }
}
