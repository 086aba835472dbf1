namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Provides a base class for instance objects containing only external data. External data has no support for
    /// editing via Unity. Contains commonly used properties of all derived types.
    /// </summary>
    public abstract class ReadOnlyObject : BaseObject
    {
        private readonly Object _wvObject;
        
        /// <summary>
        /// Without wvObject, every member of this class dereferences null and throws.
        /// </summary>
        internal ReadOnlyObject(Meldanix.Unity.Application app) : base(app) { }

        internal ReadOnlyObject(Meldanix.Unity.Application app, Object wvObject) : base(app, wvObject)
        {
            _wvObject = wvObject;
        }

        /// <summary>
        /// Gets the related object specified by a relationship in the dotted address from this object.
        /// </summary>
        /// <param name="dottedAddress">The dotted address.</param>
        /// <returns>The related object.</returns>
        public Object GetRelatedObject(string dottedAddress)
        {
            return _wvObject.GetRelatedObject(dottedAddress);
        }

        /// <summary>
        /// Gets a collection of attribute values for the object.
        /// </summary>
        /// <value>The attribute values.</value>
        public AttributeValueList AttributeValues
        {
            get { return _wvObject.AttributeValues; }
        }

        /// <summary>
        /// Gets the ID of the base class for the object. This property is useful when you modify a Workview Integrator
        /// Console to query for objects of a special type. (If you modify a query from the Integrator Console and this property
        /// returns a value of 0, indicating the query could not find a type match for the object, you may need to modify the query
        /// that generates the results.)
        /// </summary>
        /// <value>The base class.</value>
        public long BaseClassID
        {
            get
            {
                // A class that extends no other class is its own base, so its ID is returned
                // without asking the object.
                if (_wvObject.Class.ExtendsClass == null)
                {
                    return _wvObject.Class.ID;
                }
                return _wvObject.BaseClassID;
            }
        }

        /// <summary>
        /// Gets the class of the object. See the class for additional informative properties on the object.
        /// </summary>
        /// <value>The class.</value>
        public Class Class
        {
            get { return _wvObject.Class; }
        }

        /// <summary>
        /// Gets the documents associated with this object.
        /// </summary>
        /// <value>The documents.</value>
        public DocumentList Documents
        {
            get { return _wvObject.Documents; }
        }

        /// <summary>
        /// <para>Gets the history list for the object... useful for determining changes that have been made recently by other
        /// Unity users. Including the date of when the change was made.</para>
        /// <para>Note: the length of the history list can grow quite large, and using this property may cause considerably more
        /// server calls than planned.</para>
        /// </summary>
        /// <value>The history.</value>
        public ObjectHistoryItemList History
        {
            get { return _wvObject.History; }
        }

        /// <summary>
        /// Gets the instance name of the object. If this is null or empty, try fetching the object with predefined attribute values
        /// that make up the instance name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _wvObject.Name; }
        }
    }
}
